/*
 * Holds a request's failure message unchanged; Message and ToString both return the string given
 * to the constructor.
 */
namespace WebAPI
{
    public class WWWError : IWWWError
    {
        private readonly string m_message;

        public WWWError(string message)
        {
            m_message = message;
        }

        public string Message()
        {
            return m_message;
        }

        public override string ToString()
        {
            return m_message;
        }
    }
}

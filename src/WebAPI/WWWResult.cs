namespace WebAPI
{
    /// <summary>
    /// A result filled in from the thread that reads the server's answers, read from the game's;
    /// it is done once Complete or Fail has run.
    /// </summary>
    public class WWWResult : IWWWResult
    {
        private static int s_waiting;

        private readonly object m_lock = new object();
        private bool m_done;
        private string m_text;
        private IWWWError m_error;

        public WWWResult()
        {
            System.Threading.Interlocked.Increment(ref s_waiting);
        }

        /// <summary>
        /// True while some request has no answer yet (the host waits for it before the next key).
        /// </summary>
        public static bool AnyWaiting
        {
            get { return System.Threading.Volatile.Read(ref s_waiting) > 0; }
        }

        public void Complete(string text)
        {
            lock (m_lock)
            {
                if (!m_done)
                {
                    m_text = text;
                    m_done = true;
                    System.Threading.Interlocked.Decrement(ref s_waiting);
                }
            }
        }

        public void Fail(string message)
        {
            lock (m_lock)
            {
                if (!m_done)
                {
                    m_error = new WWWError(message);
                    m_done = true;
                    System.Threading.Interlocked.Decrement(ref s_waiting);
                }
            }
        }

        public bool IsDone()
        {
            lock (m_lock)
            {
                return m_done;
            }
        }

        public IWWWError Error()
        {
            lock (m_lock)
            {
                return m_error;
            }
        }

        public string Text()
        {
            lock (m_lock)
            {
                return m_text;
            }
        }
    }
}

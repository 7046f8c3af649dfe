// Stand-in for the Unity engine: UnityEngine.Networking.UnityWebRequest. The game only names the
// namespace; there is no network here, so a request holds its address and method and is never
// sent.
namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
        public const string kHttpVerbGET = "GET";

        public UnityWebRequest()
        {
        }

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public string url { get; set; }

        public string method { get; set; }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, kHttpVerbGET); }
    }
}

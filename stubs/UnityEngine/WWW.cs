// Stands in for Unity's engine: UnityEngine.WWW offline: every request is done at once and failed.
namespace UnityEngine
{
    public class WWW
    {
        public WWW(string url) { }

        public bool isDone { get { return true; } }
        public string error { get { return "offline"; } }
        public string text { get { return ""; } }
    }
}

// Stands in for Unity's engine: UnityEngine.WWW offline: every request is done at once and failed.
namespace UnityEngine
{
    public class WWW
    {
        public WWW(string url) { this.url = url; }

        public string url { get; private set; }
        public bool isDone { get { return true; } }
        public string error { get { return "offline"; } }
        public string text { get { return ""; } }
        public byte[] bytes { get { return new byte[0]; } }
        public float progress { get { return 1f; } }
    }
}

// Stands in for Unity's engine: UnityEngine.SceneManagement (the host builds each scene through Engine.SceneBuilder).
using UnityEngine.StandIn;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal string mName;
        internal int mIndex;

        public string name { get { return mName; } }
        public int buildIndex { get { return mIndex; } }
        public bool isLoaded { get { return mName != null; } }
    }

    public static class SceneManager
    {
        static Scene sActive = new Scene { mName = "", mIndex = -1 };

        public static Scene GetActiveScene() { return sActive; }

        // Loads at the end of the current frame (at the start of the next one when no frame is running).
        public static void LoadScene(string sceneName) { Loop.AtEndOfFrame(() => Activate(sceneName, IndexOf(sceneName))); }

        public static void LoadScene(int sceneBuildIndex) { string n = sceneBuildIndex.ToString(); Loop.AtEndOfFrame(() => Activate(n, sceneBuildIndex)); }

        // Loads at the start of the next frame; the operation is then done.
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation();
            Loop.AtNextFrame(() => { op.isDone = true; Activate(sceneName, IndexOf(sceneName)); });
            return op;
        }

        static int IndexOf(string name) { int i; return int.TryParse(name, out i) ? i : -1; }

        static void Activate(string name, int index)
        {
            sActive = new Scene { mName = name, mIndex = index };
            Loop.ReplaceScene(name);
        }

        internal static void Reset() { sActive = new Scene { mName = "", mIndex = -1 }; }
    }
}

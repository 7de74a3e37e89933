// Stands in for Unity's engine: UnityEngine.RectTransform (a holder of the UI layout values; rect follows sizeDelta).
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public enum Edge { Left, Right, Top, Bottom }

        /// <summary>
        /// These are fields here, so code can assign one part, as in anchorMin.y = 1; in Unity they
        /// are properties that return a copy, and that assignment does not compile.
        /// </summary>
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 anchoredPosition = Vector2.zero;
        public Vector2 sizeDelta = new Vector2(100f, 100f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        public Rect rect
        {
            get
            {
                RectTransform p = parent as RectTransform;
                Vector2 ps = ReferenceEquals(p, null) ? Vector2.zero : p.rect.size;
                float w = sizeDelta.x + (anchorMax.x - anchorMin.x) * ps.x;
                float h = sizeDelta.y + (anchorMax.y - anchorMin.y) * ps.y;
                return new Rect(-pivot.x * w, -pivot.y * h, w, h);
            }
        }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - Vector2.Scale(sizeDelta, pivot); }
            set
            {
                Vector2 d = value - offsetMin;
                sizeDelta -= d;
                anchoredPosition += Vector2.Scale(d, Vector2.one - pivot);
            }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot); }
            set
            {
                Vector2 d = value - offsetMax;
                sizeDelta += d;
                anchoredPosition += Vector2.Scale(d, pivot);
            }
        }

        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            bool end = edge == Edge.Top || edge == Edge.Right;
            float a = end ? 1f : 0f;
            if (edge == Edge.Top || edge == Edge.Bottom)
            {
                anchorMin.y = a; anchorMax.y = a; sizeDelta.y = size;
                anchoredPosition.y = end ? -inset - size * (1f - pivot.y) : inset + size * pivot.y;
            }
            else
            {
                anchorMin.x = a; anchorMax.x = a; sizeDelta.x = size;
                anchoredPosition.x = end ? -inset - size * (1f - pivot.x) : inset + size * pivot.x;
            }
        }
    }
}

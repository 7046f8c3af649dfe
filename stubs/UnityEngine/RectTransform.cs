// Stand-in for the Unity engine: RectTransform, the transform of a UI object. Here every object's
// transform is one (nothing is drawn, so the 2D layout values are plain values any object may keep).
// The anchored position is the local position; the size is sizeDelta, as with anchors together.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
        public Vector2 offsetMin { get; set; }
        public Vector2 offsetMax { get; set; }

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        /// <summary>The rectangle in local space, placed around the pivot.</summary>
        public Rect rect
        {
            get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); }
        }

        /// <summary>Bottom-left, top-left, top-right, bottom-right, in world space.</summary>
        public void GetWorldCorners(Vector3[] corners)
        {
            Rect r = rect;
            Vector3 p = position;
            Vector3 s = localScale;
            corners[0] = p + new Vector3(r.xMin * s.x, r.yMin * s.y, 0f);
            corners[1] = p + new Vector3(r.xMin * s.x, r.yMax * s.y, 0f);
            corners[2] = p + new Vector3(r.xMax * s.x, r.yMax * s.y, 0f);
            corners[3] = p + new Vector3(r.xMax * s.x, r.yMin * s.y, 0f);
        }
    }
}

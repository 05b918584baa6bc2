// Stand-in for the Unity engine: a Transform with a UI rectangle (anchors, pivot, size), computed as Unity lays it out.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }
        public enum Edge { Left, Right, Top, Bottom }

        Vector2 aMin = new Vector2(0.5f, 0.5f), aMax = new Vector2(0.5f, 0.5f), piv = new Vector2(0.5f, 0.5f);

        internal override void CopyPlace(Transform s)
        {
            base.CopyPlace(s);
            if (s is RectTransform r) { aMin = r.aMin; aMax = r.aMax; piv = r.piv; sizeDelta = r.sizeDelta; }
        }

        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
        public Vector2 anchorMin { get { return aMin; } set { var ap = anchoredPosition; aMin = value; anchoredPosition = ap; } }
        public Vector2 anchorMax { get { return aMax; } set { var ap = anchoredPosition; aMax = value; anchoredPosition = ap; } }
        public Vector2 pivot { get { return piv; } set { var ap = anchoredPosition; piv = value; anchoredPosition = ap; } }

        Rect ParentRect { get { return parent is RectTransform p ? p.rect : new Rect(0f, 0f, 0f, 0f); } }
        // Where the pivot sits, in the parent's space, when anchoredPosition is zero.
        Vector2 AnchorReference
        {
            get { var pr = ParentRect; return pr.min + Vector2.Scale(new Vector2(Mathf.Lerp(aMin.x, aMax.x, piv.x), Mathf.Lerp(aMin.y, aMax.y, piv.y)), pr.size); }
        }
        public Vector2 anchoredPosition
        {
            get { return (Vector2)localPosition - AnchorReference; }
            set { var r = AnchorReference; localPosition = new Vector3(r.x + value.x, r.y + value.y, localPosition.z); }
        }
        public Vector3 anchoredPosition3D
        {
            get { var a = anchoredPosition; return new Vector3(a.x, a.y, localPosition.z); }
            set { anchoredPosition = value; localPosition = new Vector3(localPosition.x, localPosition.y, value.z); }
        }
        public Rect rect
        {
            get
            {
                var size = sizeDelta + Vector2.Scale(aMax - aMin, ParentRect.size);
                return new Rect(-piv.x * size.x, -piv.y * size.y, size.x, size.y);
            }
        }
        public Vector2 offsetMin
        {
            get { return anchoredPosition - Vector2.Scale(sizeDelta, piv); }
            set { var d = value - offsetMin; sizeDelta -= d; anchoredPosition += Vector2.Scale(d, Vector2.one - piv); }
        }
        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - piv); }
            set { var d = value - offsetMax; sizeDelta += d; anchoredPosition += Vector2.Scale(d, piv); }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            int i = (int)axis;
            var s = sizeDelta;
            s[i] = size - ParentRect.size[i] * (aMax[i] - aMin[i]);
            sizeDelta = s;
        }
        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            int i = edge == Edge.Top || edge == Edge.Bottom ? 1 : 0;
            bool end = edge == Edge.Top || edge == Edge.Right;
            Vector2 min = aMin, max = aMax, s = sizeDelta;
            min[i] = max[i] = end ? 1f : 0f;
            anchorMin = min; anchorMax = max;
            s[i] = size;
            sizeDelta = s;
            var ap = anchoredPosition;
            ap[i] = end ? -inset - size * (1f - piv[i]) : inset + size * piv[i];
            anchoredPosition = ap;
        }
        /// <summary>
        /// A null array, or one with fewer than four elements, throws in this stub; Unity's
        /// GetLocalCorners logs an error and returns without filling it.
        /// </summary>
        public void GetLocalCorners(Vector3[] corners)
        {
            var r = rect;
            corners[0] = new Vector3(r.xMin, r.yMin); corners[1] = new Vector3(r.xMin, r.yMax);
            corners[2] = new Vector3(r.xMax, r.yMax); corners[3] = new Vector3(r.xMax, r.yMin);
        }
        public void GetWorldCorners(Vector3[] corners)
        {
            GetLocalCorners(corners);
            for (int i = 0; i < 4; i++) corners[i] = TransformPoint(corners[i]);
        }
    }
}

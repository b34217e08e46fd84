// Stand-in for Unity's engine core: Transform and RectTransform (hierarchy, TRS maths, anchored layout).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos, localScl = Vector3.one;
        Quaternion localRot = Quaternion.identity;

        internal Transform() { }
        internal virtual void CopyFrom(Transform t) { localPos = t.localPos; localRot = t.localRot; localScl = t.localScl; }

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }
        public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }
        public Vector3 position
        {
            get { return parentField == null ? localPos : parentField.TransformPoint(localPos); }
            set { localPos = parentField == null ? value : parentField.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentField == null ? localRot : parentField.rotation * localRot; }
            set { localRot = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { return parentField == null ? localScl : Vector3.Scale(parentField.lossyScale, localScl); } }

        static Vector3 Div(Vector3 v, Vector3 s) { return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z); }
        public Vector3 TransformPoint(Vector3 p)
        {
            var v = localPos + localRot * Vector3.Scale(localScl, p);
            return parentField == null ? v : parentField.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var v = parentField == null ? p : parentField.InverseTransformPoint(p);
            return Div(Quaternion.Inverse(localRot) * (v - localPos), localScl);
        }

        /// <summary>
        /// Unity warns when this setter reparents a RectTransform; this stub does not.
        /// </summary>
        public Transform parent { get { return parentField; } set { SetParent(value, true); } }
        public Transform root { get { var t = this; while (t.parentField != null) t = t.parentField; return t; } }
        public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.parentField) if (t == p) return true; return false; }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentField) return;
            if (p != null && p.IsChildOf(this)) { Debug.LogError("Cannot make an object the child of its own descendant."); return; }
            Vector3 pos = position, scl = lossyScale;
            Quaternion rot = rotation;
            var old = parentField;
            if (old != null) old.children.Remove(this);
            parentField = p;
            if (p != null) p.children.Add(this);
            Engine.Reparented(go, old);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                localScl = p == null ? scl : Div(scl, p.lossyScale);
            }
            Engine.SyncTree(go);
        }

        List<Transform> Siblings { get { return parentField != null ? parentField.children : Engine.RootList(go).Select(g => g.transform).ToList(); } }
        public int GetSiblingIndex() { return Siblings.IndexOf(this); }

        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public IEnumerator GetEnumerator() { for (int i = 0; i < children.Count; i++) yield return children[i]; }
    }

    public sealed class RectTransform : Transform
    {
        Vector2 anchorMinField = new Vector2(0.5f, 0.5f), anchorMaxField = new Vector2(0.5f, 0.5f), pivotField = new Vector2(0.5f, 0.5f), sizeDeltaField = new Vector2(100, 100);

        internal override void CopyFrom(Transform t)
        {
            base.CopyFrom(t);
            if (!(t is RectTransform r)) return;
            anchorMinField = r.anchorMinField; anchorMaxField = r.anchorMaxField; pivotField = r.pivotField; sizeDeltaField = r.sizeDeltaField;
        }

        public Vector2 anchorMin { get { return anchorMinField; } set { var a = anchoredPosition; anchorMinField = value; anchoredPosition = a; } }
        public Vector2 anchorMax { get { return anchorMaxField; } set { var a = anchoredPosition; anchorMaxField = value; anchoredPosition = a; } }
        public Vector2 pivot { get { return pivotField; } set { pivotField = value; } }
        public Vector2 sizeDelta { get { return sizeDeltaField; } set { sizeDeltaField = value; } }

        Vector2 ParentSize
        {
            get
            {
                if (parentField is RectTransform p) return p.rect.size;
                return Vector2.zero;
            }
        }
        Vector2 Size
        {
            get
            {
                if (parentField == null && go != null && go.comps.Any(c => c.GetType().Name == "Canvas")) return new Vector2(Screen.width, Screen.height);
                return sizeDeltaField + Vector2.Scale(anchorMaxField - anchorMinField, ParentSize);
            }
        }
        Vector2 AnchorReference
        {
            get
            {
                if (!(parentField is RectTransform p)) return Vector2.zero;
                var pr = p.rect;
                var a = anchorMinField + Vector2.Scale(anchorMaxField - anchorMinField, pivotField);
                return pr.min + Vector2.Scale(a, pr.size);
            }
        }
        public Rect rect { get { var s = Size; return new Rect(-pivotField.x * s.x, -pivotField.y * s.y, s.x, s.y); } }
        public Vector2 anchoredPosition
        {
            get { return (Vector2)localPosition - AnchorReference; }
            set { var r = AnchorReference; localPosition = new Vector3(r.x + value.x, r.y + value.y, localPosition.z); }
        }
        public Vector2 offsetMin
        {
            get { return anchoredPosition - Vector2.Scale(sizeDeltaField, pivotField); }
            set
            {
                var offset = value - offsetMin;
                sizeDeltaField -= offset;
                anchoredPosition += Vector2.Scale(offset, Vector2.one - pivotField);
            }
        }
        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(sizeDeltaField, Vector2.one - pivotField); }
            set
            {
                var offset = value - offsetMax;
                sizeDeltaField += offset;
                anchoredPosition += Vector2.Scale(offset, pivotField);
            }
        }
    }
}

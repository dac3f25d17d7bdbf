// Stand-in for the Unity engine's Transform and RectTransform: the hierarchy with local and world placement.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        internal Vector3 localPos;
        internal Quaternion localRot = Quaternion.identity;
        internal Vector3 localScl = Vector3.one;

        internal virtual Vector3 GetLocalPosition() => localPos;
        internal virtual void SetLocalPosition(Vector3 v) => localPos = v;

        public Vector3 localPosition
        {
            get { return GetLocalPosition(); }
            set { SetLocalPosition(value); }
        }

        public Quaternion localRotation
        {
            get { return localRot; }
            set { localRot = value; }
        }

        public Vector3 localScale
        {
            get { return localScl; }
            set { localScl = value; }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
            set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 lossyScale => parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl);

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var v = Quaternion.Inverse(rotation) * (p - position);
            var s = lossyScale;
            return new Vector3(s.x != 0 ? v.x / s.x : 0, s.y != 0 ? v.y / s.y : 0, s.z != 0 ? v.z / s.z : 0);
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if ((object)p == parentTransform || destroyed)
                return;
            SetParentCore(p, worldPositionStays);
            Engine.Refresh(go);
        }

        internal void SetParentCore(Transform p, bool worldPositionStays)
        {
            for (var t = p; (object)t != null; t = t.parentTransform)
            {
                if (t == this)
                    throw new InvalidOperationException("Cannot parent a transform to its own child");
            }
            Vector3 pos = position, scl = lossyScale;
            Quaternion rot = rotation;
            if (parentTransform != null)
                parentTransform.children.Remove(this);
            else
                Engine.RootList.Remove(go);
            parentTransform = p;
            if (p != null)
                p.children.Add(this);
            else if (!go.isAsset)
                Engine.RootList.Add(go);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                var ps = p == null ? Vector3.one : p.lossyScale;
                localScl = new Vector3(ps.x != 0 ? scl.x / ps.x : 0, ps.y != 0 ? scl.y / ps.y : 0, ps.z != 0 ? scl.z / ps.z : 0);
            }
        }

        List<Transform> Siblings => parentTransform != null ? parentTransform.children : null;

        public void SetSiblingIndex(int index)
        {
            var s = Siblings;
            if (s != null)
            {
                s.Remove(this);
                s.Insert(Math.Clamp(index, 0, s.Count), this);
            }
            else if (Engine.RootList.Remove(go))
            {
                Engine.RootList.Insert(Math.Clamp(index, 0, Engine.RootList.Count), go);
            }
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                if (part.Length == 0)
                    continue;
                Transform next = null;
                foreach (var c in t.children)
                {
                    if (c.name == part)
                    {
                        next = c;
                        break;
                    }
                }
                if (next == null)
                    return null;
                t = next;
            }
            return t;
        }

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    public sealed class RectTransform : Transform
    {
        Vector2 anchored;
        float z;
        Vector2 anchorMinValue = new Vector2(0.5f, 0.5f);
        Vector2 anchorMaxValue = new Vector2(0.5f, 0.5f);
        Vector2 pivotValue = new Vector2(0.5f, 0.5f);
        Vector2 sizeDeltaValue = new Vector2(100, 100);

        Rect ParentRect => parentTransform is RectTransform p ? p.rect : new Rect(0, 0, 0, 0);

        // Where the anchors, blended by the pivot, sit in the parent's local space.
        Vector2 AnchorReference
        {
            get
            {
                var pr = ParentRect;
                return pr.position + Vector2.Scale(anchorMinValue + Vector2.Scale(anchorMaxValue - anchorMinValue, pivotValue), pr.size);
            }
        }

        internal override Vector3 GetLocalPosition()
        {
            var p = AnchorReference + anchored;
            return new Vector3(p.x, p.y, z);
        }

        internal override void SetLocalPosition(Vector3 v)
        {
            anchored = (Vector2)v - AnchorReference;
            z = v.z;
        }

        public Vector2 sizeDelta
        {
            get { return sizeDeltaValue; }
            set { sizeDeltaValue = value; }
        }

        public Vector2 anchorMin
        {
            get { return anchorMinValue; }
            set { anchorMinValue = value; }
        }

        public Vector2 anchorMax
        {
            get { return anchorMaxValue; }
            set { anchorMaxValue = value; }
        }

        public Rect rect
        {
            get
            {
                var size = sizeDeltaValue + Vector2.Scale(anchorMaxValue - anchorMinValue, ParentRect.size);
                return new Rect(-pivotValue.x * size.x, -pivotValue.y * size.y, size.x, size.y);
            }
        }

        internal void CopyRect(RectTransform o)
        {
            anchored = o.anchored;
            z = o.z;
            anchorMinValue = o.anchorMinValue;
            anchorMaxValue = o.anchorMaxValue;
            pivotValue = o.pivotValue;
            sizeDeltaValue = o.sizeDeltaValue;
        }
    }
}

// Stand-in for Unity's Transform and RectTransform: a real parent/child hierarchy of local position, rotation and scale;
// written from the documented API (world values are composed through the parents).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }

    public class Transform : Component
    {
        Vector3 lp, ls = Vector3.one;
        Quaternion lr = Quaternion.identity;
        Transform p;
        internal readonly List<Transform> kids = new List<Transform>();

        internal Transform() { }

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = Quaternion.Normalize(value); }   // a zero quaternion becomes identity
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => p == null ? lp : p.TransformPoint(lp);
            set => lp = p == null ? value : p.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => p == null ? lr : p.rotation * lr;
            set => lr = p == null ? Quaternion.Normalize(value) : Quaternion.Inverse(p.rotation) * Quaternion.Normalize(value);
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        // The world scale: the diagonal of the world matrix with the world rotation taken out (lossy when skewed).
        public Vector3 lossyScale
        {
            get
            {
                var inv = Quaternion.Inverse(rotation);
                return new Vector3((inv * TransformVector(Vector3.right)).x, (inv * TransformVector(Vector3.up)).y, (inv * TransformVector(Vector3.forward)).z);
            }
        }

        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }
        /// <summary>
        /// Read-only in this stub, unlike Unity, where setting right turns the transform so that
        /// its x axis points along the given vector.
        /// </summary>
        public Vector3 right => rotation * Vector3.right;

        public Vector3 TransformPoint(Vector3 position)
        {
            var v = lp + lr * Vector3.Scale(ls, position);
            return p == null ? v : p.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 position)
        {
            var v = Quaternion.Inverse(lr) * ((p == null ? position : p.InverseTransformPoint(position)) - lp);
            return new Vector3(Div(v.x, ls.x), Div(v.y, ls.y), Div(v.z, ls.z));
        }
        public Vector3 TransformVector(Vector3 vector)
        {
            var v = lr * Vector3.Scale(ls, vector);
            return p == null ? v : p.TransformVector(v);
        }
        static float Div(float a, float b) => b == 0f ? 0f : a / b;

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) => Turn(Quaternion.Euler(eulers), relativeTo);
        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self) => Turn(Quaternion.Euler(xAngle, yAngle, zAngle), relativeTo);
        void Turn(Quaternion q, Space relativeTo)
        {
            if (relativeTo == Space.Self) localRotation = lr * q;
            else rotation = q * rotation;
        }
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void LookAt(Transform target) => LookAt(target.position);
        public void LookAt(Vector3 worldPosition)
        {
            var d = worldPosition - position;
            if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d);
        }

        // Hierarchy
        public Transform parent => p;

        public void SetParent(Transform parent) => SetParent(parent, true);
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == p) return;
            for (var t = parent; t != null; t = t.p)
                if (t == this) { Debug.LogError("Can't set the parent of " + name + " to itself or one of its children."); return; }
            Vector3 wp = position, wsc = lossyScale; Quaternion wr = rotation;
            Attach(parent);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                var ps = parent == null ? Vector3.one : parent.lossyScale;
                ls = new Vector3(Div(wsc.x, ps.x), Div(wsc.y, ps.y), Div(wsc.z, ps.z));
            }
            Host.Refresh(gameObject);                   // being active in the hierarchy may have changed
        }
        internal void Attach(Transform parent)
        {
            p?.kids.Remove(this);
            p = parent;
            p?.kids.Add(this);
        }

        // Local values of another transform (Instantiate); TakeOver also takes its place among the parent's children.
        internal virtual void CopyLocal(Transform from) { lp = from.lp; lr = from.lr; ls = from.ls; }
        internal void TakeOver(Transform old)
        {
            CopyLocal(old);
            p = old.p;
            if (p != null) p.kids[p.kids.IndexOf(old)] = this;
            foreach (var k in old.kids) { k.p = this; kids.Add(k); }
            old.kids.Clear(); old.p = null;
        }
    }

    // A UI element's transform. Its anchors are one point, the middle of the parent's rectangle (as new UI elements get):
    // so anchoredPosition is the pivot's place relative to that point and its size is sizeDelta.
    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        Vector2 AnchorPoint => parent is RectTransform pr
            ? new Vector2((0.5f - pr.pivot.x) * pr.sizeDelta.x, (0.5f - pr.pivot.y) * pr.sizeDelta.y) : Vector2.zero;
        public Vector2 anchoredPosition
        {
            get { var a = AnchorPoint; return new Vector2(localPosition.x - a.x, localPosition.y - a.y); }
            set { var a = AnchorPoint; localPosition = new Vector3(value.x + a.x, value.y + a.y, localPosition.z); }
        }

        // Host-facing: the rectangle it covers on screen, for an overlay canvas whose world units are screen pixels (rotation ignored).
        public Rect ScreenRect
        {
            get
            {
                Vector3 w = position, s = lossyScale;
                float x0 = w.x - pivot.x * sizeDelta.x * s.x, y0 = w.y - pivot.y * sizeDelta.y * s.y;
                float x1 = x0 + sizeDelta.x * s.x, y1 = y0 + sizeDelta.y * s.y;
                return Rect.MinMaxRect(Math.Min(x0, x1), Math.Min(y0, y1), Math.Max(x0, x1), Math.Max(y0, y1));
            }
        }

        internal override void CopyLocal(Transform from)
        {
            base.CopyLocal(from);
            if (from is RectTransform r) { sizeDelta = r.sizeDelta; pivot = r.pivot; }
        }
    }
}

// Stands in for the Unity engine: Transform (parent and children, local and world placement).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform up;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 lpos;
        internal Quaternion lrot = Quaternion.identity;
        internal Vector3 lscale = Vector3.one;

        internal Transform() { }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            up?.children.Remove(this);
            up = parent;
            up?.children.Add(this);
            if (worldPositionStays) {
                position = pos;
                rotation = rot;
                lscale = up is null ? scale : Div(scale, up.lossyScale);
            }
        }

        /// Enumerates the children (a copy, so the loop may change them).
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public Vector3 localPosition { get { return lpos; } set { lpos = value; } }
        public Quaternion localRotation { get { return lrot; } set { lrot = value; } }
        public Vector3 localScale { get { return lscale; } set { lscale = value; } }
        /// <summary>
        /// Read-only in this stub; Unity's localEulerAngles can also be set.
        /// </summary>
        public Vector3 localEulerAngles { get { return lrot.eulerAngles; } }

        public Vector3 position {
            get { return up is null ? lpos : up.TransformPoint(lpos); }
            set { lpos = up is null ? value : up.InverseTransformPoint(value); }
        }

        public Quaternion rotation {
            get { return up is null ? lrot : up.rotation * lrot; }
            set { lrot = up is null ? value : Quaternion.Inverse(up.rotation) * value; }
        }

        public Vector3 lossyScale { get { return up is null ? lscale : Vector3.Scale(up.lossyScale, lscale); } }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = lpos + lrot * Vector3.Scale(lscale, point);
            return up is null ? p : up.TransformPoint(p);
        }

        /// <summary>
        /// Internal in this stub, while Unity's Transform.InverseTransformPoint is public.
        /// </summary>
        internal Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = up is null ? point : up.InverseTransformPoint(point);
            return Div(Quaternion.Inverse(lrot) * (p - lpos), lscale);
        }

        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

        /// Turns the transform by angle degrees about a world axis through point.
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        static Vector3 Div(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
        }
    }
}

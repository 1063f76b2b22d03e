// Stand-in for UnityEngine's Transform (engine not available here): parent/child tree and TRS composition.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        internal Transform parentT;
        Vector3 pos;
        Quaternion rot = Quaternion.identity;
        Vector3 scale = Vector3.one;

        public Vector3 localPosition
        {
            get { return pos; }
            set { pos = value; }
        }

        public Quaternion localRotation
        {
            get { return rot; }
            set { rot = value; }
        }

        public Vector3 localScale
        {
            get { return scale; }
            set { scale = value; }
        }

        public Vector3 position
        {
            get { return parentT == null ? pos : parentT.TransformPoint(pos); }
            set { pos = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentT == null ? rot : parentT.rotation * rot; }
            set { rot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }

        /// <summary>
        /// Scales multiply component-wise up the parent chain while rotation is ignored, so this
        /// matches Unity only under unrotated parents.
        /// </summary>
        public Vector3 lossyScale => parentT == null ? scale : Vector3.Scale(parentT.lossyScale, scale);
        public Transform root => parentT == null ? this : parentT.root;
        public int childCount => children.Count;

        public Transform parent
        {
            get { return parentT; }
            set { SetParent(value); }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentT))
            {
                return;
            }
            bool was = go.activeInHierarchy;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                scale = p == null ? ws : Div(ws, p.lossyScale);
            }
            EngineHost.ActiveChanged(go, was);
        }

        static float Div(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        static Vector3 Div(Vector3 a, Vector3 b)
        {
            return new Vector3(Div(a.x, b.x), Div(a.y, b.y), Div(a.z, b.z));
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            var v = pos + rot * Vector3.Scale(scale, point);
            return parentT == null ? v : parentT.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            if (parentT != null)
            {
                point = parentT.InverseTransformPoint(point);
            }
            return Div(Quaternion.Inverse(rot) * (point - pos), scale);
        }

        public Transform Find(string name)
        {
            var t = this;
            foreach (var part in name.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.go.name == part);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }

        public Transform FindChild(string name)
        {
            return Find(name);
        }

        public void Translate(Vector3 translation)
        {
            position += rotation * translation;
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            // relativeTo is ignored, so movement is always along the local axes, whereas Unity
            // moves along world axes for Space.World.
            Translate(translation);
        }

        public void Rotate(Vector3 eulers)
        {
            rot = rot * Quaternion.Euler(eulers);
        }

        public void Rotate(Vector3 axis, float angle)
        {
            if (axis.sqrMagnitude > 0f)
            {
                rot = rot * Quaternion.AngleAxis(angle, axis);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }
}

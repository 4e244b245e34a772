// Stand-in for UnityEngine.Transform and RectTransform: parent and children, local and world position,
// rotation (quaternions, Euler angles) and scale, Find by child name or path (inactive children included).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized]
        private Transform parentTransform;
        [NonSerialized]
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public Transform root => parentTransform == null ? this : parentTransform.root;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            Engine.ChangeActivity(gameObject, () =>
            {
                if (parentTransform != null)
                {
                    parentTransform.children.Remove(this);
                }
                else
                {
                    Engine.RemoveRoot(gameObject);
                }
                parentTransform = p;
                if (p != null)
                {
                    p.children.Add(this);
                    foreach (GameObject g in Engine.Tree(gameObject))
                    {
                        g.isAsset = p.gameObject.isAsset;
                    }
                }
                else if (!gameObject.isAsset)
                {
                    Engine.AddRoot(gameObject);
                }
            });
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(scale.x / NonZero(ps.x), scale.y / NonZero(ps.y), scale.z / NonZero(ps.z));
            }
        }

        private static float NonZero(float v) => Math.Abs(v) < 1e-9f ? 1 : v;

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);
        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentTransform == null ? local : parentTransform.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 inParent = parentTransform == null ? p : parentTransform.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(localRotation) * (inParent - localPosition);
            return new Vector3(v.x / NonZero(localScale.x), v.y / NonZero(localScale.y), v.z / NonZero(localScale.z));
        }

        public Vector3 TransformDirection(Vector3 d) => rotation * d;
        public void LookAt(Transform target) => LookAt(target.position);
        public void LookAt(Vector3 target) => rotation = Quaternion.LookRotation(target - position);

        public Transform Find(string path) => FindPath(path, true, null);
        public Transform FindChild(string path) => Find(path);

        /// <summary>Walks the slash path through children; a child whose own name holds the slash is found too.</summary>
        internal Transform FindPath(string path, bool includeInactive, string selfName)
        {
            if (selfName != null)
            {
                if (!path.StartsWith(selfName + "/", StringComparison.Ordinal))
                {
                    return null;
                }
                path = path.Substring(selfName.Length + 1);
            }
            foreach (Transform c in children)
            {
                if (c.name == path)
                {
                    return c;
                }
            }
            foreach (Transform c in children)
            {
                if (path.StartsWith(c.name + "/", StringComparison.Ordinal))
                {
                    Transform t = c.FindPath(path.Substring(c.name.Length + 1), includeInactive, null);
                    if (t != null)
                    {
                        return t;
                    }
                }
            }
            return null;
        }

        public string Path => parentTransform == null ? name : parentTransform.Path + "/" + name;
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            // anchoredPosition is plain localPosition in this stub; in Unity it is measured from
            // the anchor reference point, so the two match only when the anchors sit at the
            // parent's pivot.
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        /// <summary>Bottom-left, top-left, top-right, bottom-right, in world space.</summary>
        public void GetWorldCorners(Vector3[] corners)
        {
            Rect r = rect;
            corners[0] = TransformPoint(new Vector3(r.x, r.y, 0));
            corners[1] = TransformPoint(new Vector3(r.x, r.y + r.height, 0));
            corners[2] = TransformPoint(new Vector3(r.x + r.width, r.y + r.height, 0));
            corners[3] = TransformPoint(new Vector3(r.x + r.width, r.y, 0));
        }

        /// <summary>
        /// This rect comes from sizeDelta and pivot alone because the stub has no anchors; in
        /// Unity, stretched anchors add the parent's size to it.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y);
    }
}

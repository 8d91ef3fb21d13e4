// Stand-in for the Unity engine (no Unity here): Transform and RectTransform, the scene hierarchy and poses.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World,
        Self
    }

    public class Transform : Component
    {
        [NonSerialized] private Transform m_parent;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value, true); }
        }

        public Transform root => m_parent == null ? this : m_parent.root;

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Vector3 position
        {
            get { return m_parent == null ? localPosition : m_parent.TransformPoint(localPosition); }
            set { localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_parent == null ? localRotation : m_parent.rotation * localRotation; }
            set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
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

        public Vector3 lossyScale => m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale);

        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 right => rotation * Vector3.right;

        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 inParent = localPosition + localRotation * Vector3.Scale(localScale, point);
            return m_parent == null ? inParent : m_parent.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 inParent = m_parent == null ? point : m_parent.InverseTransformPoint(point);
            Vector3 local = Quaternion.Inverse(localRotation) * (inParent - localPosition);
            return new Vector3(Divide(local.x, localScale.x), Divide(local.y, localScale.y), Divide(local.z, localScale.z));
        }

        static float Divide(float value, float scale)
        {
            return scale == 0 ? 0 : value / scale;
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == m_parent)
            {
                return;
            }
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            Transform oldParent = m_parent;

            if (oldParent != null)
            {
                oldParent.children.Remove(this);
            }
            else
            {
                Engine.RemoveRoot(this);
            }
            m_parent = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
            else
            {
                Engine.AddRoot(this);
            }

            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = newParent == null ? Vector3.one : newParent.lossyScale;
                localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            }

            Engine.ChildrenChanged(oldParent);
            Engine.ChildrenChanged(newParent);
            if (wasActive && !gameObject.activeInHierarchy)
            {
                Engine.Deactivate(gameObject);
            }
            else if (!wasActive && gameObject.activeInHierarchy)
            {
                Engine.Activate(gameObject);
            }
        }

        internal void Detach()
        {
            if (m_parent != null)
            {
                m_parent.children.Remove(this);
                Engine.ChildrenChanged(m_parent);
                m_parent = null;
            }
            else
            {
                Engine.RemoveRoot(this);
            }
        }

        public void SetSiblingIndex(int index)
        {
            // Root objects keep their order here, while Unity also reorders roots among the
            // scene's top-level objects.
            if (m_parent == null)
            {
                return;
            }
            m_parent.children.Remove(this);
            index = Mathf.Clamp(index, 0, m_parent.children.Count);
            m_parent.children.Insert(index, this);
            Engine.ChildrenChanged(m_parent);
        }

        public Transform Find(string path)
        {
            Transform current = this;
            foreach (var part in path.Split('/'))
            {
                current = current.children.Find(child => child.name == part);
                if (current == null)
                {
                    return null;
                }
            }
            return current;
        }

        public void LookAt(Transform target)
        {
            LookAt(target.position);
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 direction = worldPosition - position;
            if (direction != Vector3.zero)
            {
                rotation = Quaternion.LookRotation(direction, Vector3.up);
            }
        }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
        {
            position += relativeTo == Space.World ? translation : TransformDirection(translation);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);

        /// <summary>
        /// Always centred, with its size equal to sizeDelta; Unity places the rect by the pivot and
        /// adds the anchors' span to sizeDelta when the anchors are apart.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x * 0.5f, -sizeDelta.y * 0.5f, sizeDelta.x, sizeDelta.y);
    }
}

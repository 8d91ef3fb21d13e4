// Stand-in for the Unity engine (no Unity here): GameObject, its components, activity, tags and layers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Models a game object as a component list headed by its transform, which the constructor
    /// passes to Engine.AddRoot; lookups skip destroyed components, and activeInHierarchy needs
    /// this object and every parent active.
    /// </summary>
    public class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] private readonly Transform m_transform;
        [NonSerialized] private bool m_active = true;
        [NonSerialized] internal bool isPrefab;
        [NonSerialized] internal bool keepOnLoad;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            isPrefab = Engine.buildingPrefabs;
            // Each object gets a RectTransform here, where Unity gives a new GameObject a plain
            // Transform.
            m_transform = new RectTransform();
            m_transform.m_gameObject = this;
            this.components.Add(m_transform);
            Engine.AddRoot(m_transform);
            foreach (var type in components)
            {
                AddComponent(type);
            }
        }

        public Transform transform => m_transform;

        public GameObject gameObject => this;

        public bool activeSelf => m_active;

        public bool activeInHierarchy => m_active && (m_transform.parent == null || m_transform.parent.gameObject.activeInHierarchy);

        internal void SetActiveRaw(bool value)
        {
            m_active = value;
        }

        public void SetActive(bool value)
        {
            if (m_active == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            m_active = value;
            if (wasActive && !activeInHierarchy)
            {
                Engine.Deactivate(this);
            }
            else if (!wasActive && activeInHierarchy)
            {
                Engine.Activate(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform) || type == typeof(RectTransform))
            {
                return m_transform;
            }
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(require.m_Type0) == null)
                {
                    AddComponent(require.m_Type0);
                }
            }
            var component = AddComponentRaw(type);
            Serializer.FillNulls(component, 0);
            Engine.Activate(this);
            return component;
        }

        internal Component AddComponentRaw(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.m_gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (var component in components)
            {
                if (type.IsInstanceOfType(component) && !component.destroyed)
                {
                    return component;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => !c.destroyed).OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            foreach (var component in go.components)
            {
                if (component is T match && !component.destroyed)
                {
                    found.Add(match);
                }
            }
            for (int i = 0; i < go.transform.childCount; i++)
            {
                Collect(go.transform.GetChild(i).gameObject, includeInactive, found);
            }
        }

        /// <summary>
        /// Inactive parents are searched too, whereas Unity's parameterless overload returns
        /// components on active objects only.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = m_transform; t != null; t = t.parent)
            {
                T component = t.gameObject.GetComponent<T>();
                if (component != null)
                {
                    return component;
                }
            }
            return default(T);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // An undefined tag gives null here; Unity throws instead.
            return Engine.SceneObjects().FirstOrDefault(go => go.activeInHierarchy && go.tag == tag);
        }
    }
}

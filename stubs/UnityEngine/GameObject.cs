// Stand-in for the game engine: GameObject (components, active flag, component lookups).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized]
        internal readonly List<Component> m_Components = new List<Component>();

        [NonSerialized]
        internal Transform m_Transform;

        [NonSerialized]
        internal bool m_Kept;

        [SerializeField]
        private bool m_IsActive = true;

        public GameObject(string name) : this(name, new Type[0])
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            StandInEngine.Register(this);
            bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            AddComponent(rect ? typeof(RectTransform) : typeof(Transform));
            foreach (Type type in components)
            {
                if (!typeof(Transform).IsAssignableFrom(type))
                {
                    AddComponent(type);
                }
            }
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public bool activeSelf
        {
            get { return m_IsActive; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = m_Transform.parent;
                return m_IsActive && ((object)parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (m_IsActive != value)
            {
                m_IsActive = value;
                StandInEngine.RefreshHierarchy(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            // Asking for a Transform type returns the existing transform here, after upgrading it
            // if a RectTransform is asked for; Unity, by contrast, logs an error and returns null
            // when a second plain Transform is added.
            if (m_Transform != null && typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(m_Transform is RectTransform))
                {
                    m_Transform = m_Transform.ReplaceByRectTransform();
                }
                return m_Transform;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            if (m_Transform == null)
            {
                m_Transform = (Transform)c;
            }
            StandInEngine.Register(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
            {
                if (c is T && !c.m_Destroyed)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            Collect(list, false, true);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            if (includeInactive || activeInHierarchy)
            {
                Collect(list, includeInactive, false);
            }
            return list.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; t != null; t = t.parent)
            {
                if (t.gameObject.activeInHierarchy)
                {
                    T c = t.gameObject.GetComponent<T>();
                    if (c != null)
                    {
                        return c;
                    }
                }
            }
            return default(T);
        }

        // Depth first: this object's components, then each child's (active ones only unless includeInactive).
        private void Collect<T>(List<T> list, bool includeInactive, bool selfOnly)
        {
            foreach (Component c in m_Components)
            {
                if (c is T && !c.m_Destroyed)
                {
                    list.Add((T)(object)c);
                }
            }
            if (!selfOnly)
            {
                foreach (Transform child in m_Transform.m_Children)
                {
                    if (includeInactive || child.gameObject.m_IsActive)
                    {
                        child.gameObject.Collect(list, includeInactive, false);
                    }
                }
            }
        }
    }
}

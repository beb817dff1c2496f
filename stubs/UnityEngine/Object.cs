// Stand-in for the game engine: base of engine objects (name, destroyed-equals-null, Instantiate, Destroy) and ScriptableObject.
using System;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized]
        private string m_Name = "";

        [NonSerialized]
        internal bool m_Destroyed;

        public string name
        {
            get { return NameCore; }
            set { NameCore = value; }
        }

        internal virtual string NameCore
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        private static bool IsNull(Object o)
        {
            return (object)o == null || o.m_Destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x);
            bool yNull = IsNull(y);
            return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        // By reference; a destroyed object also equals null.
        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other) || (other == null && m_Destroyed);
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = StandInEngine.Clone(original, null);
            Transform t = CopyTransform(copy);
            if (t != null)
            {
                t.position = position;
                t.rotation = rotation;
            }
            return copy;
        }

        private static Transform CopyTransform(Object copy)
        {
            GameObject go = copy as GameObject;
            Component c = copy as Component;
            return go != null ? go.transform : c != null ? c.transform : null;
        }

        // Destroyed at the end of the frame.
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj))
            {
                StandInEngine.DestroyLater(obj);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!IsNull(obj))
            {
                StandInEngine.DestroyNow(obj);
            }
        }

        // Keeps the object's root across scene loads.
        public static void DontDestroyOnLoad(Object target)
        {
            // An object anywhere in a hierarchy marks its root as kept here, whereas Unity
            // documents that DontDestroyOnLoad works only for root GameObjects or components on
            // them.
            Transform t = CopyTransform(target);
            if (t != null)
            {
                t.root.gameObject.m_Kept = true;
            }
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            StandInEngine.SendMessage(so, "Awake");
            StandInEngine.SendMessage(so, "OnEnable");
            return so;
        }
    }
}

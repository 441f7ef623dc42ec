// Stand-in for Unity's UnityEngine.Object: the base of engine objects, "destroyed equals null", Destroy, Instantiate, FindObjectOfType.
using System;

namespace UnityEngine
{
    public class Object
    {
        private static int nextInstanceId;

        private int instanceId = ++nextInstanceId;
        private string objectName = "";
        internal bool destroyed;      // gone: compares equal to null
        internal bool destroyQueued;  // Destroy was called inside a frame; it happens at the end of the frame
        internal bool destroying;     // its OnDestroy is running

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public int GetInstanceID()
        {
            return instanceId;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = x is null || x.destroyed;
            bool yNull = y is null || y.destroyed;
            if (x is null || y is null) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object obj)
        {
            return !(obj is null) && !obj.destroyed;
        }

        public override bool Equals(object other)
        {
            if (other is Object o) return this == o;
            return other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        public override string ToString()
        {
            return destroyed ? "null" : name + " (" + GetType().FullName + ")";
        }

        public static void Destroy(Object obj)
        {
            Lifecycle.RequestDestroy(obj);
        }

        public static void DestroyObject(Object obj)
        {
            Lifecycle.RequestDestroy(obj);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Instantiate(original);
        }

        // The first component of that type on an active scene object.
        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Engine.objects)
            {
                if (!go.IsLive) continue;
                foreach (Component c in go.components)
                {
                    if (!c.destroyed && type.IsInstanceOfType(c)) return c;
                }
            }
            return null;
        }
    }
}

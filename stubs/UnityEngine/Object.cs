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
        internal bool destroying;     // its OnDisable/OnDestroy are running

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

        // A memberwise copy with its own identity (Instantiate of assets such as a Mesh or Material).
        internal Object CopyAsset()
        {
            Object copy = (Object)MemberwiseClone();
            copy.instanceId = ++nextInstanceId;
            copy.destroyed = copy.destroyQueued = copy.destroying = false;
            copy.objectName = objectName + "(Clone)";
            return copy;
        }

        public static void Destroy(Object obj)
        {
            Lifecycle.RequestDestroy(obj);
        }

        public static void DestroyObject(Object obj)
        {
            Lifecycle.RequestDestroy(obj);
        }

        public static Object Instantiate(Object original)
        {
            return Cloner.Instantiate(original, null, false);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return Cloner.Instantiate(original, parent, true);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Instantiate(original, null, false);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Instantiate(original, parent, true);
        }

        // The first component of that type (or the first GameObject) on an active scene object.
        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Engine.objects)
            {
                if (!go.IsLive) continue;
                if (type.IsInstanceOfType(go)) return go;
                foreach (Component c in go.components)
                {
                    if (!c.destroyed && type.IsInstanceOfType(c)) return c;
                }
            }
            return null;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }
    }
}

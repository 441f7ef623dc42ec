// Stand-in for Unity's Component: something attached to a GameObject, with the lookups it forwards to its GameObject.
namespace UnityEngine
{
    public class Component : Object
    {
        internal static GameObject constructingOwner;  // set by AddComponent while the constructor runs
        private readonly GameObject owner;

        public Component()
        {
            owner = constructingOwner;
        }

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner == null ? null : owner.transform; }
        }

        public override string name
        {
            get { return owner == null ? base.name : owner.name; }
            set
            {
                if (owner == null) base.name = value;
                else owner.name = value;
            }
        }

        public string tag
        {
            get { return owner.tag; }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return owner.GetComponents<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return owner.GetComponentsInChildren<T>(includeInactive);
        }
    }
}

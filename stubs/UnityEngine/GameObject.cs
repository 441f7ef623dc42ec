// Stand-in for Unity's GameObject: a named, activatable node of the scene holding a Transform and other components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool template;  // part of a prefab template (Engine.NewPrefab): outside the scene
        private bool active = true;
        private readonly Transform ownTransform;

        public GameObject(string name)
        {
            this.name = name;
            ownTransform = (Transform)AddComponentInternal(typeof(Transform));
            Engine.objects.Add(this);
        }

        public Transform transform
        {
            get { return ownTransform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag { get; set; } = "Untagged";

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = ownTransform; t != null; t = t.parent)
                {
                    if (!t.gameObject.active) return false;
                }
                return true;
            }
        }

        // In the scene, active in the hierarchy and not destroyed: the state in which scripts run.
        internal bool IsLive
        {
            get { return !destroyed && !template && activeInHierarchy; }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Lifecycle.Refresh(this);
        }

        // Sets the flag only (Instantiate builds copies before they join the scene).
        internal void SetActiveRaw(bool value)
        {
            active = value;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
            {
                if (!c.destroyed && c is T match) found.Add(match);
            }
            return found.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(found, includeInactive, true);
            return found.Count > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(found, includeInactive, false);
            return found.ToArray();
        }

        // Self first, then children depth first; inactive objects only when asked for.
        private bool Collect<T>(List<T> found, bool includeInactive, bool firstOnly)
        {
            if (!includeInactive && !activeInHierarchy) return false;
            foreach (Component c in components)
            {
                if (c.destroyed || !(c is T match)) continue;
                found.Add(match);
                if (firstOnly) return true;
            }
            foreach (Transform child in ownTransform.children)
            {
                if (child.gameObject.Collect(found, includeInactive, firstOnly) && firstOnly) return true;
            }
            return false;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform)) return ownTransform;
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                Type needed = require.m_Type0;
                if (needed != null && !needed.IsAbstract && GetComponent(needed) == null) AddComponent(needed);
            }
            Component component = AddComponentInternal(componentType);
            if (component is MonoBehaviour behaviour) Lifecycle.Sync(behaviour);
            return component;
        }

        // Creates the component with no lifecycle call (the constructor sees its GameObject).
        internal Component AddComponentInternal(Type componentType)
        {
            Component component;
            Component.constructingOwner = this;
            try
            {
                component = (Component)Activator.CreateInstance(componentType, true);
            }
            catch (Exception e)
            {
                Engine.Report(e);
                return null;
            }
            finally
            {
                Component.constructingOwner = null;
            }
            components.Add(component);
            if (component is MonoBehaviour behaviour) Engine.AddBehaviour(behaviour);
            return component;
        }

        // An active scene object by name.
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.objects)
            {
                if (go.IsLive && go.name == name) return go;
            }
            return null;
        }

        // This object and its descendants, parents before children.
        internal List<GameObject> Subtree()
        {
            List<GameObject> list = new List<GameObject>();
            AddSubtree(list);
            return list;
        }

        private void AddSubtree(List<GameObject> list)
        {
            list.Add(this);
            foreach (Transform child in ownTransform.children) child.gameObject.AddSubtree(list);
        }
    }
}

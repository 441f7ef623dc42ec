// Stand-in for the engine's calls into scripts: lifecycle messages found by name (cached per type), activation and destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    // The lifecycle methods of a script type: any access, no parameters, declared on it or a base type.
    internal sealed class ScriptMethods
    {
        private static readonly Dictionary<Type, ScriptMethods> cache = new Dictionary<Type, ScriptMethods>();

        public MethodInfo Awake, OnEnable, Start, Update, OnDestroy;

        public static ScriptMethods For(Type type)
        {
            ScriptMethods methods;
            if (!cache.TryGetValue(type, out methods))
            {
                methods = new ScriptMethods
                {
                    Awake = Find(type, "Awake"),
                    OnEnable = Find(type, "OnEnable"),
                    Start = Find(type, "Start"),
                    Update = Find(type, "Update"),
                    OnDestroy = Find(type, "OnDestroy"),
                };
                cache[type] = methods;
            }
            return methods;
        }

        private static MethodInfo Find(Type type, string name)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo method = t.GetMethod(name, flags, null, Type.EmptyTypes, null);
                if (method != null && !method.IsGenericMethodDefinition) return method;
            }
            return null;
        }
    }

    internal static class Lifecycle
    {
        private static readonly Dictionary<(Type, string), MethodInfo[]> namedMethods = new Dictionary<(Type, string), MethodInfo[]>();

        // Invokes a script method; an exception is reported and the caller goes on.
        internal static void Call(MonoBehaviour script, MethodInfo method)
        {
            if (method == null) return;
            try
            {
                method.Invoke(script, null);
            }
            catch (TargetInvocationException e)
            {
                Engine.Report(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Engine.Report(e);
            }
        }

        // Brings a script's Awake / OnEnable state in line with its object's state.
        internal static void Sync(MonoBehaviour script)
        {
            if (Engine.loading || script.destroyed || script.destroying || script.gameObject.destroying) return;
            GameObject go = script.gameObject;
            if (go.IsLive && !script.awoken)
            {
                script.awoken = true;
                Call(script, script.methods.Awake);
            }
            if (go.IsLive && script.enabled && !script.onEnableCalled && !script.destroyed)
            {
                script.onEnableCalled = true;
                Call(script, script.methods.OnEnable);
            }
            if (script.onEnableCalled && (!go.IsLive || !script.enabled))
                script.onEnableCalled = false;
        }

        // After an activation or parent change: wakes, enables or disables the scripts of the subtree; inactive ones lose their coroutines.
        internal static void Refresh(GameObject root)
        {
            if (Engine.loading) return;
            foreach (GameObject go in root.Subtree())
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (!(c is MonoBehaviour script)) continue;
                    Sync(script);
                    if (!go.IsLive) Coroutines.StopAll(script);
                }
            }
        }

        internal static void RunStarts()
        {
            for (bool any = true; any; )
            {
                any = false;
                foreach (MonoBehaviour script in Engine.Ordered())
                {
                    if (script.started || !script.onEnableCalled || script.destroyed || !script.gameObject.IsLive) continue;
                    script.started = true;
                    any = true;
                    Call(script, script.methods.Start);
                }
            }
        }

        internal static void RunUpdates()
        {
            foreach (MonoBehaviour script in Engine.Ordered())
            {
                MethodInfo method = script.methods.Update;
                if (method == null || !script.started || !script.enabled || script.destroyed || !script.gameObject.IsLive) continue;
                Call(script, method);
            }
        }

        internal static void RequestDestroy(Object obj)
        {
            if (obj is null || obj.destroyed || obj.destroyQueued || obj.destroying) return;
            if (Engine.inFrame)
            {
                obj.destroyQueued = true;
                Engine.pendingDestroys.Add(obj);
            }
            else
            {
                DestroyNow(obj);
            }
        }

        internal static void ProcessDestroys()
        {
            while (Engine.pendingDestroys.Count > 0)
            {
                Object[] batch = Engine.pendingDestroys.ToArray();
                Engine.pendingDestroys.Clear();
                foreach (Object obj in batch) DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed || obj.destroying) return;
            switch (obj)
            {
                case GameObject go:
                    DestroyTree(go);
                    break;
                case Transform _:
                    obj.destroyQueued = false;
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    break;
                case Component component:
                    DestroyComponent(component);
                    break;
                default:
                    obj.destroyed = true;
                    break;
            }
        }

        // OnDestroy for the scripts of the tree (when in the scene), then everything in it equals null.
        internal static void DestroyTree(GameObject root)
        {
            List<GameObject> tree = root.Subtree();
            foreach (GameObject go in tree) go.destroying = true;
            if (!root.template)
            {
                foreach (GameObject go in tree)
                {
                    foreach (Component c in go.components.ToArray())
                    {
                        if (c is MonoBehaviour script && script.awoken && !script.destroyed) Call(script, script.methods.OnDestroy);
                    }
                }
            }
            root.transform.DetachRaw();
            foreach (GameObject go in tree)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                    if (c is MonoBehaviour script) Coroutines.StopAll(script);
                }
            }
            Engine.Forget();
        }

        private static void DestroyComponent(Component component)
        {
            component.destroying = true;
            if (component is MonoBehaviour script && !component.gameObject.template)
            {
                if (script.awoken) Call(script, script.methods.OnDestroy);
                Coroutines.StopAll(script);
            }
            component.gameObject.components.Remove(component);
            component.destroyed = true;
            Engine.Forget();
        }

        // A method of that name on the type or its bases, any access, returning IEnumerator, with no parameter or one.
        internal static MethodInfo FindCoroutineMethod(Type type, string methodName)
        {
            return Array.Find(MethodsNamed(type, methodName), m => typeof(IEnumerator).IsAssignableFrom(m.ReturnType));
        }

        private static MethodInfo[] MethodsNamed(Type type, string methodName)
        {
            MethodInfo[] found;
            if (!namedMethods.TryGetValue((type, methodName), out found))
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(flags))
                    {
                        if (m.Name == methodName && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
                    }
                }
                found = list.ToArray();
                namedMethods[(type, methodName)] = found;
            }
            return found;
        }
    }
}

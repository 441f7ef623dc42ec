// Stand-in for Unity's player loop, as the host's handle on it (stand-in only, not Unity API): frames, scene objects, prefab templates.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();          // scene objects and templates, creation order
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();  // scripts, creation order
        internal static readonly List<Object> pendingDestroys = new List<Object>();
        internal static readonly List<Action> endOfFrame = new List<Action>();                // work done at the end of the frame (screenshots)
        internal static string pendingScene;
        internal static bool inFrame;   // inside Step: Destroy and LoadScene wait for the end of the frame
        internal static bool loading;   // a scene builder is running: nothing wakes
        private static readonly Dictionary<Type, int> executionOrder = new Dictionary<Type, int>();
        private static MonoBehaviour[] ordered;  // scripts in execution order; null when it must be worked out again
        private static bool forgotten;

        public static float StepSeconds { get; } = 1f / 60f;

        public static bool QuitRequested { get; set; }

        public static List<Exception> Exceptions { get; } = new List<Exception>();

        // Scene root objects, active and inactive, in creation order.
        public static IEnumerable<GameObject> RootObjects
        {
            get { return objects.FindAll(go => !go.destroyed && !go.template && go.transform.parent == null); }
        }

        // One frame: input edges, time, Start, Update, coroutines, end-of-frame coroutines, destroys, a pending scene load.
        public static void Step()
        {
            Step(null);
        }

        // A frame in which the host's own event (a UI button's handler, say) runs where the UI's input handling would:
        // after the Starts, before the Updates; Destroy and LoadScene from it wait for the end of the frame.
        public static void Step(Action duringUpdate)
        {
            if (inFrame) throw new InvalidOperationException("Engine.Step called inside a frame");
            inFrame = true;
            try
            {
                Input.BeginFrame();
                Time.Advance(StepSeconds);
                Lifecycle.RunStarts();
                if (duringUpdate != null)
                {
                    try
                    {
                        duringUpdate();
                    }
                    catch (Exception e)
                    {
                        Report(e);
                    }
                }
                Lifecycle.RunUpdates();
                Coroutines.RunPhase(false);
                Coroutines.RunPhase(true);
                foreach (Action action in endOfFrame.ToArray()) action();
                endOfFrame.Clear();
                Lifecycle.ProcessDestroys();
                if (pendingScene != null)
                {
                    string scene = pendingScene;
                    pendingScene = null;
                    SceneManager.Load(scene);
                    Lifecycle.ProcessDestroys();
                }
                Compact();
            }
            finally
            {
                inFrame = false;
            }
        }

        // Steps until that much unscaled time has passed (at least one step).
        public static void Run(float seconds)
        {
            int steps = Math.Max(1, (int)Math.Ceiling(seconds / StepSeconds - 1e-4));
            for (int i = 0; i < steps; i++) Step();
        }

        // Like Unity's Script Execution Order: these exact types wake and update first, in this order; the others after, in creation order.
        public static void SetExecutionOrder(params Type[] types)
        {
            executionOrder.Clear();
            for (int i = 0; i < types.Length; i++) executionOrder[types[i]] = i;
            ordered = null;
        }

        // A prefab template: outside the scene, no lifecycle; what is parented under it is part of it.
        public static GameObject NewPrefab(string name)
        {
            GameObject go = new GameObject(name);
            go.template = true;
            return go;
        }

        // A fresh world: every object gone without lifecycle calls, and the loop's state back to its start.
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear();
            behaviours.Clear();
            ordered = null;
            Coroutines.Clear();
            pendingDestroys.Clear();
            endOfFrame.Clear();
            pendingScene = null;
            inFrame = false;
            loading = false;
            Input.Clear();
            Exceptions.Clear();
            QuitRequested = false;
            Time.Reset();
            Screen.Reset();
            Camera.ForgetMain();
            Handheld.VibrateCount = 0;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        // An exception from a script or builder: kept, logged, and the loop goes on.
        internal static void Report(Exception exception)
        {
            while (exception is TargetInvocationException && exception.InnerException != null) exception = exception.InnerException;
            Exceptions.Add(exception);
            Debug.LogException(exception);
        }

        internal static void AddBehaviour(MonoBehaviour behaviour)
        {
            behaviours.Add(behaviour);
            ordered = null;
        }

        internal static MonoBehaviour[] Ordered()
        {
            if (ordered == null)
            {
                behaviours.RemoveAll(b => b.destroyed);
                List<MonoBehaviour> list = new List<MonoBehaviour>(behaviours);
                // List.Sort is not stable: creation order (instance id) breaks ties.
                list.Sort((a, b) =>
                {
                    int byOrder = OrderOf(a).CompareTo(OrderOf(b));
                    return byOrder != 0 ? byOrder : a.GetInstanceID().CompareTo(b.GetInstanceID());
                });
                ordered = list.ToArray();
            }
            return ordered;
        }

        private static int OrderOf(MonoBehaviour behaviour)
        {
            int index;
            return executionOrder.TryGetValue(behaviour.GetType(), out index) ? index : int.MaxValue;
        }

        // Something was destroyed: the lists drop it at the next compaction.
        internal static void Forget()
        {
            ordered = null;
            forgotten = true;
        }

        internal static void Compact()
        {
            if (!forgotten) return;
            forgotten = false;
            objects.RemoveAll(go => go.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }

        // Scene load: every object goes (scene objects with OnDestroy, templates silently) and coroutines end.
        internal static void DestroyAll()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.transform.parent == null) Lifecycle.DestroyTree(go);
            }
            pendingDestroys.Clear();
            Coroutines.Clear();
            Camera.ForgetMain();
            Compact();
        }
    }
}

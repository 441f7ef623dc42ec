// Stand-in for Unity's Behaviour and MonoBehaviour: components that can be enabled, the base of scripts, and their coroutines.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour script) Lifecycle.Sync(script);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;          // Awake has run
        internal bool onEnableCalled;  // OnEnable has run and the script has not been disabled since
        internal bool started;         // Start has run
        private ScriptMethods scriptMethods;

        internal ScriptMethods methods
        {
            get { return scriptMethods ?? (scriptMethods = ScriptMethods.For(GetType())); }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Coroutines.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        // Runs the method of that name (any access, no parameter or one taking value) as a coroutine.
        public Coroutine StartCoroutine(string methodName, object value)
        {
            if (!Coroutines.CanStart(this)) return null;
            MethodInfo method = Lifecycle.FindCoroutineMethod(GetType(), methodName);
            if (method == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine;
            try
            {
                routine = (IEnumerator)method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Engine.Report(e.InnerException ?? e);
                return null;
            }
            return Coroutines.Start(this, routine, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            Coroutines.Stop(this, c => c.methodName == methodName);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Coroutines.Stop(this, c => c == routine);
        }

        public void StopAllCoroutines()
        {
            Coroutines.Stop(this, c => true);
        }
    }
}

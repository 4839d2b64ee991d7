// Stand-in for Unity's UnityEngine.MonoBehaviour (the engine is not rebuilt).
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Unity's MonoBehaviour also has StartCoroutine(string) without a value, StopCoroutine taking
    /// an IEnumerator or a method name, and Invoke, InvokeRepeating and CancelInvoke; this stub has
    /// none of them.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken;
        internal bool _started;

        /// <summary>Runs the routine's first step at once, the rest with the frame loop.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!_gameObject.activeInHierarchy || _gameObject._isAsset)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(this, routine);
            Engine.AddCoroutine(coroutine);
            coroutine.Step();
            return coroutine;
        }

        /// <summary>Starts the IEnumerator method of this name (private too), passing the value when it takes one.</summary>
        public Coroutine StartCoroutine(string methodName, object value)
        {
            for (System.Type type = GetType(); type != null; type = type.BaseType)
            {
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (method.Name == methodName && typeof(IEnumerator).IsAssignableFrom(method.ReturnType) && method.GetParameters().Length <= 1)
                    {
                        object[] args = method.GetParameters().Length == 1 ? new[] { value } : new object[0];
                        return StartCoroutine((IEnumerator)method.Invoke(this, args));
                    }
                }
            }
            Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
            return null;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.Stop();
            }
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this);
        }
    }
}

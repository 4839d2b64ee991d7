// Stand-in for Unity's UnityEngine.Object (the engine is not rebuilt).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        private string _name;

        internal bool _destroyed;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public static bool operator ==(Object x, Object y)
        {
            return CompareBaseObjects(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !CompareBaseObjects(x, y);
        }

        public static implicit operator bool(Object exists)
        {
            return !CompareBaseObjects(exists, null);
        }

        public override bool Equals(object other)
        {
            Object otherObject = other as Object;
            if (otherObject == null && other != null)
            {
                return false;
            }
            return CompareBaseObjects(this, otherObject);
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static void Destroy(Object obj)
        {
            if ((object)obj != null && !obj._destroyed)
            {
                Engine.QueueDestroy(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = GameObject.Of(target);
            if (go != null)
            {
                // The flag is set on any GameObject, whether or not it is a root. Unity keeps only
                // root GameObjects across loads and warns when given a child.
                go._dontDestroyOnLoad = true;
            }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Engine.Clone(original, null, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Engine.Clone(original, parent, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Engine.Clone(original, null, true, position, rotation);
        }

        /// <summary>The first live object of type T on an active GameObject, in creation order.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            // Results follow the order of Engine.LiveObjects, then each object's own component
            // list. Unity does not promise any particular instance or order.
            foreach (T found in FindLive<T>())
            {
                return found;
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return new List<T>(FindLive<T>()).ToArray();
        }

        private static IEnumerable<T> FindLive<T>() where T : Object
        {
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (go._destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                T asObject = go as T;
                if (asObject != null)
                {
                    yield return asObject;
                }
                foreach (Component component in go._components.ToArray())
                {
                    T found = component as T;
                    if ((object)found != null && !component._destroyed)
                    {
                        yield return found;
                    }
                }
            }
        }

        private static bool CompareBaseObjects(Object lhs, Object rhs)
        {
            bool lhsNull = (object)lhs == null;
            bool rhsNull = (object)rhs == null;
            if (lhsNull && rhsNull)
            {
                return true;
            }
            if (rhsNull)
            {
                return lhs._destroyed;
            }
            if (lhsNull)
            {
                return rhs._destroyed;
            }
            return ReferenceEquals(lhs, rhs);
        }
    }
}

// Stand-in for Unity's UnityEngine.GameObject (the engine is not rebuilt).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        private readonly Transform _transform;
        internal bool _activeSelf = true;
        internal bool _isAsset;
        internal bool _deferred;
        internal bool _dontDestroyOnLoad;

        public GameObject()
            : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            _transform = new Transform();
            _transform._gameObject = this;
            _components.Add(_transform);
            Engine.OnCreated(this);
        }

        public Transform transform
        {
            get { return _transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>
        /// Any int is stored here. Unity accepts only layers 0 to 31 and logs an error for any
        /// other value.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = _transform; t != null; t = t.parent)
                {
                    if (!t._gameObject._activeSelf)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>Live, out of any pending build, and active in the hierarchy.</summary>
        internal bool CanReceiveMessages
        {
            get { return !_isAsset && !_deferred && !_destroyed && activeInHierarchy; }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf != value)
            {
                ChangeActivation(() => _activeSelf = value);
            }
        }

        /// <summary>Runs a change that may turn objects of this subtree on or off, then sends Awake/OnEnable or stops coroutines.</summary>
        internal void ChangeActivation(Action change)
        {
            List<GameObject> tree = new List<GameObject>();
            CollectTree(tree);
            bool[] before = new bool[tree.Count];
            for (int i = 0; i < tree.Count; i++)
            {
                before[i] = tree[i].activeInHierarchy;
            }
            change();
            for (int i = 0; i < tree.Count; i++)
            {
                GameObject go = tree[i];
                if (go._isAsset || go._deferred || go._destroyed)
                {
                    continue;
                }
                bool now = go.activeInHierarchy;
                if (now && !before[i])
                {
                    Engine.Activate(go);
                }
                else if (!now && before[i])
                {
                    Engine.Deactivate(go);
                }
            }
        }

        internal void CollectTree(List<GameObject> tree)
        {
            tree.Add(this);
            foreach (Transform child in _transform._children)
            {
                child._gameObject.CollectTree(tree);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent required in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type requiredType in new[] { required.m_Type0, required.m_Type1, required.m_Type2 })
                {
                    if (requiredType != null && GetComponent(requiredType) == null)
                    {
                        AddComponent(requiredType);
                    }
                }
            }
            Component component = (Component)Activator.CreateInstance(componentType, true);
            component._gameObject = this;
            _components.Add(component);
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null && CanReceiveMessages)
            {
                Engine.Activate(behaviour);
            }
            return component;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component component in _components)
            {
                if (type.IsInstanceOfType(component))
                {
                    return component;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in _components)
            {
                if (component is T)
                {
                    return (T)(object)component;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component component in _components)
            {
                if (component is T)
                {
                    found.Add((T)(object)component);
                }
            }
            return found.ToArray();
        }

        /// <summary>Depth-first over this object and its descendants that are active.</summary>
        public T GetComponentInChildren<T>()
        {
            List<GameObject> tree = new List<GameObject>();
            CollectTree(tree);
            foreach (GameObject go in tree)
            {
                if (go.activeInHierarchy)
                {
                    T found = go.GetComponent<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return default(T);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = _transform; t != null; t = t.parent)
            {
                if (t._gameObject.activeInHierarchy)
                {
                    T found = t._gameObject.GetComponent<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return default(T);
        }

        /// <summary>Calls the method on every MonoBehaviour of this object (private methods too).</summary>
        public void SendMessage(string methodName)
        {
            Engine.SendMessageToObject(this, methodName);
        }

        /// <summary>The first active live object with this name.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.LiveObjects())
            {
                // Only whole names are compared, so a name containing '/' is never treated as a
                // path; Unity's GameObject.Find reads '/' as a hierarchy path from parent to
                // child.
                if (!go._destroyed && go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        internal static GameObject Of(Object obj)
        {
            GameObject go = obj as GameObject;
            if ((object)go != null)
            {
                return go;
            }
            Component component = obj as Component;
            return (object)component != null ? component._gameObject : null;
        }
    }
}

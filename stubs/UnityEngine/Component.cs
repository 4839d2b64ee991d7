// Stand-in for Unity's UnityEngine.Component and Behaviour (the engine is not rebuilt).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject _gameObject;

        public GameObject gameObject
        {
            get { return _gameObject; }
        }

        public Transform transform
        {
            get { return _gameObject.transform; }
        }

        public override string name
        {
            get { return _gameObject.name; }
            set { _gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return _gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return _gameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return _gameObject.GetComponentInChildren<T>();
        }

        public T GetComponentInParent<T>()
        {
            return _gameObject.GetComponentInParent<T>();
        }

        public void SendMessage(string methodName)
        {
            _gameObject.SendMessage(methodName);
        }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        /// <summary>Turning a MonoBehaviour on sends OnEnable when its object is active.</summary>
        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                // Turning a behaviour off sends no OnDisable here, whereas Unity calls OnDisable
                // on a behaviour whose object is active.
                _enabled = value;
                MonoBehaviour behaviour = this as MonoBehaviour;
                if (value && behaviour != null && behaviour._awoken && !_destroyed && _gameObject.CanReceiveMessages)
                {
                    Engine.SendMessage(behaviour, "OnEnable");
                }
            }
        }
    }
}

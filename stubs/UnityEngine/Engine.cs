// Stand-in-only API of the engine stand-in: scenes, prefabs and the frame loop that Unity would run (the engine is not rebuilt).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        private sealed class SceneEntry
        {
            public string Name;
            public Action Build;
        }

        private sealed class PendingLoad
        {
            public int Index;
            public LoadSceneMode Mode;
            public AsyncOperation Operation;
        }

        private sealed class BuildContext
        {
            public bool Asset;
            public readonly List<GameObject> Created = new List<GameObject>();
        }

        private const BindingFlags DeclaredFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<Object> _destroyQueue = new List<Object>();
        private static readonly List<SceneEntry> _scenes = new List<SceneEntry>();
        private static readonly List<int> _loadedScenes = new List<int>();
        private static readonly List<PendingLoad> _pendingLoads = new List<PendingLoad>();
        private static readonly Dictionary<string, Action<GameObject>> _prefabBuilds = new Dictionary<string, Action<GameObject>>();
        private static readonly Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();
        private static readonly Stack<BuildContext> _contexts = new Stack<BuildContext>();
        private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> _messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        private static int _activeScene = -1;

        /// <summary>Folder of the PlayerPrefs file and of Application.persistentDataPath.</summary>
        public static string DataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "UserData");

        /// <summary>Set by Application.Quit; Run stops when it is true.</summary>
        public static bool QuitRequested { get; internal set; }

        internal static bool InEndOfFrame { get; private set; }

        /// <summary>Adds a scene with the next build index. The build makes its objects; Awake/OnEnable follow once it returns.</summary>
        public static void RegisterScene(string name, Action build)
        {
            _scenes.Add(new SceneEntry { Name = name, Build = build });
        }

        /// <summary>Resources.Load&lt;GameObject&gt;(path) returns the asset built by build (called once, with the empty root).</summary>
        public static void RegisterPrefab(string path, Action<GameObject> build)
        {
            _prefabBuilds[path] = build;
            _prefabs.Remove(path);
        }

        /// <summary>Runs one frame.</summary>
        public static void Tick(float deltaTime)
        {
            Time.Advance(deltaTime);
            ProcessSceneLoads();
            foreach (MonoBehaviour behaviour in LiveBehaviours())
            {
                if (!behaviour._started && behaviour._awoken && behaviour.enabled && !behaviour._destroyed && behaviour._gameObject.CanReceiveMessages)
                {
                    behaviour._started = true;
                    SendMessage(behaviour, "Start");
                }
            }
            SendToStarted("Update");
            // Physics steps here after Update, whereas Unity runs its fixed-step physics before
            // Update in each frame.
            Physics.Step();
            foreach (Coroutine coroutine in _coroutines.ToArray())
            {
                if (coroutine.ReadyInUpdate() && !coroutine._owner._destroyed && coroutine._owner._gameObject.activeInHierarchy)
                {
                    coroutine.Step();
                }
            }
            SendToStarted("LateUpdate");
            InEndOfFrame = true;
            foreach (Coroutine coroutine in _coroutines.ToArray())
            {
                if (coroutine.ReadyAtEndOfFrame() && !coroutine._owner._destroyed && coroutine._owner._gameObject.activeInHierarchy)
                {
                    coroutine.Step();
                }
            }
            InEndOfFrame = false;
            while (_destroyQueue.Count > 0)
            {
                Object[] queued = _destroyQueue.ToArray();
                _destroyQueue.Clear();
                foreach (Object obj in queued)
                {
                    DestroyNow(obj);
                }
            }
            _coroutines.RemoveAll(c => c._finished);
            Input.NextFrame();
        }

        /// <summary>Runs frames for this span of game time, stopping early once QuitRequested is set.</summary>
        public static void Run(float seconds, float deltaTime = 1f / 30f)
        {
            int frames = (int)Math.Ceiling(seconds / deltaTime - 0.0001f);
            for (int i = 0; i < frames && !QuitRequested; i++)
            {
                Tick(deltaTime);
            }
        }

        /// <summary>For tests: drops every object, scene and prefab, and resets Time, Input and the PlayerPrefs in memory.</summary>
        public static void Reset()
        {
            foreach (GameObject go in _objects)
            {
                MarkDestroyed(go);
            }
            foreach (GameObject prefab in _prefabs.Values)
            {
                List<GameObject> tree = new List<GameObject>();
                prefab.CollectTree(tree);
                tree.ForEach(MarkDestroyed);
            }
            _objects.Clear();
            _coroutines.Clear();
            _destroyQueue.Clear();
            _scenes.Clear();
            _loadedScenes.Clear();
            _pendingLoads.Clear();
            _prefabBuilds.Clear();
            _prefabs.Clear();
            _contexts.Clear();
            _activeScene = -1;
            InEndOfFrame = false;
            QuitRequested = false;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reload();
            Application.ClearLogHandlers();
        }

        internal static GameObject[] LiveObjects()
        {
            return _objects.ToArray();
        }

        internal static void OnCreated(GameObject go)
        {
            if (_contexts.Count > 0)
            {
                BuildContext context = _contexts.Peek();
                context.Created.Add(go);
                go._deferred = true;
                go._isAsset = context.Asset;
            }
            if (!go._isAsset)
            {
                _objects.Add(go);
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            _destroyQueue.Add(obj);
        }

        /// <summary>Sends OnDestroy (to awoken MonoBehaviours), then removes the object so it compares equal to null.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj._destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if ((object)go != null)
            {
                List<GameObject> tree = new List<GameObject>();
                go.CollectTree(tree);
                // Only OnDestroy is sent here; Unity first sends OnDisable to each enabled
                // behaviour of an active object it destroys.
                foreach (GameObject part in tree)
                {
                    foreach (Component component in part._components.ToArray())
                    {
                        MonoBehaviour behaviour = component as MonoBehaviour;
                        if ((object)behaviour != null && behaviour._awoken && !behaviour._destroyed)
                        {
                            SendMessage(behaviour, "OnDestroy");
                        }
                    }
                }
                go.transform.DetachFromParent();
                foreach (GameObject part in tree)
                {
                    MarkDestroyed(part);
                    _objects.Remove(part);
                }
                return;
            }
            Component destroyed = obj as Component;
            if ((object)destroyed == null)
            {
                obj._destroyed = true;
                return;
            }
            if (destroyed is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + destroyed.name + "'.");
                return;
            }
            MonoBehaviour destroyedBehaviour = destroyed as MonoBehaviour;
            // A destroyed component gets OnDestroy with no OnDisable before it here, unlike Unity,
            // which disables an enabled behaviour first.
            if ((object)destroyedBehaviour != null && destroyedBehaviour._awoken)
            {
                SendMessage(destroyedBehaviour, "OnDestroy");
            }
            destroyed._gameObject._components.Remove(destroyed);
            destroyed._destroyed = true;
            if ((object)destroyedBehaviour != null)
            {
                StopCoroutines(destroyedBehaviour);
            }
        }

        private static void MarkDestroyed(GameObject go)
        {
            foreach (Component component in go._components)
            {
                component._destroyed = true;
                MonoBehaviour behaviour = component as MonoBehaviour;
                if ((object)behaviour != null)
                {
                    StopCoroutines(behaviour);
                }
            }
            go._destroyed = true;
        }

        internal static void Activate(GameObject go)
        {
            foreach (Component component in go._components.ToArray())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if ((object)behaviour == null || behaviour._destroyed)
                {
                    continue;
                }
                if (!go.CanReceiveMessages)
                {
                    return;
                }
                Activate(behaviour);
            }
        }

        /// <summary>Awake the first time, then OnEnable when enabled.</summary>
        internal static void Activate(MonoBehaviour behaviour)
        {
            if (!behaviour._awoken)
            {
                behaviour._awoken = true;
                SendMessage(behaviour, "Awake");
            }
            if (behaviour.enabled && !behaviour._destroyed && behaviour._gameObject.CanReceiveMessages)
            {
                SendMessage(behaviour, "OnEnable");
            }
        }

        /// <summary>An object that turns inactive loses its running coroutines, as in Unity.</summary>
        internal static void Deactivate(GameObject go)
        {
            // Only coroutines stop here; Unity also sends OnDisable to the enabled behaviours of
            // an object that turns inactive.
            foreach (Component component in go._components)
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if ((object)behaviour != null)
                {
                    StopCoroutines(behaviour);
                }
            }
        }

        internal static void AddCoroutine(Coroutine coroutine)
        {
            _coroutines.Add(coroutine);
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine coroutine in _coroutines)
            {
                if (ReferenceEquals(coroutine._owner, owner))
                {
                    coroutine.Stop();
                }
            }
        }

        /// <summary>Calls the message method (private or inherited too) if the behaviour's class has one; false when it has none.</summary>
        internal static bool SendMessage(MonoBehaviour behaviour, string methodName, params object[] args)
        {
            MethodInfo method = FindMessage(behaviour.GetType(), methodName, args.Length);
            if (method == null)
            {
                return false;
            }
            object[] passed = method.GetParameters().Length == args.Length ? args : new object[0];
            try
            {
                method.Invoke(behaviour, passed);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        internal static void SendMessageToObject(GameObject go, string methodName)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            bool received = false;
            foreach (Component component in go._components.ToArray())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if ((object)behaviour != null && !behaviour._destroyed)
                {
                    received |= SendMessage(behaviour, methodName);
                }
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        private static MethodInfo FindMessage(Type type, string methodName, int argCount)
        {
            Dictionary<string, MethodInfo> methods;
            if (!_messages.TryGetValue(type, out methods))
            {
                methods = new Dictionary<string, MethodInfo>();
                _messages[type] = methods;
            }
            string key = methodName + "/" + argCount;
            MethodInfo found;
            if (methods.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(DeclaredFields))
                {
                    int count = method.GetParameters().Length;
                    if (method.Name == methodName && (count == argCount || count == 0) && !method.ContainsGenericParameters)
                    {
                        found = method;
                        if (count == argCount)
                        {
                            break;
                        }
                    }
                }
            }
            methods[key] = found;
            return found;
        }

        private static List<MonoBehaviour> LiveBehaviours()
        {
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject go in _objects.ToArray())
            {
                foreach (Component component in go._components)
                {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if ((object)behaviour != null)
                    {
                        behaviours.Add(behaviour);
                    }
                }
            }
            return behaviours;
        }

        private static void SendToStarted(string methodName)
        {
            foreach (MonoBehaviour behaviour in LiveBehaviours())
            {
                if (behaviour._started && behaviour.enabled && !behaviour._destroyed && behaviour._gameObject.CanReceiveMessages)
                {
                    SendMessage(behaviour, methodName);
                }
            }
        }

        internal static GameObject LoadPrefab(string path)
        {
            GameObject prefab;
            if (_prefabs.TryGetValue(path, out prefab))
            {
                return prefab;
            }
            Action<GameObject> build;
            if (!_prefabBuilds.TryGetValue(path, out build))
            {
                return null;
            }
            Build(true, () =>
            {
                prefab = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
                build(prefab);
            });
            _prefabs[path] = prefab;
            return prefab;
        }

        /// <summary>Runs a scene or prefab build: its objects get blank fields filled, then (when live) Awake/OnEnable.</summary>
        private static void Build(bool asset, Action build)
        {
            BuildContext context = new BuildContext { Asset = asset || (_contexts.Count > 0 && _contexts.Peek().Asset) };
            _contexts.Push(context);
            try
            {
                build();
                FillBlankFields(context.Created);
            }
            finally
            {
                _contexts.Pop();
            }
            Release(context);
        }

        private static void Release(BuildContext context)
        {
            if (_contexts.Count > 0)
            {
                _contexts.Peek().Created.AddRange(context.Created);
                return;
            }
            foreach (GameObject go in context.Created)
            {
                go._deferred = false;
            }
            foreach (GameObject go in context.Created)
            {
                if (!go._isAsset && !go._destroyed && go.activeInHierarchy)
                {
                    Activate(go);
                }
            }
        }

        private static void FillBlankFields(List<GameObject> built)
        {
            List<GameObject> level = new List<GameObject>(built);
            for (int depth = 0; depth < 4; depth++)
            {
                List<GameObject> made = new List<GameObject>();
                foreach (GameObject go in level)
                {
                    foreach (Component component in go._components.ToArray())
                    {
                        FillBlankFields(component, made);
                    }
                }
                level = made;
            }
        }

        /// <summary>
        /// Null serialized fields get what Unity's deserialisation gives: a blank child object for
        /// GameObject/Transform/Component fields, empty arrays and lists, "" for strings and a new
        /// instance of a [Serializable] class.
        /// </summary>
        private static void FillBlankFields(Component component, List<GameObject> made)
        {
            for (Type t = component.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(DeclaredFields))
                {
                    object current = field.GetValue(component);
                    if (!IsSerialized(field) || (current is Object ? (Object)current != null : current != null))
                    {
                        continue;
                    }
                    Type type = field.FieldType;
                    if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
                    {
                        // A null GameObject or component field gets a new child object here,
                        // whereas Unity's deserialisation leaves such a reference unassigned.
                        GameObject child = new GameObject(field.Name);
                        child.transform.SetParent(component.transform, false);
                        made.Add(child);
                        object value = type == typeof(GameObject) ? child : type == typeof(Transform) ? child.transform : (object)child.AddComponent(type);
                        field.SetValue(component, value);
                    }
                    else if (type.IsArray)
                    {
                        field.SetValue(component, Array.CreateInstance(type.GetElementType(), 0));
                    }
                    else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        field.SetValue(component, Activator.CreateInstance(type));
                    }
                    else if (type == typeof(string))
                    {
                        field.SetValue(component, "");
                    }
                    else if (type.IsClass && !type.IsAbstract && type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
                    {
                        field.SetValue(component, Activator.CreateInstance(type));
                    }
                }
            }
        }

        private static bool IsSerialized(FieldInfo field)
        {
            return !field.IsInitOnly && !field.IsLiteral
                && (field.IsPublic && !field.IsDefined(typeof(NonSerializedAttribute), false) || field.IsDefined(typeof(SerializeField), false));
        }

        /// <summary>
        /// Clones the hierarchy of original (a GameObject or a component of one) into the live world:
        /// serialized fields and plain values are copied, references into the hierarchy point at the
        /// clones, other state starts fresh as the constructor makes it. Then Awake/OnEnable.
        /// </summary>
        internal static T Clone<T>(T original, Transform parent, bool placed, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = GameObject.Of(original);
            if ((object)source == null || source._destroyed)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            BuildContext context = new BuildContext { Asset = _contexts.Count > 0 && _contexts.Peek().Asset };
            _contexts.Push(context);
            GameObject root;
            try
            {
                root = CloneTree(source, map);
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Key is Component && !(pair.Key is Transform))
                    {
                        CopyFields((Component)pair.Key, (Component)pair.Value, map);
                    }
                }
                root.name = source.name + "(Clone)";
                if (parent != null)
                {
                    root.transform.SetParent(parent, false);
                }
                if (placed)
                {
                    root.transform.position = position;
                    root.transform.rotation = rotation;
                }
            }
            finally
            {
                _contexts.Pop();
            }
            Release(context);
            return (T)map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject clone = new GameObject(source.name);
            clone._activeSelf = source._activeSelf;
            clone.layer = source.layer;
            map[source] = clone;
            map[source.transform] = clone.transform;
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.localRotation = source.transform.localRotation;
            clone.transform.localScale = source.transform.localScale;
            foreach (Component component in source._components)
            {
                if (component is Transform)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(component.GetType(), true);
                copy._gameObject = clone;
                clone._components.Add(copy);
                map[component] = copy;
            }
            foreach (Transform child in source.transform._children)
            {
                CloneTree(child.gameObject, map).transform.SetParent(clone.transform, false);
            }
            return clone;
        }

        private static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
        {
            Behaviour behaviour = source as Behaviour;
            if ((object)behaviour != null)
            {
                ((Behaviour)copy).enabled = behaviour.enabled;
            }
            for (Type t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(DeclaredFields))
                {
                    if (field.IsInitOnly || field.IsLiteral)
                    {
                        continue;
                    }
                    bool serialized = IsSerialized(field);
                    object value = field.GetValue(source);
                    // Any Object, string or value-type field is copied here, serialized or not;
                    // Unity's Instantiate copies only serialized fields and leaves the rest as the
                    // constructor sets them.
                    if (value is Object)
                    {
                        field.SetValue(copy, Remap(value, map));
                    }
                    else if (value is string || field.FieldType.IsValueType || value == null && serialized)
                    {
                        field.SetValue(copy, value);
                    }
                    else if (serialized && value is Array)
                    {
                        Array array = (Array)((Array)value).Clone();
                        for (int i = 0; i < array.Length; i++)
                        {
                            array.SetValue(Remap(array.GetValue(i), map), i);
                        }
                        field.SetValue(copy, array);
                    }
                    else if (serialized && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
                    {
                        IList list = (IList)Activator.CreateInstance(value.GetType());
                        foreach (object item in (IList)value)
                        {
                            list.Add(Remap(item, map));
                        }
                        field.SetValue(copy, list);
                    }
                    else if (serialized)
                    {
                        field.SetValue(copy, value);
                    }
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object original = value as Object;
            Object clone;
            if ((object)original != null && map.TryGetValue(original, out clone))
            {
                return clone;
            }
            return value;
        }

        internal static string SceneName(int index)
        {
            return index >= 0 && index < _scenes.Count ? _scenes[index].Name : null;
        }

        internal static int SceneIndex(string name)
        {
            return _scenes.FindIndex(s => s.Name == name);
        }

        internal static bool IsSceneLoaded(int index)
        {
            return index >= 0 && _loadedScenes.Contains(index);
        }

        internal static int LoadedSceneCount
        {
            get { return _loadedScenes.Count; }
        }

        internal static int LoadedSceneAt(int index)
        {
            return index >= 0 && index < _loadedScenes.Count ? _loadedScenes[index] : -1;
        }

        internal static int ActiveSceneIndex
        {
            get { return _activeScene; }
        }

        internal static bool SetActiveScene(int index)
        {
            if (!IsSceneLoaded(index))
            {
                return false;
            }
            _activeScene = index;
            return true;
        }

        /// <summary>Queues a load for the next frame; an async load takes a few frames more (see AsyncOperation).</summary>
        internal static AsyncOperation QueueSceneLoad(string sceneName, LoadSceneMode mode, bool async)
        {
            int index = SceneIndex(sceneName);
            if (index < 0)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            PendingLoad load = new PendingLoad { Index = index, Mode = mode, Operation = async ? new AsyncOperation() : null };
            _pendingLoads.Add(load);
            return load.Operation;
        }

        private static void ProcessSceneLoads()
        {
            foreach (PendingLoad load in _pendingLoads.ToArray())
            {
                AsyncOperation operation = load.Operation;
                if (operation != null && operation._steps < 3)
                {
                    operation._steps++;
                    operation.progress = Math.Min(0.9f, 0.3f * operation._steps);
                    continue;
                }
                _pendingLoads.Remove(load);
                LoadSceneNow(load.Index, load.Mode, operation);
            }
        }

        /// <summary>A single load first destroys every live object not kept by DontDestroyOnLoad.</summary>
        private static void LoadSceneNow(int index, LoadSceneMode mode, AsyncOperation operation)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in _objects.ToArray())
                {
                    if (!go._destroyed && go.transform.parent == null && !go._dontDestroyOnLoad)
                    {
                        DestroyNow(go);
                    }
                }
                _loadedScenes.Clear();
                _activeScene = index;
            }
            _loadedScenes.Add(index);
            if (_activeScene < 0)
            {
                _activeScene = index;
            }
            Build(false, _scenes[index].Build);
            if (operation != null)
            {
                operation.progress = 1f;
                operation.isDone = true;
            }
            foreach (MonoBehaviour behaviour in LiveBehaviours())
            {
                if (!behaviour._destroyed && behaviour._gameObject.CanReceiveMessages)
                {
                    SendMessage(behaviour, "OnLevelWasLoaded", index);
                }
            }
        }
    }
}

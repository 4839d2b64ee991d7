// Stand-in for Unity's UnityEngine.Input (the engine is not rebuilt).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Key states come from the driver through SetKey: a key held stays held; a press or release
    /// shows in GetKeyDown/GetKeyUp until the end of the frame.
    /// </summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _up = new HashSet<KeyCode>();

        /// <summary>Settable by the driver (the stand-in has no mouse).</summary>
        public static Vector3 mousePosition { get; set; }

        public static bool GetKey(KeyCode key)
        {
            return _held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return _down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return _up.Contains(key);
        }

        /// <summary>Stand-in only: presses (down = true) or releases a key.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down && _held.Add(key))
                _down.Add(key);
            if (!down && _held.Remove(key))
                _up.Add(key);
        }

        internal static void NextFrame()
        {
            _down.Clear();
            _up.Clear();
        }

        internal static void Reset()
        {
            _held.Clear();
            NextFrame();
            mousePosition = Vector3.zero;
        }
    }
}

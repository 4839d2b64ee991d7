using UnityEngine;

namespace Host
{
    /// <summary>
    /// The scenes in build order and the prefabs the game instantiates by name. A scene holds
    /// only the objects the code looks up in it.
    /// </summary>
    public static class Scenes
    {
        public static void Register()
        {
            Engine.RegisterScene("CoreScene", () => new GameObject("GameManager"));
        }
    }
}

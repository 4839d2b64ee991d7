using System;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.MainManagers;
using Assets.Scripts.UI.LoadingUi;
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
            Engine.RegisterScene("CoreScene", Core);
            Engine.RegisterScene(GameManager.MainMenuScene, Level());
            Engine.RegisterScene("GameIntroScene", Level());
            Engine.RegisterScene("MainIsland", Level("RespawnPosition", "LootRocketZone"));
            Engine.RegisterScene("OihBunkerScene", Level("RespawnPosition"));
            Engine.RegisterScene("MapScene", Level());
            Engine.RegisterScene("FarmIsland", Level("RespawnPosition"));
            Engine.RegisterScene("HarborIsland", Level("RespawnPosition"));
            Engine.RegisterScene("LootIsland", Level("RespawnPosition"));
            Prefabs.Register();
        }

        /// <summary>
        /// The GameManager object (with the RewardedVideoPlayer the ShopManager looks up) and the
        /// UI root with the loader, whose content holds the tip and the version label.
        /// </summary>
        private static void Core()
        {
            var manager = new GameObject("GameManager");
            manager.AddComponent<GameManager>();
            Add<RewardedVideoPlayer>(manager, "RewardedVideoPlayer");
            var loader = Add<LoaderScreen>(Add<UIRoot>(null, "UIRoot").gameObject, "LoaderScreen");
            loader.LoaderContent = Child(loader.gameObject, "LoaderContent");
            Add<TipTextController>(loader.LoaderContent, "Tip");
            Add<UiGameVersionLabel>(loader.LoaderContent, "Version");
        }

        /// <summary>
        /// A scene with its main camera and the named marker objects.
        /// </summary>
        private static Action Level(params string[] markers)
        {
            return () =>
            {
                Add<Camera>(null, "Main Camera");
                foreach (var marker in markers)
                {
                    new GameObject(marker);
                }
            };
        }

        public static GameObject Child(GameObject parent, string name)
        {
            var go = new GameObject(name);
            if (parent != null)
            {
                go.transform.SetParent(parent.transform, false);
            }
            return go;
        }

        public static T Add<T>(GameObject parent, string name) where T : Component
        {
            return Child(parent, name).AddComponent<T>();
        }
    }
}

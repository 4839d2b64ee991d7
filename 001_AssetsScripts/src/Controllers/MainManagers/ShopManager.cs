/*
 * Builds the shop services under this object. It reuses an OihInAppController already in the scene
 * or adds one to a new "ShopScripts" child object. It then initializes the rewarded video player
 * that is already in the scene.
 */
using Assets.Scripts.Controllers.MainManagers.InApps;
using UnityEngine;

namespace Assets.Scripts.Controllers.MainManagers
{
    public class ShopManager : MonoBehaviour
    {
        private GameManager _gameManager;
        public OihInAppController InAppController { get; private set; }
        public RewardedVideoPlayer AdPlayer { get; private set; }
        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
            // The child object is created even when an existing in-app controller is found and
            // reused.
            var gameObj = new GameObject("ShopScripts");
            gameObj.transform.parent = gameObject.transform;
            // An in-app controller already in the scene takes priority over creating a new one.
            InAppController = FindObjectOfType<OihInAppController>();
            if (InAppController == null)
                InAppController = gameObj.AddComponent<OihInAppController>();
            InAppController.Init(_gameManager);
            // No component is added here, so a RewardedVideoPlayer must already exist in the
            // scene.
            AdPlayer = FindObjectOfType<RewardedVideoPlayer>();
            AdPlayer.Initialize(_gameManager);
        }
    }
}

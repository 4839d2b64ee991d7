/*
 * Connects the player's head object to water and vehicle state. UnderWater and InWaterMode pass
 * flags to the player controllers, and Update shows the dummy head only while the player is not in
 * a car.
 */
using BeautifyEffect;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using UnityEngine;


namespace Assets.Scripts.Controllers.World
{
    public class PlayerHeadObject : MonoBehaviour
    {
        public PlayerViewController Player;

        public Beautify EnhanceImageEffect;

        public GameObject UnderWaterEffect;

        public GameObject DummyHeadObj;

        /// <summary>
        /// Underwater state is sent to both the movement and world-interaction controllers, while
        /// InWaterMode affects movement only.
        /// </summary>
        public void UnderWater(bool under)
        {
            UnderWaterEffect.SetActive(under);

            Player.PlayerMovementController.UnderWaterMode = under;
            Player.WorldInteractionController.SetUnderwaterMode(under);
        }

        public void InWaterMode(bool inWater)
        {
            Player.PlayerMovementController.InWaterMode = inWater;
        }

        void Update()
        {
            if (Player.WorldInteractionController.CarController != null)
            {
                // The activeSelf checks keep SetActive from being called again every frame when
                // the state has not changed.
                if (DummyHeadObj.activeSelf)
                {
                    DummyHeadObj.SetActive(false);
                } 
            }

            if (Player.WorldInteractionController.CarController == null)
            {
                if (!DummyHeadObj.activeSelf)
                {
                    DummyHeadObj.SetActive(true);
                }
            }
        }
    }
}

/*
 * Drives a street lamp, a movable hittable object, from the electric consumer component it
 * requires. When powered, the light object is shown and the lamp's second mesh material takes the
 * light's colour; otherwise the light is hidden and the material turns gray. Init runs the base
 * setup, caches the consumer and the material, subscribes and applies the current state once.
 * Using the lamp opens the consumer dialog.
 */
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Models.Interactive.Electricity.Base;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.UI.GameUi.Electricity;
using UnityEngine;
using Assets.Scripts.Controllers.World.Base;

namespace Assets.Scripts.Models.Interactive.Electricity
{
    [RequireComponent(typeof(ElectricConsumerComponent))]
    public class StreetLampInteractive : SimpleMoveableHitable,IInitializable, IBaseInteractive
    {
        public Light LightObject;
        private Material _lightMaterial;
        private ElectricConsumerComponent _electricConsumerComponent;

        public new void Init(Controllers.GameManager gameManager)
        {
            base.Init(gameManager);
            _gameManager = gameManager;
            _electricConsumerComponent = GetComponent<ElectricConsumerComponent>();

            // The material must be fetched before the state call below, because LightOn and
            // LightOff both write to it.
            _lightMaterial = GetComponentInChildren<MeshRenderer>().materials[1];

            if (LightObject.gameObject.activeSelf)
                LightObject.gameObject.SetActive(false);

            _electricConsumerComponent.OnStateChanged += OnStateChanged;
            OnStateChanged(_electricConsumerComponent.State);
        }

        private void OnStateChanged(bool state)
        {
            if (state)
                LightOn();
            else LightOff();
        }

        public void LightOn()
        {
            LightObject.gameObject.SetActive(true);
            // The material copies whatever colour is set on the Light component, so it matches the
            // light each time the lamp turns on.
            _lightMaterial.color = LightObject.color;
        }

        public void LightOff()
        {
            LightObject.gameObject.SetActive(false);
            _lightMaterial.color = Color.gray;
        }

        public bool Use(PlayerViewController pvc = null)
        {
            var consumerDialog = _gameManager.DisplayManager.ShowDialogView("ElectricConsumerDialogView") as ElectricConsumerDialogView;
            if (consumerDialog != null)
                consumerDialog.SetDataContext(_electricConsumerComponent);
            return true;
        }
    }
}

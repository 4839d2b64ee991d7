/*
 * Ties a lamp's light object to the on/off state of the electric consumer component required on
 * the same object. Init must run first: it fetches the consumer, hides the light, subscribes to
 * state changes and applies the current state once, after which each state event shows or hides
 * the light. Using the lamp opens the consumer dialog bound to that component.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Interactive.Electricity.Base;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.Models.SaveModels.NewSaveSystem;
using Assets.Scripts.UI.GameUi.Electricity;
using UnityEngine;

namespace Assets.Scripts.Models.Interactive.Electricity
{
	[RequireComponent(typeof(ElectricConsumerComponent))]
	public class ElectricHomeLampInteractive : BaseSceneObject, IInitializable, IBaseInteractive
	{
		public Light LightObject;
        protected GameManager GameManager;
        protected ElectricConsumerComponent ElectricConsumerComponent;

        protected bool Initialized;

        public GameObject MainGameObject { get; set; }

	    public int GlobalId { get; set; }

	    public void Init(GameManager gameManager)
	    {
	        GameManager = gameManager;
	        ElectricConsumerComponent = GetComponent<ElectricConsumerComponent>();

            if (LightObject.gameObject.activeSelf)
	            LightObject.gameObject.SetActive(false);

	        ElectricConsumerComponent.OnStateChanged += OnStateChanged;
            // Without this call the light would stay hidden, as set above, until the next state
            // event arrives, even if the consumer is already powered.
            OnStateChanged(ElectricConsumerComponent.State);
            Initialized = true;
	    }

	    /// <summary>
	    /// The RGB lamp overrides this so that it also recolours its material when power changes.
	    /// </summary>
	    protected virtual void OnStateChanged(bool state)
	    {
	        if (state)
	            LightOn();
	        else LightOff();
        }

		public void LightOn()
		{
			LightObject.gameObject.SetActive(true);
			
		}

		public void LightOff()
		{
			LightObject.gameObject.SetActive(false);
		    
        }

	    public bool Use(PlayerViewController pvc = null)
	    {
            // The "as" cast gives null if the shown view is of another type, and then no data is
            // bound; Use returns true either way.
            var consumerDialog = GameManager.DisplayManager.ShowDialogView("ElectricConsumerDialogView") as ElectricConsumerDialogView;
            if (consumerDialog != null)
                consumerDialog.SetDataContext(ElectricConsumerComponent);
            return true;
	    }
	}
}

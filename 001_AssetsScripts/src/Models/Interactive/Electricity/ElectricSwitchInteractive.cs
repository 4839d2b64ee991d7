/*
 * Makes a switch object interactive. A tap toggles the required switch component, a long tap opens
 * the switch dialog bound to it, and each switch state event recolours the renderer's material
 * green for on and red for off. Init must run before either interaction, because it stores the
 * game manager and component, subscribes to the event and paints the current state once.
 */
using Assets.Scripts.UI.GameUi.Electricity;
using UnityEngine;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Interactive.Electricity.Base;
using Assets.Scripts.Models.Interactive.Interfaces;

namespace Assets.Scripts.Models.Interactive.Electricity
{
    [RequireComponent(typeof(ElectricSwitchComponent))]
	public class ElectricSwitchInteractive : MonoBehaviour, IInitializable, IBaseInteractive, ILongTapInteractive
	{
		public MeshRenderer SwitchRenderer;
		private GameManager _gameManager;
	    private ElectricSwitchComponent _switchComponent;

        #region Initializing

        public GameObject MainGameObject { get; set; }

	    public int GlobalId { get; set; }

		public void Init(GameManager gameManager)
		{
			_gameManager = gameManager;
			MainGameObject = gameObject;
		    _switchComponent = GetComponent<ElectricSwitchComponent>();
            _switchComponent.OnSwitchStateChanged += OnSwitchStateChanged;
		    // Painting once here makes the colour match the component's state before any change
		    // event arrives.
		    OnSwitchStateChanged(_switchComponent);
		}

		#endregion
        #region Interaction

		public bool Use(PlayerViewController pvc = null)
		{
            // The renderer colour is not set here; only OnSwitchStateChanged updates it.
            _switchComponent.Switch();
            return true;
		}

        public void ByLongTapUse()
        {
            var switchDialog = _gameManager.DisplayManager.ShowDialogView("ElectricSwitchDialogView") as ElectricSwitchDialogView;
            if (switchDialog != null)
                switchDialog.SetDataContext(_switchComponent);
        }

		#endregion

        private void OnSwitchStateChanged(ElectricSwitchComponent electricSwitchComponent)
        {
            // The handler reads the stored component rather than its argument.
            SwitchRenderer.material.color = _switchComponent.State ? Color.green : Color.red;
        }
    }
}

/*
 * Weapon HUD. It initializes and enables its ammo widget and wires the reload button to the input
 * binder.
 */
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.HUD
{
    public class UiWeaponViewHud : UiBaseWidget
    {
        public UiAmmoWidget AmmoWidget;

        public GameObject ReloadButton;

        protected override void OnInitialize()
        {
            base.OnInitialize();

            AmmoWidget.Initialize(GameManager);
            AmmoWidget.Enable();

            UIEventListener.Get(ReloadButton).onClick += GameManager.LevelManager.Player.InputController.InputPlayerBinder.ReloadButtonClicked;
        }
    }
}

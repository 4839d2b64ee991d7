/*
 * Fishing indicator. It starts hidden, SetSpritePos slides and tints a marker along a bar, and
 * Update hides the widget once the player is under water.
 */
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.HUD
{
    public class UiFishingWidget : UiBaseWidget
    {
        public UILabel DescrLabel;
        public UISprite PosSprite;
        public Color AcceptColor;
        public Color WrongColor;

        private Transform _spriteTransform;
        private PlayerViewController _playerViewController;
 

        protected override void OnInitialize()
        {
            base.OnInitialize();

            _playerViewController = GameManager.LevelManager.Player;

            Disable();
            _spriteTransform = PosSprite.gameObject.transform;
        }

        /// <summary>
        /// pos is clamped to [-1, 1] and mapped to a local x of ±140. The colour lerps from
        /// AcceptColor at 0 to WrongColor at ±1. For example, -0.5 gives x = -70 and a colour
        /// halfway between the two.
        /// </summary>
        public void SetSpritePos(float pos)
        {
            if (pos < -1)
                pos = -1;
            if (pos > 1)
                pos = 1;
            _spriteTransform.localPosition = new Vector3(pos * 140.0f, 0, 0 );
            PosSprite.color = Color.Lerp(AcceptColor, WrongColor, Mathf.Abs(pos));
            
        }

        private void Update()
        {
           // The activeSelf check keeps Disable from running every frame once the widget is
           // already hidden.
           if (_playerViewController.PlayerStatsController.IsUnderWater && Root.activeSelf)
                Disable();
        }
    }
}

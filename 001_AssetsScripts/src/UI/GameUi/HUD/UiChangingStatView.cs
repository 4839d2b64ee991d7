/*
 * Shows one player stat. After Init, Update writes the stat's current value every frame. The
 * stat's state-change event switches between two styles: a normal white one, and a low one with a
 * red tint and an endless punch-scale tween on the icon.
 */
using Assets.Scripts.Models.PlayerStats;
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.HUD
{
    public class UiChangingStatView : MonoBehaviour
    {
        public UISprite Icon;
        public UILabel CurrentLevelLabel;

        public Color LowColor;
        public Vector3 PunchVector;

        private PlayerStatChanging _stat;
        private bool _initialized;

        public void Init(PlayerStatChanging changingStat)
        {
            _stat = changingStat;
            _stat.OnStateChange += OnStatStateChanged;
            _initialized = true;
            // These values replace whatever LowColor and PunchVector were set in the inspector.
            LowColor = new Color32(226, 50, 33, 255);
            PunchVector = new Vector3(1.1f, 1.2f);
        }

        private void Update()
        {
            // Update does nothing until Init has given it a stat.
            if (_initialized)
            {
                // The "0" format rounds to whole numbers, so 47.6 shows as "48".
                CurrentLevelLabel.text = _stat.CurrentValue.ToString("0");
            }

        }

        /// <summary>
        /// Writes the same text without the _initialized guard, so it needs Init to have run first.
        /// </summary>
        public void FullUpdate()
        {
            CurrentLevelLabel.text = _stat.CurrentValue.ToString("0");
        }

        private void OnStatStateChanged(PlayerStatState playerStatState)
        {
            // Low, Critical and Zero share one style.
            if (playerStatState == PlayerStatState.Low || playerStatState == PlayerStatState.Critical || playerStatState == PlayerStatState.Zero)
            {
                SetLowStyle();
            }
            else
            {
                SetNormalStyle();
            }
        }

        // switch hud style to normal
        private void SetNormalStyle()
        {
            Icon.color = Color.white;
            CurrentLevelLabel.color = Color.white;
            // Stops the looping punch that SetLowStyle started.
            Icon.transform.DOKill();
        }

        // switch hud style to low
        private void SetLowStyle()
        {
            Icon.color = LowColor;
            CurrentLevelLabel.color = LowColor;
            // SetLoops(-1) repeats the punch until SetNormalStyle kills it. A punch already running,
            // as when Low turns Critical, is killed first.
            Icon.transform.DOKill();
            // Each loop is a one-second punch with vibrato 7 and elasticity 0.
            Icon.transform.DOPunchScale(PunchVector, 1f, 7, 0f).SetLoops(-1);
        }
    }
}

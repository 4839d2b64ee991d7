/*
 * Runs a bunker button that, when pressed, plays a push-in-and-back tween and then turns itself
 * off. When the tween ends it also sets the player's spawn-rocket state, plays an alarm and starts
 * a random cooldown of whole hours. Its save model holds the press time and the cooldown. SetModel
 * uses them to decide whether a loaded button is enabled again, and recolours the chosen material
 * to match.
 */
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.Models.SaveModels.NewSaveSystem;
using Assets.Scripts.Models.SaveModels.NewSaveSystem.StaticEnviroment;
using Assets.Scripts.Utility;
using DG.Tweening;
using System;
using UnityEngine;

namespace Assets.Scripts.Controllers.World
{
    [RequireComponent(typeof(GlobalIDComponent))]
    public class BunkerButtonController : BaseSceneObject, IBaseInteractive, IInitializable
    {
        public Transform Button;
        public Renderer ButtonRenderer;
        public int MaterialIndex;
        public float ButtonShift = 0.2f;
        public Color EnabledButtonColor = Color.green;
        public Color DisabledButtonColor = Color.black;

        /// <summary>
        /// True means the button can be pressed and shows EnabledButtonColor.
        /// </summary>
        private bool _state = true;
        private bool _pressing;
        private DateTime _lastPressedTime;
        private int _hoursToReset;
        private GameManager _gameManager;

        public GameObject MainGameObject { get; set; }
        public int GlobalId { get; set; }
        public GlobalIDComponent GlobalIdComponent { get; private set; }

        /// <summary>
        /// Init must run before GetModel, which reads WorldId from the GlobalIDComponent fetched
        /// here.
        /// </summary>
        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            GlobalIdComponent = GetComponent<GlobalIDComponent>();
        }

        /// <summary>
        /// A press while the button is disabled or still moving does nothing but still reports
        /// success. The tween pushes the button along its forward axis and back, 0.25 s each way.
        /// State, timer and alarm change only when the whole sequence completes.
        /// </summary>
        public bool Use(PlayerViewController pvc = null)
        {
            if (!_state || _pressing)
            {
                return true;
            }
            _pressing = true;
            var startPosition = Button.position;
            Sequence buttonPressing = TweenManager.Sequence();
            TweenManager.Add(buttonPressing, TweenManager.DoMove(Button, startPosition - Button.forward * ButtonShift, 0.25f, null, 0, Ease.InOutQuad));
            TweenManager.Add(buttonPressing, TweenManager.DoMove(Button, startPosition, 0.25f, null, 0, Ease.InOutQuad));
            buttonPressing.OnComplete(() =>
            {
                _pressing = false;
                // A press can only start while _state is true, so this toggle always leaves the
                // button disabled.
                _state = !_state;
                UpdateMaterialColor();
                // The integer overload excludes its upper bound, so the cooldown is 4 to 23 hours.
                _hoursToReset = UnityEngine.Random.Range(4, 24);
                _lastPressedTime = DateTime.Now;
                _gameManager.LevelManager.Player.PlayerStatsController.SetSpawnRocketState(true);
                _gameManager.SoundManager.PlayGameFxForced("alarm_sound");
            });
            return true;
        }

        public bool IsUsing()
        {
            // The button always reports itself as in use.
            return true;
        }

        /// <summary>
        /// Only the material at MaterialIndex is recoloured. If no renderer is assigned, nothing
        /// happens.
        /// </summary>
        private void UpdateMaterialColor()
        {
            if(ButtonRenderer != null)
            {
                ButtonRenderer.materials[MaterialIndex].color = !_state ? DisabledButtonColor : EnabledButtonColor;
            }
        }

        /// <summary>
        /// Only the world id, press time and cooldown are saved. The enabled state is worked out
        /// again on load.
        /// </summary>
        public override BaseSceneSaveModel GetModel()
        {
            BunkerLootButtonSaveModel model = new BunkerLootButtonSaveModel();
            model.WorldId = GlobalIdComponent.WorldId;
            model.LastPressedTime = _lastPressedTime;
            model.HoursToReset = _hoursToReset;
            return model;
        }

        public override void SetModel(BaseSceneSaveModel saveModel)
        {
            // A save model of any other type makes this null, and reading from it then throws.
            BunkerLootButtonSaveModel model = saveModel as BunkerLootButtonSaveModel;
            _lastPressedTime = model.LastPressedTime;
            TimeSpan dif = DateTime.Now - _lastPressedTime;
            _hoursToReset = model.HoursToReset;
            // The button is enabled again once more hours have passed than the cooldown. With a
            // cooldown of 5, a press 6 hours ago gives enabled and a press 3 hours ago gives
            // disabled. A default press time also counts as long ago.
            _state = dif.TotalHours > _hoursToReset;
            UpdateMaterialColor();
        }
    }
}

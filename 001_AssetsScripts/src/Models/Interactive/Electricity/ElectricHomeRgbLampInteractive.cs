/*
 * Extends the home lamp with a colour that is saved and fades when it changes. The colour lives in
 * _lastColor: GetModel writes it to an RGB save model, SetModel feeds it back through SetColor,
 * and the overridden state handler paints the light and the lamp's second mesh material with it
 * when powered, and gray when not. Init and Use hide the base versions. Since the class lists the
 * interfaces again, interface calls reach these versions, while calls through an
 * ElectricHomeLampInteractive reference run the base ones.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Interactive.Electricity.Base;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.Models.SaveModels.NewSaveSystem;
using Assets.Scripts.Models.SaveModels.NewSaveSystem.Electricity;
using Assets.Scripts.UI.GameUi.Electricity;
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.Models.Interactive.Electricity
{
    [RequireComponent(typeof(ElectricConsumerComponent))]
    public class ElectricHomeRgbLampInteractive : ElectricHomeLampInteractive, IInitializable, IBaseInteractive
    {
        public List<Color> Colors;

        private Material _lampMaterial;
        private Color _lastColor;

        public override BaseSceneSaveModel GetModel()
        {
            var result = new RgbLampSaveModel();
            result.LampColor = _lastColor;
            return result;
        }

        public override void SetModel(BaseSceneSaveModel saveModel)
        {
            var model = saveModel as RgbLampSaveModel;
            // Before Init the consumer is null, so SetColor only stores the colour and Init
            // applies it later.
            SetColor(model.LampColor);
        }

        public new void Init(GameManager gameManager)
        {
            GameManager = gameManager;
            ElectricConsumerComponent = GetComponent<ElectricConsumerComponent>();

            if (LightObject.gameObject.activeSelf)
                LightObject.gameObject.SetActive(false);

            ElectricConsumerComponent.OnStateChanged += OnStateChanged;
            OnStateChanged(ElectricConsumerComponent.State);
            // An unset field is Color.clear, so a fresh lamp takes the palette branch; a saved
            // colour other than gray or clear goes through SetColor.
            if (_lastColor != Color.gray && _lastColor != Color.clear)
            {
                SetColor(_lastColor);
            }
            else if (Colors != null && Colors.Count > 0)
            {
                // Both start gray unless already powered, and _lastColor then becomes Colors[0], so
                // the lamp shows the first palette colour when lit.
                _lampMaterial.color = LightObject.color = _lastColor = ElectricConsumerComponent.State ? Colors[0] : Color.gray;
                _lastColor = Colors[0];
            }
            Initialized = true;
        }

        public new bool Use(PlayerViewController pvc = null)
        {
            var rgbDialog = GameManager.DisplayManager.ShowDialogView("RgbLampConsumerDialogView") as RgbLampDialogView;
            if (rgbDialog != null)
                rgbDialog.SetDataContext(ElectricConsumerComponent, this);
            return true;
        }

        public void SetColor(Color newColor)
        {
            if (ElectricConsumerComponent != null && ElectricConsumerComponent.State)
            {
                // Both fades take 4 seconds and run only while powered; otherwise the colour waits
                // for OnStateChanged.
                LightObject.DOColor(newColor, 4);
                _lampMaterial.DOColor(newColor, 4);
            }
            _lastColor = newColor;
        }

	    protected override void OnStateChanged(bool state)
	    {
            if (_lampMaterial == null)
            {
                // Takes the second material of the first child MeshRenderer. It is fetched here,
                // on first use, because Init calls this handler before the material is touched
                // anywhere else. Unity's materials property returns per-renderer instances.
                _lampMaterial = GetComponentInChildren<MeshRenderer>().materials[1];
            }
            if (state)
            {
                LightOn();
                _lampMaterial.color = LightObject.color = _lastColor;
            }
            else
            {
                LightOff();
                _lampMaterial.color = LightObject.color = Color.gray;
            }
        }
    }
}

using Assets.Scripts.Models.Interactive.Electricity;
using Assets.Scripts.Models.Interactive.Electricity.Base;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.Electricity
{
    /// <summary>
    /// The consumer dialog of an RGB lamp, with a button that moves the lamp to its next colour.
    /// </summary>
    public class RgbLampDialogView : ElectricConsumerDialogView
    {
        public GameObject NextColorButton;

        private ElectricHomeRgbLampInteractive _lamp;
        private int _colorIndex;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(NextColorButton).onClick += OnNextColorClicked;
        }

        public void SetDataContext(ElectricConsumerComponent consumer, ElectricHomeRgbLampInteractive lamp)
        {
            _lamp = lamp;
            SetDataContext(consumer);
        }

        private void OnNextColorClicked(GameObject go)
        {
            _colorIndex = (_colorIndex + 1) % _lamp.Colors.Count;
            _lamp.SetColor(_lamp.Colors[_colorIndex]);
        }
    }
}

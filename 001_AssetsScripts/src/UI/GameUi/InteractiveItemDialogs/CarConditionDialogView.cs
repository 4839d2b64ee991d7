/*
 * Dialog showing the condition of a car's parts. Refresh stores the car and pushes it, together
 * with a part type, into each of nine widgets: five parts and four wheels. Values are read only
 * when Refresh is called, so the dialog shows a snapshot. The close button plays the animated
 * close.
 */
using Assets.Scripts.Controllers.World.Technics;
using Assets.Scripts.UI.GameUi.GameWidgets;
using Assets.Scripts.UI.UiBaseControllers;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.InteractiveItemDialogs
{
    public class CarConditionDialogView : UiBaseDialogView
    {
        public GameObject CloseWindowButton;

        public UiCarPartWidget OilWidget;
        public UiCarPartWidget BeltsWidget;
        public UiCarPartWidget SparkPlugsWidget;
        public UiCarPartWidget GasolineWidget;
        public UiCarPartWidget BodyWidget;

        public UiCarPartWidget LeftFrontWheelWidget;
        public UiCarPartWidget RightFrontWheelWidget;
        public UiCarPartWidget LeftRearWheelWidget;
        public UiCarPartWidget RightRearWheelWidget;
        
        private OihCarController _carController;


        protected override void OnInitialize()
        {
            UIEventListener.Get(CloseWindowButton).onClick += OnCloseClicked;
        }

        /// <summary>
        /// Callers pass the car each time, and the stored reference is then used for every widget.
        /// </summary>
        public void Refresh(OihCarController carController)
        {
            _carController = carController;
            RefreshWidgets();
        }

        private void RefreshWidgets()
        {
            // Each widget is told which part it shows, so the same widget type serves every row.
            OilWidget.RefreshCarData(_carController, CarPartType.Oil);
            BeltsWidget.RefreshCarData(_carController, CarPartType.Belts);
            SparkPlugsWidget.RefreshCarData(_carController, CarPartType.SparkPlugs);
            GasolineWidget.RefreshCarData(_carController, CarPartType.Gasoline);
            BodyWidget.RefreshCarData(_carController, CarPartType.Body);

            LeftFrontWheelWidget.RefreshCarData(_carController, CarPartType.FrontLeftWheel);
            RightFrontWheelWidget.RefreshCarData(_carController, CarPartType.FrontRightWheel);
            LeftRearWheelWidget.RefreshCarData(_carController, CarPartType.RearLeftWheel);
            RightRearWheelWidget.RefreshCarData(_carController, CarPartType.RearRightWheel);
        }

        private void OnCloseClicked(GameObject go)
        {
            AnimatedClose();
        }
    }
}

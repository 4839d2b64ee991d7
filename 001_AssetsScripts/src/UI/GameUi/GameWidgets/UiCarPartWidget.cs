using Assets.Scripts.Controllers.World.Technics;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.GameWidgets
{
    /// <summary>
    /// One part of a car in the condition dialog: its name and, for the fuel, the gas level.
    /// </summary>
    public class UiCarPartWidget : MonoBehaviour
    {
        public UILabel NameLabel;
        public UILabel ConditionLabel;
        public UISprite ConditionSprite;

        public void RefreshCarData(OihCarController carController, CarPartType partType)
        {
            NameLabel.text = Localization.Get("ui-car_part_" + partType);
            if (partType == CarPartType.Gasoline)
            {
                ConditionLabel.text = carController.GasLevel.ToString("F0") + "/" + carController.MaxGasLevel.ToString("F0");
                ConditionSprite.fillAmount = carController.GasLevel / carController.MaxGasLevel;
            }
        }
    }
}

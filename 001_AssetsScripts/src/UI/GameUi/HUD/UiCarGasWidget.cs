/*
 * Shows a car's gas as "current/max" text and as a fill fraction. The caller pushes a car
 * controller into Refresh each frame.
 */
using Assets.Scripts.Controllers.World.Technics;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.HUD
{
    public class UiCarGasWidget : UiBaseWidget
    {
        public UILabel GasAmountLabel;
        public UISprite IconSprite;
        public UISprite FilledSprite;

        public void Refresh(OihCarController carController)
        {
            // Gas of 30 with max 60 shows "30/60" and a fill of 0.5. At zero or below, the label
            // shows 0 and the fill is empty.
            if (carController.GasLevel > 0)
            {
                GasAmountLabel.text = carController.GasLevel.ToString("F0") + "/" + carController.MaxGasLevel.ToString("F0");
                FilledSprite.fillAmount = carController.GasLevel/carController.MaxGasLevel;
            }
            else
            {
                GasAmountLabel.text = 0 + "/" + carController.MaxGasLevel.ToString();
                FilledSprite.fillAmount = 0;
            }
        }
    }
}

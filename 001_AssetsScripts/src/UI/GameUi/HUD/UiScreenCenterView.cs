/*
 * Holds references to the info log, crosshair and central label, with no behaviour of its own.
 */
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.HUD
{
    public class UiScreenCenterView : UiBaseWidget
    {
        public InfoLogTextController InfoLog;
        public UISprite Crosshair; 
        public UILabel CentralInfoLabel;
    }
}

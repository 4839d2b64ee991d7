/*
 * Craft HUD. On init it hands the game manager to its progress widget without enabling it, and
 * hides the workbench marker.
 */
using Assets.Scripts.UI.GameUi.Craft;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.HUD
{
    public class UiCraftViewHud : UiBaseWidget
    {
        public GameObject WorkbenchMarker;
        public CraftProgressWidget CraftProgressWidget;

        protected override void OnInitialize()
        {
            CraftProgressWidget.Initialize(GameManager);
            WorkbenchMarker.SetActive(false);
        }
    }
}

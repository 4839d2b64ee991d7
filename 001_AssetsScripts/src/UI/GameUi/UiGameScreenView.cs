/*
 * Sets up the in-game HUD once, then switches which widgets show according to the screen mode.
 * OnInitialize initializes every widget, builds the table of modes, prepares the player, craft and
 * map panels hidden, and finally enters "HUD_Simple". SetScreenMode enables the mode widgets
 * listed for the new mode and disables the rest.
 */
using System.Collections.Generic;
using Assets.Scripts.UI.GameUi.HUD;
using Assets.Scripts.UI.UiBaseControllers;

namespace Assets.Scripts.UI.GameUi
{
    /// <summary>
    /// The in-game screen. Its screen mode picks the HUD widgets that show: "HUD_Simple",
    /// "HUD_Weapon", "HUD_Groundplaced" and "HUD_Car" show their sets; "HUD_Sleep", "HUD_Map" and
    /// "HUD_Empty" show none, and "HUD_Death" also opens the death dialog. The options button opens
    /// the pause menu.
    /// </summary>
    public class UiGameScreenView : UiBaseScreenView
    {
        public const string DeadDialog = "DeadDialogView";
        public const string OptionsDialog = "IngameOptionsView";

        public UiPlayerPanelView PlayerPanel;
        public CraftPanel CraftPanel;
        public UiMapViewPanel MapPanel;
        public UiQuickSlotsPanel QuickSlotsPanel;
        public UiModeButtonsView ModeButtons;
        public UiPlayerLifeStatsView LifeStats;
        public UiScreenCenterView ScreenCenter;
        public UiGameTimeWidget GameTime;
        public UiMoneyAmountHudView MoneyAmount;
        public UiWeaponViewHud WeaponHud;
        public UiCraftViewHud CraftHud;
        public UiConstructionButtonsView ConstructionButtons;
        public UiCarControlWidget CarControl;
        public UiFishingWidget FishingWidget;
        public UiResourceIncomeWidget ResourceIncome;
        public UiScreenEffectsController ScreenEffects;
        public UiJoystickController Joystick;
        public UnityEngine.GameObject OptionsButton;

        /// <summary>
        /// The widgets that SetScreenMode turns on and off. The craft HUD, fishing widget, resource
        /// income widget and joystick are not in it and keep their own state.
        /// </summary>
        private UiBaseWidget[] _modeWidgets;
        private Dictionary<string, UiBaseWidget[]> _screenModes;

        protected override void OnInitialize()
        {
            _modeWidgets = new UiBaseWidget[] { QuickSlotsPanel, ModeButtons, LifeStats, ScreenCenter, GameTime, MoneyAmount, WeaponHud, ConstructionButtons, CarControl };
            foreach (UiBaseWidget widget in _modeWidgets)
            {
                widget.Initialize(GameManager);
            }
            CraftHud.Initialize(GameManager);
            FishingWidget.Initialize(GameManager);
            ResourceIncome.Initialize(GameManager);
            // Starts disabled, and no screen mode turns it on.
            ResourceIncome.Disable();
            Joystick.Init(GameManager);
            UIEventListener.Get(OptionsButton).onClick += go => GameManager.DisplayManager.ShowDialogView(OptionsDialog);

            _screenModes = new Dictionary<string, UiBaseWidget[]>
            {
                { "HUD_Simple", new UiBaseWidget[] { QuickSlotsPanel, ModeButtons, LifeStats, ScreenCenter, GameTime, MoneyAmount } },
                { "HUD_Weapon", new UiBaseWidget[] { QuickSlotsPanel, ModeButtons, LifeStats, ScreenCenter, GameTime, MoneyAmount, WeaponHud } },
                { "HUD_Groundplaced", new UiBaseWidget[] { QuickSlotsPanel, ModeButtons, LifeStats, ScreenCenter, GameTime, MoneyAmount, ConstructionButtons } },
                { "HUD_Car", new UiBaseWidget[] { LifeStats, ScreenCenter, GameTime, CarControl } }
            };

            // Each panel is initialized without a model, hidden, and added to OpenedPanelViews.
            foreach (UiBasePanelView panel in new UiBasePanelView[] { PlayerPanel, CraftPanel, MapPanel })
            {
                panel.Init(GameManager, null);
                panel.Hide();
                OpenedPanelViews.Add(panel);
            }
            // Must come last, after _screenModes exists and every widget is initialized.
            SetScreenMode("HUD_Simple");
        }

        public override void SetScreenMode(string screenModeName)
        {
            // The old mode is recorded before the new name is stored, even when the two are the
            // same.
            PreviousScreenMode = ScreenMode;
            ScreenMode = screenModeName;
            UiBaseWidget[] shown;
            // A name missing from the table leaves shown null, so every mode widget is disabled.
            // "HUD_Car", for example, disables the quick slots, mode buttons, money, weapon and
            // construction widgets.
            _screenModes.TryGetValue(screenModeName, out shown);
            foreach (UiBaseWidget widget in _modeWidgets)
            {
                // Membership is checked by reference within the mode's array.
                if (shown != null && System.Array.IndexOf(shown, widget) >= 0)
                {
                    widget.Enable();
                }
                else
                {
                    widget.Disable();
                }
            }
            if (screenModeName == "HUD_Death")
            {
                GameManager.DisplayManager.ShowDialogView(DeadDialog, null);
            }
        }

        public override void SetScreenModeIfItsNotEqualsCurrent(string screenModeName)
        {
            // Skips the call for the current mode, which would otherwise record it as its own
            // previous mode and open the death dialog again.
            if (ScreenMode != screenModeName)
            {
                SetScreenMode(screenModeName);
            }
        }
    }
}

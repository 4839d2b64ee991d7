/*
 * Screen base that tracks opened dialog and panel views and forwards each frame's update to them
 * after its own. Screen modes are string hooks that subclasses override; the base methods do
 * nothing.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Scripts.UI.UiBaseControllers
{
    public class UiBaseScreenView : UiBaseViewHideable
    {
        public string ScreenMode { get; protected set; }
        public string PreviousScreenMode { get; protected set; }
        public bool LockMovement { get; protected set; }

        public GameObject PanelsRoot;
        public GameObject DialogsRoot;

        public List<UiBaseView> OpenedDialogViews = new List<UiBaseView>();
        public List<UiBasePanelView> OpenedPanelViews = new List<UiBasePanelView>();
        
        public virtual void SetScreenMode(string screenModeName)
        {
        }

        public virtual void SetScreenModeIfItsNotEqualsCurrent(string screenModeName)
        {
        }

        public void SwitchToPreviousScreenMode()
        {
            // PreviousScreenMode can be set only by subclasses; if none sets it, null is passed
            // on.
            SetScreenMode(PreviousScreenMode);
        }

        public override void OnUpdate(float deltaTime)
        {
            // The screen's own update runs first.
            base.OnUpdate(deltaTime);

            foreach (UiBaseView dialog in OpenedDialogViews)
            {
                dialog.OnUpdate(deltaTime);
            }

            foreach (UiBasePanelView panel in OpenedPanelViews)
            {
                // Dialogs are always updated, but panels only while IsShowing.
                if (panel.IsShowing)
                {
                    panel.OnUpdate(deltaTime);
                }
                
            }
        }
    }
}

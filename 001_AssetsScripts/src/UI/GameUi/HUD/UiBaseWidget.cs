/*
 * Base for the HUD widgets below. Initialize stores the GameManager and then runs the OnInitialize
 * hook, and Enable and Disable toggle Root before running their own hooks. Subclasses work by
 * overriding these hooks, so GameManager stays null until Initialize has run.
 */
using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.HUD
{
    // base widget class
    public class UiBaseWidget : MonoBehaviour
    {
        public GameObject Root;

        protected GameManager GameManager;


        // initialize widget with game manager ref
        public void Initialize(GameManager gameManager)
        {
            GameManager = gameManager;
            OnInitialize();
        }

        protected virtual void OnInitialize()
        {
        }

        public void Enable()
        {
            Root.SetActive(true);
            OnWidgetEnable();
        }

        protected virtual void OnWidgetEnable()
        {
        }

        public void Disable()
        {
            Root.SetActive(false);
            OnWidgetDisable();
        }

        protected virtual void OnWidgetDisable()
        {
        }

        /// <summary>
        /// Reads only Root's own active flag, so this stays true while a parent of Root is
        /// inactive.
        /// </summary>
        public bool IsEnabled()
        {
            return Root.activeSelf;
        }

        private void Update() // not disabling because could be using by other objects
        {
            OnUpdate(Time.deltaTime);
        }

        protected virtual void OnUpdate(float timeDelta)
        {
        }
    }
}

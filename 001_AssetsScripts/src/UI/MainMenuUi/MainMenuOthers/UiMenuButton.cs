/*
 * Holds editor-assigned references to a menu button's root, background, icon and label.
 */
using UnityEngine;

namespace Assets.Scripts.UI.MainMenuUi.MainMenuOthers
{
    public class UiMenuButton : MonoBehaviour
    {
        public GameObject Root;
        public UISprite Background;
        public UISprite Icon;
        public UILabel Label;
    }
}

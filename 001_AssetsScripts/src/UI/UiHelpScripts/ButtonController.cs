using UnityEngine;

namespace Assets.Scripts.UI.UiHelpScripts
{
    /// <summary>
    /// Holds the parts of a button and the message it stands for; it has no behaviour.
    /// </summary>
    public class ButtonController : MonoBehaviour
    {
        public UISprite BackgroundSprite;
        public UISprite IconSprite;
        public UILabel Label;
        public string ButtonMessage;
    }
}

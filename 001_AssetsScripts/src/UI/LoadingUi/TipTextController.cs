/*
 * Shows a random loading tip each time the object is enabled, picking a localization key from
 * tip_text_0 to tip_text_10.
 */
using UnityEngine;

namespace Assets.Scripts.UI.LoadingUi
{
    public class TipTextController : MonoBehaviour
    {
        public UILabel TipText;
        const int TipsCount = 11;

        void OnEnable()
        {
            TipText.text = Localization.Get("tip_text_" + Random.Range(0, TipsCount));
        }
    }
}

using UnityEngine;

namespace Assets.Scripts.UI.UiHelpScripts
{
    /// <summary>
    /// A fill bar with a caption; shown by setting its fill, hidden by Disable.
    /// </summary>
    public class UiProgressBarController : MonoBehaviour
    {
        public GameObject Root;
        public UISprite FillSprite;
        public UILabel ProgressLabel;

        /// <summary>
        /// The caption shows the fill in whole percent.
        /// </summary>
        public void SetFillAmount(float fillAmount)
        {
            SetFillAmount(fillAmount, Mathf.RoundToInt(fillAmount * 100f) + "%");
        }

        public void SetFillAmount(float fillAmount, string textToShow)
        {
            Root.SetActive(true);
            FillSprite.fillAmount = fillAmount;
            ProgressLabel.text = textToShow;
        }

        public void Disable()
        {
            Root.SetActive(false);
        }
    }
}

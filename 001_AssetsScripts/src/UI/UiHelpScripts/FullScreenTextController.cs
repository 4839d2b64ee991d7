/*
 * Puts text on TextLabel, fades it from alpha 0 to 1 over fadeIn seconds, holds it for duration
 * seconds, then fades it back to 0 over fadeOut, all built on one sequence from TweenManager.
 */
using Assets.Scripts.Utility;
using UnityEngine;

namespace Assets.Scripts.UI.UiHelpScripts
{
    /// <summary>
    /// A full-screen caption that fades in, stays and fades out.
    /// </summary>
    public class FullScreenTextController : MonoBehaviour
    {
        public UILabel TextLabel;

        public void ShowText(string text, float fadeIn, float duration, float fadeOut)
        {
            TextLabel.text = text;
            TextLabel.alpha = 0f;
            var seq = TweenManager.Sequence();
            TweenManager.Add(seq, TweenManager.To(() => TextLabel.alpha, x => TextLabel.alpha = x, 1f, fadeIn));
            seq.AppendInterval(duration);
            TweenManager.Add(seq, TweenManager.To(() => TextLabel.alpha, x => TextLabel.alpha = x, 0f, fadeOut));
        }
    }
}

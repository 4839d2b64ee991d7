/*
 * Shows one message at a time and clears it ShowTime seconds after the latest ShowText call.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.HUD
{
    /// <summary>
    /// Shows a message line that clears itself after ShowTime seconds.
    /// </summary>
    public class InfoLogTextController : MonoBehaviour
    {
        public UILabel LogLabel;
        public float ShowTime = 3f;

        private Coroutine _clearCoroutine;

        public void ShowText(string text)
        {
            // Stopping the pending clear lets a newer message stay its full time: with ShowTime 3,
            // a text at 0 s followed by another at 2 s clears at 5 s, not 3 s.
            if (_clearCoroutine != null)
            {
                StopCoroutine(_clearCoroutine);
            }
            LogLabel.text = text;
            _clearCoroutine = StartCoroutine(ClearAfterDelay());
        }

        private IEnumerator ClearAfterDelay()
        {
            yield return new WaitForSeconds(ShowTime);
            LogLabel.text = string.Empty;
            // Dropping the handle keeps the next ShowText from stopping a coroutine that has
            // already finished.
            _clearCoroutine = null;
        }
    }
}

/*
 * Damage flash. The widget fades in to MAX_ALPHA over about 0.25 s, holds, then fades out over
 * about 1 s.
 */
using System.Collections;
using UnityEngine;


namespace Assets.Scripts.UI.GameUi.HUD
{
    public class UiScreenEffectsController : MonoBehaviour
    {
        public UIWidget WidgetToFade;
        public float WidgetShowTime;

        private const float MAX_ALPHA = 0.5f;
        private bool _canInterrupt = true;

        // show fading effect of hard hit
        public void ShowDamageEffect()
        {
            // Hits that arrive during the fade-in are ignored. After that, a new hit restarts the
            // whole effect.
            if (_canInterrupt)
            {
                StopAllCoroutines();
                StartCoroutine(ShowEffectCoroutine());
            }
        }

        private IEnumerator ShowEffectCoroutine()
        {
            _canInterrupt = false;

            WidgetToFade.alpha = 1;
            var fadeTime = 0f;

            // increasing alpha
            while (fadeTime < 0.25f)
            {
                fadeTime += Time.deltaTime;
                // fadeTime * 4 * 0.5 reaches 0.5 at 0.25 s.
                WidgetToFade.alpha = fadeTime*4*MAX_ALPHA;
                yield return new WaitForEndOfFrame();
            }

            _canInterrupt = true;

            // The fade-in and fade-out are not counted in this hold. A WidgetShowTime of 2 gives a
            // 1.5 s hold.
            yield return new WaitForSeconds(WidgetShowTime-0.5f);

            fadeTime = 1f;

            // decreasing alpha
            while (fadeTime > 0)
            {
                fadeTime -= Time.deltaTime;
                // Alpha drops from 0.5 to 0 over about one second.
                WidgetToFade.alpha = fadeTime * MAX_ALPHA;
                yield return new WaitForEndOfFrame();
            }

            WidgetToFade.alpha = 0;
        }
    }
}

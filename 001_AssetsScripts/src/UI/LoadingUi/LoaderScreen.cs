/*
 * Full-screen loading overlay. Show makes the background, image, input-blocking collider and
 * content visible. While an AsyncOperation passed through SetLoadLevelAsyncOperation is running,
 * Update copies its progress to the bar. After a scene load, OnLevelWasLoaded hides the content
 * and fades the background out. IsEnabled stays true from Show until the fade finishes, and
 * _fadeCoroutine tracks a running fade so Show can cancel it.
 */
using Assets.Scripts.UI.UiHelpScripts;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.UI.LoadingUi
{
    public class LoaderScreen : MonoBehaviour
    {
        public bool IsEnabled { get; private set; }

        public UISprite LoaderBackground;
        public UITexture LoaderBackgroundImage;
        public BoxCollider LoaderBackgroundCollider;
        public GameObject LoaderContent;
        public UILabel PlayerIdText;
        public UiProgressBarController LoadingBar;
        /// <summary>
        /// Non-null only while FadeBackground is running.
        /// </summary>
        private Coroutine _fadeCoroutine;
        private AsyncOperation _loadLevelAsyncOperation;

        public void Initialize()
        {
            LoaderBackground.gameObject.SetActive(false);
            LoaderContent.SetActive(false);
            IsEnabled = false;
        }

        public void Show()
        {
            LoadingBar.Disable();
            // Calling Show mid-fade stops the fade and restores full alpha; otherwise the overlay
            // would reappear partly transparent and the coroutine would later hide it.
            if (_fadeCoroutine != null)
            {
                StopCoroutine(_fadeCoroutine);
                LoaderBackground.color = new Color(LoaderBackground.color.r, LoaderBackground.color.g, LoaderBackground.color.b, 1);
                _fadeCoroutine = null;
            }
            LoaderBackground.gameObject.SetActive(true);
            LoaderBackgroundImage.enabled = true;
            LoaderBackgroundCollider.enabled = true;
            LoaderContent.SetActive(true);
            IsEnabled = true;
        }

        public void SetProgressBarFillAmount(float fillAmount)
        {
            LoadingBar.SetFillAmount(fillAmount);
        }

        public void SetProgressBarFillAmount(float fillAmount, string textToShow)
        {
            LoadingBar.SetFillAmount(fillAmount, textToShow);
        }

        public void ShowPlayerId(string playerId)
        {
            if (!string.IsNullOrEmpty(playerId))
            {
                PlayerIdText.text = "Player Id: " + playerId;
            }
            else
            {
                PlayerIdText.text = string.Empty;
            }
        }

        /// <summary>
        /// Unity message sent after a scene finishes loading; the content hides at once while the
        /// background fades.
        /// </summary>
        private void OnLevelWasLoaded(int level)
        {
            _fadeCoroutine = StartCoroutine(FadeBackground());
            LoaderContent.SetActive(false);
            LoadingBar.Disable();
        }

        private IEnumerator FadeBackground()
        {
            // The picture is hidden right away, and the plain sprite stays fully opaque for one
            // second before it starts to fade.
            LoaderBackgroundImage.enabled = false;
            yield return new WaitForSeconds(1);

            var fadeTimeMax = 2f;
            // Alpha falls linearly from 1 toward 0 over two seconds of frame time; e.g. after 0.5
            // s fadeTime is 1.5 and alpha is 0.75.
            for (float fadeTime = fadeTimeMax; fadeTime > 0; fadeTime -= Time.deltaTime)
            {
                LoaderBackground.color = new Color(LoaderBackground.color.r, LoaderBackground.color.g, LoaderBackground.color.b, fadeTime / fadeTimeMax);
                yield return new WaitForEndOfFrame();
            }

            // Alpha is reset to 1 after deactivation, so the next Show starts opaque.
            LoaderBackground.gameObject.SetActive(false);
            LoaderBackgroundCollider.enabled = false;
            LoaderBackground.color = new Color(LoaderBackground.color.r, LoaderBackground.color.g, LoaderBackground.color.b, 1);
            IsEnabled = false;
            _fadeCoroutine = null;
        }
        private void Update()
        {
            CheckIfLoadingLevel();
        }

        public void SetLoadLevelAsyncOperation(AsyncOperation asyncOper)
        {
            _loadLevelAsyncOperation = asyncOper;
        }

        /// <summary>
        /// Remembers that progress was being shown, so the bar is disabled only once, on the first
        /// frame after the operation completes or is cleared.
        /// </summary>
        private bool _loadingLevel;

        private void CheckIfLoadingLevel()
        {
            if(_loadLevelAsyncOperation != null && _loadLevelAsyncOperation.isDone == false)
            {
                LoadingBar.SetFillAmount(_loadLevelAsyncOperation.progress);
                _loadingLevel = true;
            }
            else
            {
                if(_loadingLevel)
                {
                    _loadingLevel = false;
                    LoadingBar.Disable();
                }
            }

        }
    }
}

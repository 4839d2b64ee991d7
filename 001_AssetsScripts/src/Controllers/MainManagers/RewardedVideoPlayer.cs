/*
 * Shows rewarded video ads through Unity Advertisements and pays a fixed money reward when an ad
 * is watched to the end. Ads are initialized in Start with the id for the current platform. PlayAd
 * either requests initialization or starts a coroutine that polls for a ready ad before showing
 * it. The show-result callback grants the money or shows a warning dialog, then logs an analytics
 * event and clears the in-progress flag. Initialize must supply the GameManager before any dialog
 * or reward path runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

namespace Assets.Scripts.Controllers.MainManagers
{
    public class RewardedVideoPlayer : MonoBehaviour
    {
        private GameManager _gameManager;
        private Coroutine _playAdCoroutine;

        /// <summary>
        /// Added to the current money for each finished ad, and also passed to WriteMoney as the
        /// amount gained.
        /// </summary>
        private const int MoneyToWatch = 30;
        /// <summary>
        /// Seconds PlayAdCoroutine polls for readiness, in 0.1 s steps, which is about 50 polls
        /// before it gives up.
        /// </summary>
        private const float WaitForAdTime = 5.0f;
        
        /// <summary>
        /// Blocks overlapping PlayAd calls. It is reset on every path that ends an attempt:
        /// initialization not ready, no ad within the wait time, StopAd, and the show result
        /// callback.
        /// </summary>
        private bool _tryingToStartAd;

        [SerializeField] private bool testMode;

        [SerializeField] private string androidGameId = "YOUR_ANDROID_GAME_ID";
        [SerializeField] private string iosGameId = "YOUR_IOS_GAME_ID";

        private void Start()
        {
            InitializeAds();
        }

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;

            _tryingToStartAd = false;
        }

        private void InitializeAds()
        {
            if (Advertisement.isSupported && !Advertisement.isInitialized)
            {
                // Every platform other than iPhone uses the Android id.
                var gameId = Application.platform == RuntimePlatform.IPhonePlayer ? iosGameId : androidGameId;
                Advertisement.Initialize(gameId, testMode);
            }
        }

        public void PlayAd()
        {
            if (_tryingToStartAd)
                return;
            _tryingToStartAd = true;

            // When ads are not yet initialized, this call only requests initialization and shows
            // no ad, so PlayAd has to be called again later.
            if (!Advertisement.isInitialized)
            {
                InitializeAds();
                _tryingToStartAd = false;
                return;
            }

            _playAdCoroutine = StartCoroutine(PlayAdCoroutine());
        }

        public void StopAd()
        {
            // Stopping the coroutine cancels only the waiting loop.
            if (_playAdCoroutine != null)
                StopCoroutine(_playAdCoroutine);
            _tryingToStartAd = false;
        }

        private IEnumerator PlayAdCoroutine()
        {
            // The counter advances by 0.1 per wait, so it reaches 5.0 after about 50 steps. The
            // loop ends early as soon as an ad becomes ready.
            for (float currentAdWaitTime = 0; !Advertisement.IsReady() &&
                                              currentAdWaitTime < WaitForAdTime; currentAdWaitTime += 0.1f)
            {
                yield return new WaitForSeconds(0.1f);
            }

            // Readiness is checked again because the loop may have ended on the timeout instead.
            if (Advertisement.IsReady())
            {
                var options = new ShowOptions {resultCallback = VideoAdPlayerHandleShowResult};

                Advertisement.Show(options);
            }
            else
            {
                ShowErrorWindow();
                _tryingToStartAd = false;
            }
        }

        private void ShowErrorWindow()
        {
            var dataDialog = new Dictionary<string, object>
            {
                {"text", "ui-ads_not_available"},
                {"title", "ui-warning"}
            };

            _gameManager.DisplayManager.ShowDialogView("WarningDialog", dataDialog);
        }

        private void VideoAdPlayerHandleShowResult(ShowResult result)
        {
            switch (result)
            {
                case ShowResult.Finished:
                {
                    // The reward is read, added and written back. For example, 120 becomes 150,
                    // and WriteMoney receives both the new total and the 30 gained.
                    var currentMoney = _gameManager.GameMoney.GetMoneyAmount();
                    currentMoney += MoneyToWatch;
                    _gameManager.GameMoney.WriteMoney(currentMoney, MoneyToWatch);
                    break;
                }
                case ShowResult.Skipped:
                {
                    var dataDialog = new Dictionary<string, object>
                    {
                        {"text", "ui-ad_was_skipped"},
                        {"title", "ui-warning"}
                    };

                    _gameManager.DisplayManager.ShowDialogView("WarningDialog", dataDialog);
                    Debug.Log("The ad was skipped before reaching the end.");
                }
                    break;
                case ShowResult.Failed:
                {
                    ShowErrorWindow();
                    Debug.LogError("The ad failed to be shown.");
                }
                    break;
            }

            // Logged for every result, including skipped and failed ads.
            _gameManager.DataManager.Analytics.LogEvent("Watch video", "Watch video", "Watch video");
            _tryingToStartAd = false;
        }
    }
}

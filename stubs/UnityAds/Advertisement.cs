// Stand-in for Unity Ads' UnityEngine.Advertisements (the package is absent); Show reports the result the stand-in is given.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        /// <summary>Stand-in only: the result every shown ad reports.</summary>
        public static ShowResult StandInResult = ShowResult.Finished;

        /// <summary>Stand-in only: whether an ad is available once initialised.</summary>
        public static bool StandInReady = true;

        public static bool isSupported
        {
            get { return true; }
        }

        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
        }

        public static bool IsReady()
        {
            return isInitialized && StandInReady;
        }

        public static void Show(ShowOptions showOptions)
        {
            Show(null, showOptions);
        }

        /// <summary>Plays the ad at once and reports <see cref="StandInResult"/>, or Failed when no ad is ready.</summary>
        public static void Show(string placementId, ShowOptions showOptions)
        {
            if (showOptions != null && showOptions.resultCallback != null)
                showOptions.resultCallback(IsReady() ? StandInResult : ShowResult.Failed);
        }
    }
}

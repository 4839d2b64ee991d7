/*
 * Base dialog that fades, slides and scales its root widget in on show and out on close, using
 * TweenManager sequences. ShowAnimation only stores the callback and waits for the root UIWidget's
 * next onChange before starting the tween.
 */
using Assets.Scripts.Utility;
using DG.Tweening;
using UnityEngine;


namespace Assets.Scripts.UI.UiBaseControllers
{
    public class UiBaseDialogView : UiBaseView
    {
        private TweenCallback _onCompleteAction;

        public override void ShowAnimation(TweenCallback onCompleteAction = null)
        {
            _onCompleteAction = onCompleteAction;
            var rootWidget = Root.GetComponent<UIWidget>();
            rootWidget.onChange += ShowAnimationDelayed;
        }

        private void ShowAnimationDelayed()
        {
            UIWidget rootWidget = Root.GetComponent<UIWidget>();
            // Start state is transparent, 0.5 units higher and at 70% scale; the sequence then
            // brings alpha to 1 in 0.08 s, moves toward Vector3.zero in 0.2 s and scales to 1 in
            // 0.1 s.
            rootWidget.alpha = 0;
            rootWidget.cachedTransform.localPosition += Vector3.up * 0.5f;
            rootWidget.cachedTransform.localScale = new Vector3(0.7f, 0.7f, 0.7f);

            var seq = TweenManager.Sequence();
            TweenManager.Add(seq, TweenManager.To(() => rootWidget.alpha, x => rootWidget.alpha = x, 1f, 0.08f));
            TweenManager.AddParallel(seq, TweenManager.DoMove(rootWidget.cachedTransform, Vector3.zero, 0.2f,
                    ease: Ease.InOutQuad));
            TweenManager.AddParallel(seq, TweenManager.DoScale(rootWidget.cachedTransform, Vector3.one, 0.1f));
            seq.OnComplete(_onCompleteAction);

            // Unsubscribing makes the show tween run once per ShowAnimation call.
            rootWidget.onChange -= ShowAnimationDelayed;
        }

        public override void CloseAnimation(TweenCallback onCompleteAction = null)
        {
            UIWidget rootWidget = Root.GetComponent<UIWidget>();

            var seq = TweenManager.Sequence();
            TweenManager.Add(seq, TweenManager.To(() => rootWidget.alpha, x => rootWidget.alpha = x, 0, 0.15f));
            TweenManager.AddParallel(seq, TweenManager.DoScale(rootWidget.cachedTransform, new Vector3(0.7f, 0.7f, 0.7f), 0.1f));
            TweenManager.AddParallel(seq, TweenManager.DoMove(rootWidget.cachedTransform, Vector3.up * 0.3f, 0.2f, ease: Ease.InOutQuad));
            // Closing starts at once, with no wait for onChange; the callback runs when the
            // sequence completes.
            seq.OnComplete(onCompleteAction);
        }
    }
}

using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.Utility
{
    /// <summary>
    /// Builds DOTween tweens and sequences for the game.
    /// </summary>
    public static class TweenManager
    {
        public static Sequence Sequence()
        {
            return DOTween.Sequence();
        }

        /// <summary>
        /// Plays the tween after everything already in the sequence.
        /// </summary>
        public static void Add(Sequence sequence, Tween tween)
        {
            sequence.Append(tween);
        }

        /// <summary>
        /// Plays the tween together with the one added last.
        /// </summary>
        public static void AddParallel(Sequence sequence, Tween tween)
        {
            sequence.Join(tween);
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return DOTween.To(getter, setter, endValue, duration);
        }

        /// <summary>
        /// Moves the target in world space.
        /// </summary>
        public static Tweener DoMove(Transform target, Vector3 endValue, float duration, TweenCallback onComplete = null, float delay = 0, Ease ease = Ease.OutQuad)
        {
            return target.DOMove(endValue, duration).SetDelay(delay).SetEase(ease).OnComplete(onComplete);
        }

        public static Tweener DoScale(Transform target, Vector3 endValue, float duration)
        {
            return target.DOScale(endValue, duration);
        }
    }
}

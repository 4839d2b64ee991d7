// Stand-in for DOTween's DOTween, TweenSettingsExtensions, TweenExtensions and ShortcutExtensions (the DOTween package is absent).
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Sequence Sequence()
        {
            return new Sequence();
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new Tweener(null, duration, () =>
            {
                float start = getter();
                return p => setter(start + (endValue - start) * p);
            });
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return To(null, getter, setter, endValue, duration);
        }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return To(null, getter, setter, endValue, duration);
        }

        internal static Tweener To(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 start = getter();
                return p => setter(start + (endValue - start) * p);
            });
        }

        internal static Tweener To(object target, DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Color start = getter();
                return p => setter(start + (endValue - start) * p);
            });
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.Completed = action;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.Ease = ease;
            return t;
        }

        /// <summary>Plays the tween <paramref name="loops"/> times, each from the start; -1 loops until killed.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.Loops = loops;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.Delay = delay;
            return t;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Stops the tween; with <paramref name="complete"/> it first jumps to the end and calls OnComplete.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t.IsKilled || t.IsComplete)
                return;
            if (complete)
                t.Complete();
            t.IsKilled = true;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(target, () => target.position, x => target.position = x, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(target, () => target.localPosition, x => target.localPosition = x, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(target, () => target.localScale, x => target.localScale = x, endValue, duration);
        }

        /// <summary>Shakes the scale around its start by up to <paramref name="punch"/>, fading out, and ends on the start.</summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            Tweener tween = new Tweener(target, duration, () =>
            {
                Vector3 start = target.localScale;
                return p =>
                {
                    float swing = Mathf.Sin(p * vibrato * Mathf.PI);
                    if (swing < 0f)
                        swing *= elasticity;
                    target.localScale = start + punch * (swing * (1f - p));
                };
            });
            tween.Ease = Ease.Linear;
            return tween;
        }

        public static Tweener DOColor(this Light target, Color endValue, float duration)
        {
            return DOTween.To(target, () => target.color, x => target.color = x, endValue, duration);
        }

        public static Tweener DOColor(this Material target, Color endValue, float duration)
        {
            return DOTween.To(target, () => target.color, x => target.color = x, endValue, duration);
        }

        /// <summary>Kills the tweens started on <paramref name="target"/>; returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return TweenRunner.KillTarget(target, complete);
        }
    }
}

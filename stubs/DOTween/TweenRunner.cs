// Stand-in for DOTween's update component: plays the tweens with the frame loop (the DOTween package is absent).
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    internal sealed class TweenRunner : MonoBehaviour
    {
        private static TweenRunner _instance;

        private readonly List<Tween> _playing = new List<Tween>();

        private static TweenRunner Instance
        {
            get
            {
                if (_instance == null)
                {
                    var go = new GameObject("[DOTween]");
                    Object.DontDestroyOnLoad(go);
                    _instance = go.AddComponent<TweenRunner>();
                }
                return _instance;
            }
        }

        internal static void Play(Tween tween)
        {
            Instance._playing.Add(tween);
        }

        internal static void Stop(Tween tween)
        {
            Instance._playing.Remove(tween);
        }

        /// <summary>Kills the playing tweens whose target is <paramref name="target"/>; returns how many.</summary>
        internal static int KillTarget(object target, bool complete)
        {
            int killed = 0;
            foreach (Tween tween in Instance._playing.ToArray())
            {
                if (tween.Target != target || tween.IsKilled || tween.IsComplete)
                    continue;
                tween.Kill(complete);
                killed++;
            }
            return killed;
        }

        private void Update()
        {
            foreach (Tween tween in _playing.ToArray())
            {
                Object target = tween.Target as Object;
                if (!tween.IsKilled && (tween.Target == null || target != null))
                    tween.Advance(Time.deltaTime);
                else
                    tween.IsKilled = true;
                if (tween.IsKilled || tween.IsComplete)
                    _playing.Remove(tween);
            }
        }
    }
}

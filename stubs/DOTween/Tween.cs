// Stand-in for DOTween's Tween, Tweener and Sequence (the DOTween package is absent).
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    public abstract class Tween
    {
        internal object Target;
        internal float Delay;
        internal int Loops = 1;
        internal Ease Ease = Ease.OutQuad;
        internal TweenCallback Completed;
        internal bool IsKilled;
        internal bool IsComplete;

        private float _elapsed;

        internal abstract float Duration { get; }

        /// <summary>Delay plus all loops; infinite loops count once inside a sequence.</summary>
        internal float FullDuration
        {
            get { return Delay + Duration * Math.Max(Loops, 1); }
        }

        /// <summary>Shows the state <paramref name="time"/> seconds into one loop.</summary>
        internal abstract void Render(float time);

        /// <summary>Moves to <paramref name="time"/> seconds after the tween's start (delay included).</summary>
        internal void Goto(float time)
        {
            if (IsComplete || IsKilled)
                return;
            float t = time - Delay;
            if (t < 0f)
                return;
            if (Loops >= 0 && t >= Duration * Math.Max(Loops, 1))
            {
                Complete();
                return;
            }
            Render(Duration > 0f ? t % Duration : 0f);
        }

        internal void Complete()
        {
            Render(Duration);
            IsComplete = true;
            if (Completed != null)
                Completed();
        }

        /// <summary>Advances a playing tween by one frame.</summary>
        internal void Advance(float deltaTime)
        {
            _elapsed += deltaTime;
            Goto(_elapsed);
        }
    }

    public class Tweener : Tween
    {
        private readonly float _duration;
        private readonly Func<Action<float>> _startup;
        private Action<float> _apply;

        /// <param name="startup">Reads the start value when the tween starts and returns the setter of an eased position 0..1.</param>
        internal Tweener(object target, float duration, Func<Action<float>> startup)
        {
            Target = target;
            _duration = duration;
            _startup = startup;
            TweenRunner.Play(this);
        }

        internal override float Duration
        {
            get { return _duration; }
        }

        internal override void Render(float time)
        {
            if (_apply == null)
                _apply = _startup();
            _apply(EaseCurve.Evaluate(Ease, _duration > 0f ? time / _duration : 1f));
        }
    }

    public sealed class Sequence : Tween
    {
        private readonly List<float> _starts = new List<float>();
        private readonly List<Tween> _tweens = new List<Tween>();
        private readonly List<TweenCallback> _callbacks = new List<TweenCallback>();
        private float _duration;
        private float _lastStart;

        internal Sequence()
        {
            Ease = Ease.Linear;
            TweenRunner.Play(this);
        }

        internal override float Duration
        {
            get { return _duration; }
        }

        public Sequence Append(Tween t)
        {
            return Insert(_duration, t);
        }

        /// <summary>Starts <paramref name="t"/> together with the last appended or joined tween.</summary>
        public Sequence Join(Tween t)
        {
            return Insert(_lastStart, t);
        }

        public Sequence Insert(float atPosition, Tween t)
        {
            TweenRunner.Stop(t);
            AddEntry(atPosition, t, null);
            _duration = Math.Max(_duration, atPosition + t.FullDuration);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            _duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            AddEntry(_duration, null, callback);
            return this;
        }

        private void AddEntry(float start, Tween t, TweenCallback callback)
        {
            _starts.Add(start);
            _tweens.Add(t);
            _callbacks.Add(callback);
            _lastStart = start;
        }

        /// <summary>
        /// This stub never applies the Sequence's own Ease, and a completed child or a fired
        /// callback never runs again. So SetEase on a Sequence changes nothing here, and a looping
        /// Sequence does not replay its contents. DOTween, by contrast, eases the whole timeline
        /// and replays children and callbacks on every loop.
        /// </summary>
        internal override void Render(float time)
        {
            for (int i = 0; i < _starts.Count; i++)
            {
                if (time < _starts[i])
                    continue;
                if (_tweens[i] != null)
                {
                    _tweens[i].Goto(time >= _duration ? float.MaxValue : time - _starts[i]);
                }
                else if (_callbacks[i] != null)
                {
                    TweenCallback callback = _callbacks[i];
                    _callbacks[i] = null;
                    callback();
                }
            }
        }
    }
}

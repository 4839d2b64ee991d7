// Stand-in for Unity's UnityEngine.Coroutine, YieldInstruction, WaitForSeconds and WaitForEndOfFrame (the engine is not rebuilt).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Runs a routine as a stack of iterators. Step advances the top iterator, pushes any
    /// IEnumerator it yields and pops finished ones, until a yielded value sets what to wait for:
    /// seconds, end of frame, another Coroutine or an AsyncOperation. The frame loop checks
    /// ReadyInUpdate or ReadyAtEndOfFrame before calling Step, and an exception thrown by the
    /// routine is logged and stops it.
    /// </summary>
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;

        public WaitForSeconds(float seconds)
        {
            _seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>A running routine: a stack of iterators (nested IEnumerators) and what the top one waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        private double _resumeTime;
        private int _endOfFrame = -1;
        private int _lastStepFrame = -1;
        private Coroutine _waitFor;
        private AsyncOperation _waitForOperation;

        internal readonly MonoBehaviour _owner;
        internal bool _finished;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            _stack.Push(routine);
        }

        internal bool WaitsForEndOfFrame
        {
            get { return _endOfFrame >= 0; }
        }

        internal void Stop()
        {
            _finished = true;
            _stack.Clear();
        }

        /// <summary>True when the frame loop should step this routine in the update phase now.</summary>
        internal bool ReadyInUpdate()
        {
            if (_finished || _endOfFrame >= 0 || _lastStepFrame == Time.frameCount)
            {
                return false;
            }
            if (_waitFor != null)
            {
                return _waitFor._finished;
            }
            if (_waitForOperation != null)
            {
                return _waitForOperation.isDone;
            }
            return Time.timeExact >= _resumeTime;
        }

        internal bool ReadyAtEndOfFrame()
        {
            return !_finished && _endOfFrame >= 0 && Time.frameCount >= _endOfFrame;
        }

        internal void Step()
        {
            _lastStepFrame = Time.frameCount;
            _endOfFrame = -1;
            _waitFor = null;
            _waitForOperation = null;
            _resumeTime = 0.0;
            while (!_finished && _stack.Count > 0)
            {
                IEnumerator top = _stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (_finished)
                {
                    return;
                }
                if (!more)
                {
                    _stack.Pop();
                    continue;
                }
                object current = top.Current;
                IEnumerator nested = current as IEnumerator;
                if (nested != null)
                {
                    _stack.Push(nested);
                    continue;
                }
                Wait(current);
                return;
            }
            _finished = true;
        }

        private void Wait(object instruction)
        {
            WaitForSeconds seconds = instruction as WaitForSeconds;
            if (seconds != null)
            {
                _resumeTime = Time.timeExact + seconds._seconds;
            }
            else if (instruction is WaitForEndOfFrame)
            {
                _endOfFrame = Engine.InEndOfFrame ? Time.frameCount + 1 : Time.frameCount;
            }
            else if (instruction is Coroutine)
            {
                _waitFor = (Coroutine)instruction;
            }
            else if (instruction is AsyncOperation)
            {
                _waitForOperation = (AsyncOperation)instruction;
            }
        }
    }
}

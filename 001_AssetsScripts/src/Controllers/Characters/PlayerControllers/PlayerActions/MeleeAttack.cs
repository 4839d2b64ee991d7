/*
 * Times one swing by summing the deltaTime values fed to OnUpdate. Init resets the clock and the
 * hit flag, so one object can be reused for the next swing.
 */
using System;

namespace Assets.Scripts.Controllers.Characters.PlayerControllers.PlayerActions
{
    /// <summary>
    /// One swing: the blow lands HitTime seconds in (OnAttackTime) and the swing ends at
    /// SwingTime.
    /// </summary>
    public class MeleeAttack : BasePlayerAction
    {
        private const float HitTime = 0.25f;
        private const float SwingTime = 0.6f;

        private float _time;
        private bool _hitDone;

        public event Action OnAttackTime;

        public override void Init()
        {
            base.Init();
            _time = 0f;
            _hitDone = false;
        }

        public override void OnUpdate(float deltaTime)
        {
            _time += deltaTime;
            // The flag makes OnAttackTime fire only once per swing. A single large step, such as
            // deltaTime 0.7, fires the hit and finishes the swing in the same call.
            if (!_hitDone && _time >= HitTime)
            {
                _hitDone = true;
                if (OnAttackTime != null)
                {
                    OnAttackTime();
                }
            }

            if (_time >= SwingTime)
            {
                IsDone = true;
            }
        }
    }
}

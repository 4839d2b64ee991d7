namespace Assets.Scripts.Controllers.Characters.PlayerControllers.PlayerActions
{
    /// <summary>
    /// A timed action the player performs, run each frame by PlayerViewController until IsDone.
    /// </summary>
    public abstract class BasePlayerAction
    {
        public bool IsDone { get; protected set; }

        public virtual void Init()
        {
            IsDone = false;
        }

        public abstract void OnUpdate(float deltaTime);
    }
}

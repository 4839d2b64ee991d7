namespace Assets.Scripts.Controllers.MainManagers
{
    /// <summary>
    /// One error or exception from the game's log.
    /// </summary>
    public class GameError
    {
        public string Condition;
        public string StackTrace;

        public GameError(string condition, string stackTrace)
        {
            Condition = condition;
            StackTrace = stackTrace;
        }
    }
}

namespace Assets.Scripts.Models.Interactive.Interfaces
{
    /// <summary>
    /// A station whose work the panels start, stop and skip, and whose progress they show.
    /// </summary>
    public interface IStartable
    {
        void StartAction();
        void StopAction();
        void SkipIteration();
        ItemProcessStatus GetWorkStatus();
    }
}

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// What SaveLoadManager does once the level scene is ready.
    /// </summary>
    public enum LoadManagerState
    {
        CreatingNewGame,
        LoadingGame,
        Travel
    }
}

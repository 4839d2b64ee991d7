namespace Assets.Scripts.Controllers.World.Base
{
    /// <summary>
    /// A scene object started with the game manager once its level is loaded.
    /// </summary>
    public interface IInitializable
    {
        void Init(GameManager gameManager);
    }
}

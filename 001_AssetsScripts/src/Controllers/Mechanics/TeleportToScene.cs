using UnityEngine;

namespace Assets.Scripts.Controllers.Mechanics
{
    /// <summary>
    /// Takes the player to SceneName, with the game saved and restored there.
    /// </summary>
    public class TeleportToScene : MonoBehaviour
    {
        public string SceneName;

        public void Teleport()
        {
            FindObjectOfType<GameManager>().DataManager.SaveLoadManager.TravelToScene(SceneName);
        }
    }
}

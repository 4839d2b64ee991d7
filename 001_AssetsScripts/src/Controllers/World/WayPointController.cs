using Assets.Scripts.Models.MovementObjects;
using UnityEngine;

namespace Assets.Scripts.Controllers.World
{
    /// <summary>
    /// Starts the scene's waypoints, then the objects that move between them.
    /// </summary>
    public class WayPointController : MonoBehaviour
    {
        public void Init(GameManager gameManager)
        {
            foreach (var wayPoint in FindObjectsOfType<WayPoint>())
            {
                wayPoint.Init();
            }

            foreach (var movingObject in FindObjectsOfType<MovingObject>())
            {
                movingObject.Init(gameManager);
            }
        }
    }
}

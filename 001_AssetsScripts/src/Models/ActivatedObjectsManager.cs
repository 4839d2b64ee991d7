using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.Models
{
    /// <summary>
    /// Initializes the interactive activators placed in the loaded scene.
    /// </summary>
    public class ActivatedObjectsManager : MonoBehaviour
    {
        public void Init(GameManager gameManager)
        {
            foreach (InteractiveActivator activator in FindObjectsOfType<InteractiveActivator>())
            {
                activator.Init(gameManager);
            }
        }
    }
}

/*
 * An interactive elevator button that sends its configured button type to the elevator when used.
 */
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Models.Interactive.Interfaces;
using UnityEngine;

namespace Assets.Scripts.Controllers.Mechanics.HouseElevator
{
    public class HouseElevatorButtonController : MonoBehaviour, IBaseInteractive
    {
        public HouseElevatorButtonType ButtonType;
        public HouseElevatorController Elevator;
        
        public GameObject MainGameObject { get; set; }
        public int GlobalId { get; set; }
        
        /// <summary>
        /// Elevator must be assigned in the inspector. Use always returns true.
        /// </summary>
        public bool Use(PlayerViewController pvc = null)
        {
            Elevator.ChangeStateByButton(ButtonType);
            return true;
        }
    }
}

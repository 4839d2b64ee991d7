/*
 * Moves an NPC along its patrol each frame, but only after Initialize has placed it at its spawn
 * point and taken the player from the level. Each frame, AiBrain.Patrol receives the current
 * position and the distance allowed for this frame, and returns the new position. The NPC then
 * turns toward the horizontal part of that step and moves there.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using UnityEngine;

namespace Assets.Scripts.Ai.SimpleNPC
{
    /// <summary>
    /// A human NPC that walks its patrol at WalkSpeed, facing where it goes. The player can aim at
    /// it.
    /// </summary>
    public class SimpleNpc : NearAnimal
    {
        public float WalkSpeed = 1.5f;
        public PlayerViewController Player;

        private bool _initialized;

        public AiBrain AiBrain { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            AiBrain = new AiBrain();
        }

        public void Initialize(GameManager gameManager, Vector3 spawnPoint)
        {
            Player = gameManager.LevelManager.Player;
            CachedTransform.position = spawnPoint;
            // Update returns at once until this flag is set, so an NPC that is never initialized
            // stays where the scene put it.
            _initialized = true;
        }

        void Update()
        {
            if (!_initialized)
            {
                return;
            }

            var position = CachedTransform.position;
            // The step length is WalkSpeed times the frame time; at 1.5 and a 0.02 s frame, Patrol
            // may move the NPC 0.03 units.
            var newPosition = AiBrain.Patrol(position, WalkSpeed * Time.deltaTime);
            var direction = newPosition - position;
            // The height change is dropped so that the NPC turns only about the vertical axis and
            // never tilts on slopes.
            direction.y = 0f;
            // A purely vertical step or no step leaves a zero vector, and LookRotation cannot
            // build a facing from that, so the NPC keeps its last facing.
            if (direction.sqrMagnitude > 0f)
            {
                CachedTransform.rotation = Quaternion.LookRotation(direction, Vector3.up);
            }
            CachedTransform.position = newPosition;
        }
    }
}

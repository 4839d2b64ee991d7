/*
 * Spawns one NPC with a random patrol route inside a zone, either near the player in test mode or
 * at a sampled terrain point away from the player.
 */
using System.Collections.Generic;
using Assets.Scripts.Ai.SimpleNPC;
using Assets.Scripts.Controllers.World.Spawn;
using UnityEngine;


namespace Assets.Scripts.Controllers.World
{
    public class HumanNpcSpawnZone : SpawnZone
    {
        public SimpleNpc Npc;
        public bool TestMode;
        private const int MaxPointTries = 100;
        protected override void SpawnObjects()
        {
            // The waypoint list is replaced on each spawn, so earlier routes are dropped.
            Npc.AiBrain.PatrolWaypoints = new List<Vector3>();

            // The integer Range excludes its upper bound, so 5 to 14 waypoints are drawn.
            var pointCount = Random.Range(5, 15);

            for (int i = 0; i < pointCount; i++)
            {
                Npc.AiBrain.PatrolWaypoints.Add(ZoneApi.GetRandomPointVector3());
            }

            if (TestMode)
            {
                // Test placement uses a random point within 20 units of the player in the
                // horizontal plane, lifted to the terrain height there.
                var random2DPlayerCircle = Random.insideUnitCircle * 20f;
                var localPoint =new Vector3(random2DPlayerCircle.x,0, random2DPlayerCircle.y) + Npc.Player.transform.position;
            
                Npc.Initialize(GameManager, new Vector3(localPoint.x, Terrain.activeTerrain.SampleHeight(localPoint), localPoint.z));
            }
            else
            {
                // The NPC is placed at the sampled point itself, not at the raycast hit, once
                // ValidatePoint accepts it.
                var point = ZoneApi.GetRandomPointVector3();

                // Sampling gives up after MaxPointTries points, and the NPC is then not placed.
                var tries = 1;
                while (ValidatePoint(point) == false)
                {
                    if (tries++ >= MaxPointTries)
                    {
                        return;
                    }
                    point = ZoneApi.GetRandomPointVector3();
                }

                Npc.Initialize(GameManager, point);
            }
            
        }

        /// <summary>
        /// A point passes only if a ray cast straight down from 100 units above first hits a
        /// terrain collider, and the point lies at least 50 units from the player (2500 is 50
        /// squared).
        /// </summary>
        private bool ValidatePoint(Vector3 point)
        {
            var ray = new Ray(point + Vector3.up*100f, Vector3.down);

            RaycastHit hit;
            if(Physics.Raycast(ray, out hit))
            {
                if (hit.collider is TerrainCollider)
                {
                    if ((GameManager.LevelManager.Player.CachedTransform.position - point).sqrMagnitude >= 2500)
                    {//far away than 50
                        return true;
                    }

                    return false;
                }

                return false;
            }

            return false;
        }

    }
}

/*
 * Describes one square cell of the world, centred on PosX and PosZ with side Size, and keeps lists
 * of the trees, mine sources, item placers and animal spawn zones inside it. The Add methods fill
 * these lists. IsActive marks the cell, and TerrainTreeResourceSpawnManager searches the trees of
 * the clusters the level's space manager returns as active.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.World.Spawn;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.ResourceProducerModels;
using UnityEngine;


namespace Assets.Scripts.Controllers.World.SpacePartitioning
{
    public class GameSpaceCluster
    {
        public float PosX;
        public float PosZ;
        /// <summary>
        /// Full side length of the square; the cell reaches Size / 2 from the centre on each axis.
        /// </summary>
        public float Size;

        public List<BasicTreeData> TreesInstances = new List<BasicTreeData>();
        public List<ResourceProducerWorldPlacer> MineSources = new List<ResourceProducerWorldPlacer>();
        public List<WorldItemSpawnPlacer>  ItemsPlacers= new List<WorldItemSpawnPlacer>();
        public List<AnimalsSpawnZone> AnimalSpawnZones = new List<AnimalsSpawnZone>();

        public bool IsActive { get; set; }

        /// <summary>
        /// Only x and z are tested, with strict bounds; e.g. PosX 100 and Size 50 accept x from
        /// just above 75 to just below 125, so a point exactly on an edge is not inside.
        /// </summary>
        public bool IsPointInside(Vector3 position)
        {
            if (position.x > (PosX - Size/2f)
            && position.x < (PosX + Size / 2f)
              && position.z > (PosZ - Size / 2f)
              && position.z < (PosZ + Size / 2f))
            {
                return true;
            }

            return false;
        }

        public void AddTree(BasicTreeData tree)
        {//in game world internal tree has diffrent position
            TreesInstances.Add(tree);
            
        }

        public void AddMineSources(ResourceProducerWorldPlacer mineSource)
        {
            MineSources.Add(mineSource);
        }

        public void AddItemPlacer(WorldItemSpawnPlacer placer)
        {
            ItemsPlacers.Add(placer);
        }

        public void AddAnimalSpawnZone(AnimalsSpawnZone zone)
        {
            AnimalSpawnZones.Add(zone);
        }

        public void ManualUpdate(float timeDelta,
            bool debugMode = false)
        {

        }
    }
}

// Stand-in for Unity's UnityEngine.Terrain (the engine is not rebuilt).
namespace UnityEngine
{
    /// <summary>Flat ground: every point has the settable Height above the terrain's position.</summary>
    public class Terrain : Behaviour
    {
        public Terrain()
        {
            detailObjectDensity = 1f;
            terrainData = new TerrainData();
        }

        /// <summary>The first enabled Terrain on an active object.</summary>
        public static Terrain activeTerrain
        {
            get
            {
                foreach (var terrain in FindObjectsOfType<Terrain>())
                {
                    if (terrain.enabled && terrain.gameObject.activeInHierarchy)
                        return terrain;
                }
                return null;
            }
        }

        /// <summary>Stand-in only: the ground height (relative to the terrain's position) that SampleHeight returns everywhere.</summary>
        public float Height { get; set; }

        public float detailObjectDensity { get; set; }

        public TerrainData terrainData { get; set; }

        public float SampleHeight(Vector3 worldPosition)
        {
            return Height;
        }
    }
}

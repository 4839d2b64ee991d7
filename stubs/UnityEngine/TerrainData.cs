// Stand-in for Unity's UnityEngine.TerrainData (the engine is not rebuilt).
namespace UnityEngine
{
    public class TerrainData : Object
    {
        /// <summary>Settable by the stand-in's user: the terrain holds no tree instances of its own.</summary>
        public int treeInstanceCount { get; set; }
    }
}

// Stand-in for Unity's UnityEngine.CollisionFlags (the engine is not rebuilt).
namespace UnityEngine
{
    public enum CollisionFlags
    {
        None = 0,
        Sides = 1,
        Above = 2,
        Below = 4
    }
}

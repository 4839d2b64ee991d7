// Stand-in for Unity's UnityEngine.MeshRenderer (the engine is not rebuilt).
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}

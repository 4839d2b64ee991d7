// Stand-in for Unity's UnityEngine.Shader (the engine is not rebuilt).
namespace UnityEngine
{
    /// <summary>Only a name: shaders are not compiled.</summary>
    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            var shader = new Shader();
            shader.name = name;
            return shader;
        }
    }
}

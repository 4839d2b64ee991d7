// Stand-in for Unity's UnityEngine.Material (the engine is not rebuilt).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Plain data: a color and named float properties.</summary>
    public class Material : Object
    {
        private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();

        public Material(Shader shader)
        {
            this.shader = shader;
            color = Color.white;
        }

        public Material(Material source)
        {
            shader = source.shader;
            color = source.color;
            name = source.name;
            _floats = new Dictionary<string, float>(source._floats);
        }

        public Shader shader { get; set; }

        public Color color { get; set; }

        public void SetFloat(string name, float value)
        {
            _floats[name] = value;
        }

        public float GetFloat(string name)
        {
            float value;
            _floats.TryGetValue(name, out value);
            return value;
        }
    }
}

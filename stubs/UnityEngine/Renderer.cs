// Stand-in for Unity's UnityEngine.Renderer (the engine is not rebuilt).
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Plain data. material and materials hand out this renderer's own copies of its materials,
    /// made on first access, so a renderer cloned by Instantiate gets copies of its own. A
    /// renderer without materials gets one; set materials to give it more slots.
    /// </summary>
    public class Renderer : Component
    {
        private static readonly ConditionalWeakTable<Renderer, Material[]> _ownMaterials = new ConditionalWeakTable<Renderer, Material[]>();

        private bool _enabled = true;

        [SerializeField]
        private Material[] _sharedMaterials;

        public bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        public Material material
        {
            get { return materials[0]; }
            set { materials = new[] { value }; }
        }

        public Material[] materials
        {
            get
            {
                Material[] own;
                if (!_ownMaterials.TryGetValue(this, out own))
                {
                    if (_sharedMaterials == null || _sharedMaterials.Length == 0)
                    {
                        _sharedMaterials = new[] { new Material(Shader.Find("Standard")) };
                    }
                    own = new Material[_sharedMaterials.Length];
                    for (var i = 0; i < own.Length; i++)
                    {
                        own[i] = new Material(_sharedMaterials[i]);
                    }
                    _ownMaterials.Add(this, own);
                }
                return own;
            }
            set
            {
                _sharedMaterials = value;
                _ownMaterials.AddOrUpdate(this, value);
            }
        }
    }
}

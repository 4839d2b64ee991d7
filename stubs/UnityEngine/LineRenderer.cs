// Stand-in for Unity's UnityEngine.LineRenderer (the engine is not rebuilt).
namespace UnityEngine
{
    /// <summary>Plain data: a line of two points (more as SetPosition needs), widths and colors at both ends.</summary>
    public class LineRenderer : Renderer
    {
        private Vector3[] _positions = new Vector3[2];

        public float startWidth { get; set; }

        public float endWidth { get; set; }

        public Color startColor { get; set; }

        public Color endColor { get; set; }

        public void SetPosition(int index, Vector3 position)
        {
            if (index >= _positions.Length)
            {
                System.Array.Resize(ref _positions, index + 1);
            }
            _positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return _positions[index];
        }

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }

        public void SetColors(Color start, Color end)
        {
            startColor = start;
            endColor = end;
        }
    }
}

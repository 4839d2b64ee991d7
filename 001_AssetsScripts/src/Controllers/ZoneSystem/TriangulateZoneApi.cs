using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Controllers.ZoneSystem
{
    /// <summary>
    /// A zone outlined by its child transforms, in order, as the corners of a convex polygon. The
    /// polygon is cut into a fan of triangles from the first corner; random points are spread
    /// evenly over its area.
    /// </summary>
    public class TriangulateZoneApi : MonoBehaviour
    {
        public Vector3 GetRandomPointVector3()
        {
            var corners = new List<Vector3>();
            foreach (Transform child in transform)
            {
                corners.Add(child.position);
            }

            var areas = new float[corners.Count - 2];
            var totalArea = 0f;
            for (int i = 0; i < areas.Length; i++)
            {
                areas[i] = Vector3.Cross(corners[i + 1] - corners[0], corners[i + 2] - corners[0]).magnitude / 2f;
                totalArea += areas[i];
            }

            var pick = Random.Range(0f, totalArea);
            var triangle = 0;
            while (triangle < areas.Length - 1 && pick > areas[triangle])
            {
                pick -= areas[triangle];
                triangle++;
            }

            var u = Random.Range(0f, 1f);
            var v = Random.Range(0f, 1f);
            if (u + v > 1f)
            {
                u = 1f - u;
                v = 1f - v;
            }
            return corners[0] + (corners[triangle + 1] - corners[0]) * u + (corners[triangle + 2] - corners[0]) * v;
        }
    }
}

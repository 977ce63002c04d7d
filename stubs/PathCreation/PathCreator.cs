// Small working replacement for the PathCreation library's PathCreator: a component holding a path made of
// points in its own space.
using UnityEngine;

namespace PathCreation
{
    public class PathCreator : MonoBehaviour
    {
        /// <summary>Replacement's own, for the host: the path's points, in this object's space.</summary>
        public Vector3[] points = new Vector3[0];
        private VertexPath vertexPath;

        public event System.Action pathUpdated;

        public VertexPath path => vertexPath ??= new VertexPath(points, transform);
    }
}

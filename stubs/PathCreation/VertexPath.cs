// Small working replacement for the PathCreation library's VertexPath: a polyline of points in its
// PathCreator's space, measured and sampled by distance along it.
using System;
using UnityEngine;

namespace PathCreation
{
    public class VertexPath
    {
        private readonly Vector3[] points;
        private readonly float[] distances;
        private readonly Transform space;

        public float length { get; }

        public VertexPath(Vector3[] points, Transform space)
        {
            this.points = points;
            this.space = space;
            distances = new float[points.Length];
            for (int i = 1; i < points.Length; i++) distances[i] = distances[i - 1] + Vector3.Distance(points[i - 1], points[i]);
            length = points.Length > 0 ? distances[points.Length - 1] : 0;
        }

        private float Wrap(float distance, EndOfPathInstruction endOfPathInstruction)
        {
            if (length <= 0) return 0;
            switch (endOfPathInstruction)
            {
                case EndOfPathInstruction.Loop:
                    return ((distance % length) + length) % length;
                case EndOfPathInstruction.Reverse:
                    float pingPong = ((distance % (2 * length)) + 2 * length) % (2 * length);
                    return pingPong > length ? 2 * length - pingPong : pingPong;
                default:
                    return Math.Clamp(distance, 0, length);
            }
        }

        /// <summary>The segment that holds the distance, and how far along it (0 to 1).</summary>
        private int Segment(float distance, out float t)
        {
            int i = 1;
            while (i < points.Length - 1 && distances[i] < distance) i++;
            float span = distances[i] - distances[i - 1];
            t = span > 0 ? Math.Clamp((distance - distances[i - 1]) / span, 0, 1) : 0;
            return i;
        }

        public Vector3 GetPointAtDistance(float distance, EndOfPathInstruction endOfPathInstruction = EndOfPathInstruction.Loop)
        {
            if (points.Length < 2) return space.TransformPoint(points.Length == 1 ? points[0] : Vector3.zero);
            int i = Segment(Wrap(distance, endOfPathInstruction), out float t);
            return space.TransformPoint(points[i - 1] + (points[i] - points[i - 1]) * t);
        }

        public Quaternion GetRotationAtDistance(float distance, EndOfPathInstruction endOfPathInstruction = EndOfPathInstruction.Loop)
        {
            if (points.Length < 2) return space.rotation;
            int i = Segment(Wrap(distance, endOfPathInstruction), out _);
            // The rotation uses only the segment direction and world up, unlike the library, which
            // uses the path's normals.
            return space.rotation * Quaternion.LookRotation(points[i] - points[i - 1], Vector3.up);
        }

        public float GetClosestDistanceAlongPath(Vector3 worldPoint)
        {
            Vector3 p = space.InverseTransformPoint(worldPoint);
            float best = 0, bestSqr = float.MaxValue;
            for (int i = 1; i < points.Length; i++)
            {
                Vector3 segment = points[i] - points[i - 1];
                float t = segment.sqrMagnitude > 0 ? Math.Clamp(Vector3.Dot(p - points[i - 1], segment) / segment.sqrMagnitude, 0, 1) : 0;
                float sqr = (points[i - 1] + segment * t - p).sqrMagnitude;
                if (sqr < bestSqr) { bestSqr = sqr; best = distances[i - 1] + segment.magnitude * t; }
            }
            return best;
        }
    }
}

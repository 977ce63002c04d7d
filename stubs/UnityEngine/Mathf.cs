// Stand-in for Unity's Mathf: the helpers the scripts call.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static float Abs(float value) => Math.Abs(value);
    }
}

// Stand-in for Unity's Time: a fixed step of 0.02 s a frame; the Engine advances it.
namespace UnityEngine
{
    public static class Time
    {
        public const float fixedDeltaTime = 0.02f;
        public static float deltaTime => fixedDeltaTime;
        public static float time => (float)(Engine.frameCount * (double)fixedDeltaTime);
    }
}

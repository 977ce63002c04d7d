// Stand-in for Unity's QueryTriggerInteraction: whether a query sees triggers (UseGlobal and Collide do).
namespace UnityEngine
{
    public enum QueryTriggerInteraction
    {
        UseGlobal,
        Ignore,
        Collide,
    }
}

// Stand-in for Unity's Range attribute: an inspector marker with no effect here.
namespace UnityEngine
{
    [System.AttributeUsage(System.AttributeTargets.Field, AllowMultiple = true)]
    public class RangeAttribute : System.Attribute
    {
        public RangeAttribute(float min, float max) { }
    }
}

// Stand-in for Unity's Min attribute: an inspector marker with no effect here.
namespace UnityEngine
{
    [System.AttributeUsage(System.AttributeTargets.Field, AllowMultiple = true)]
    public class MinAttribute : System.Attribute
    {
        public MinAttribute(float min) { }
    }
}

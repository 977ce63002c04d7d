// Stand-in for Unity's RequireComponent attribute: an inspector marker with no effect here.
namespace UnityEngine
{
    [System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponentAttribute : System.Attribute
    {
        public RequireComponentAttribute(System.Type type) { }
    }
}

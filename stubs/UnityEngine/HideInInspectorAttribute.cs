// Stand-in for Unity's HideInInspector attribute: an inspector marker with no effect here.
namespace UnityEngine
{
    [System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property, AllowMultiple = true)]
    public class HideInInspectorAttribute : System.Attribute
    {
    }
}

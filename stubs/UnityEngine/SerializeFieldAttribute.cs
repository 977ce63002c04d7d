// Stand-in for Unity's SerializeField attribute: marks a field that Instantiate copies.
namespace UnityEngine
{
    [System.AttributeUsage(System.AttributeTargets.Field, AllowMultiple = true)]
    public class SerializeFieldAttribute : System.Attribute
    {
    }
}

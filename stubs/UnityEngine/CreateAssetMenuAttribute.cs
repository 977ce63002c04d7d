// Stand-in for Unity's CreateAssetMenu attribute: an inspector marker with no effect here.
namespace UnityEngine
{
    [System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true)]
    public class CreateAssetMenuAttribute : System.Attribute
    {
        public string menuName { get; set; }
    }
}

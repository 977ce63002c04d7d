// Stand-in for Unity's AnimationClip: a named asset, nothing plays here.
namespace UnityEngine
{
    public class AnimationClip : Object
    {
    }
}

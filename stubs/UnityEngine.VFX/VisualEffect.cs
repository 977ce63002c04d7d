// Stand-in for Unity's VisualEffect: Play shows nothing here (no renderer).
namespace UnityEngine.VFX
{
    public class VisualEffect : Behaviour
    {
        public void Play() { }
    }
}

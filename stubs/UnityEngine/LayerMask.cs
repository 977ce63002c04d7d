// Stand-in for Unity's LayerMask: a bit for each layer.
namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        internal bool Has(int layer) => (value & (1 << layer)) != 0;
    }
}

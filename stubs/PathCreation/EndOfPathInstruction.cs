// Small working replacement for the PathCreation library's EndOfPathInstruction: what a distance past the end means.
namespace PathCreation
{
    public enum EndOfPathInstruction
    {
        Loop,
        Reverse,
        Stop,
    }
}

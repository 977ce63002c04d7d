// Stand-in for Unity's Application: Quit asks the host to end its run after the frame.
namespace UnityEngine
{
    public static class Application
    {
        public static void Quit() => Engine.quitRequested = true;
    }
}

// Stand-in for Unity's Debug: messages go to standard output as lines; lines are not drawn (no renderer).
namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => System.Console.WriteLine(message);
        public static void LogWarning(object message) => System.Console.WriteLine("Warning: " + message);
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
    }
}

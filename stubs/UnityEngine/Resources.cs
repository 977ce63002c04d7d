// Stand-in for Unity's Resources: Load returns the asset the host registered under that name.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>Stand-in's own, for the host: what Unity would read from a Resources folder.</summary>
        public static void Register(string path, Object asset) => assets[path] = asset;

        public static Object Load(string path) => assets.TryGetValue(path, out Object asset) ? asset : null;
    }
}

// Stand-in for Unity's Animator: keeps the parameters and layer weights that are set, readable back; no clips play.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        private readonly HashSet<string> triggers = new HashSet<string>();
        private readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();

        public void SetFloat(string name, float value) => floats[name] = value;
        public void SetInteger(string name, int value) => integers[name] = value;
        public void SetTrigger(string name) => triggers.Add(name);
        public void SetLayerWeight(int layerIndex, float weight) => layerWeights[layerIndex] = weight;

        public float GetFloat(string name) => floats.TryGetValue(name, out float value) ? value : 0f;
        public int GetInteger(string name) => integers.TryGetValue(name, out int value) ? value : 0;
        /// <summary>
        /// Reads the trigger set, which is never cleared here; Unity resets a trigger once a
        /// transition uses it.
        /// </summary>
        public bool GetBool(string name) => triggers.Contains(name);
        public float GetLayerWeight(int layerIndex) => layerWeights.TryGetValue(layerIndex, out float weight) ? weight : 0f;
    }
}

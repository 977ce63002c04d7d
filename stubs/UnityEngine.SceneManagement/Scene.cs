// Stand-in for Unity's Scene: the name of the loaded scene.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; }

        internal Scene(string name) => this.name = name;
    }
}

using UnityEngine.SceneManagement;

public static class Loader
{
    public enum Scene
    {
        MainMenu,
        LoadingScene,
        Sewer
    }

    public static int targetSceneIndex;

    private static Scene targetScene;

    /// <summary>
    /// Loads the loading scene first and only stores the target; the real load happens from the
    /// loading scene.
    /// </summary>
    public static void Load(Scene targetScene)
    {
        Loader.targetScene = targetScene;

        //Load Loading Scene
        SceneManager.LoadScene(Scene.LoadingScene.ToString());
    }

    //Invoke by the loaderCallback script on a "dummy object" in the loading scene,
    //We can't call a coroutine because it is called from the same script it needs to wait for,
    //it would immediately terminate, so instead we have the script on a different "dummy" object
    public static void LoaderCallBack()
    {
        // Uses the enum name as the scene name, so each Scene value must match a scene name in the
        // build exactly.
        SceneManager.LoadScene(targetScene.ToString());
    }

}

/*
 * Drives the example's scenes for the tests. Load starts a scene, Frames holds a key set while
 * running frames, and the other members find the player and enemies or read component state by
 * member name. Held keys and mouse motion persist across Frames calls until changed. The assembly
 * attribute stops xUnit running tests in parallel, since every test shares one engine and one
 * scene.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads the example's scenes and runs frames with keys held, as the start does.</summary>
public static class Play
{
    static Play() => Scenes.Register();

    public static GameObject Player => Scenes.Player;
    public static Player_Controller Controller => Player.GetComponent<Player_Controller>();
    public static Animator PlayerAnimator => Player.GetComponentInChildren<Animator>();

    public static void Load(string scene = "Sewer")
    {
        // Clears any quit flag and mouse motion left by an earlier test. Frames(0) runs no frame
        // and is called only to pass an empty key set to SetHeld.
        Engine.quitRequested = false;
        Input.SetMouse(0, 0);
        Frames(0);
        SceneManager.LoadScene(scene);
        Frames(2);
    }

    public static void Frames(int count, params KeyCode[] keys)
    {
        Input.SetHeld(keys);
        for (int i = 0; i < count; i++) Engine.RunFrame();
    }

    public static GameObject Enemy(string name) => Scenes.Enemies.First(e => e.name == name);

    public static GameObject StillEnemy(string name)
    {
        GameObject enemy = Enemy(name);
        enemy.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
        return enemy;
    }

    /// <summary>Puts the player at a point facing +z and runs a frame so the enemies' triggers see it.</summary>
    public static void PlacePlayer(Vector3 position)
    {
        Player.transform.position = position;
        Frames(1);
    }

    public static T Field<T>(object target, string name) => Inspector.Get<T>(target, name);

    public static int Health(GameObject enemy) => Field<int>(enemy.GetComponentInChildren<ColliderHealth>(), "currentHealth");

    /// <summary>
    /// A bolt that has stuck to a target is kinematic, so it is not counted here.
    /// </summary>
    public static int Flying() => UnityEngine.Object.FindObjectsOfType<Simple_Projectile>().Count(p => !p.GetComponent<Rigidbody>().isKinematic);

    /// <summary>What Debug.Log wrote while the action ran.</summary>
    public static string Log(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        // The console is restored in finally, so an assertion that fails inside the action does
        // not leave output captured.
        try { action(); } finally { Console.SetOut(console); }
        return log.ToString();
    }
}

// The start: plays Unity's part for the game's scripts. Builds the scenes (Scenes), reads commands from standard
// input, runs frames and prints a status line after each command.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // The culture is fixed so that Vector3 values in the status line always use a dot for
        // decimals, whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        SceneManager.LoadScene(Loader.Scene.MainMenu.ToString());
        // The first frame loads the menu, the second wakes it.
        Engine.RunFrame();
        Engine.RunFrame();
        Console.WriteLine(Status());
        string line;
        // The loop stops at the end of input or once the game has asked to quit, even if more
        // lines follow.
        while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
        {
            // Repeated spaces give no empty words, and a blank line runs no frame and prints no
            // status.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            if (words[0] == "mouse" && words.Length == 3)
            {
                // A value that is not a number makes float.Parse throw, which ends the program.
                Input.SetMouse(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
            }
            else if (words[0] == "click" && words.Length == 2)
            {
                // If several buttons share a name, only the first one found is clicked.
                Button button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == words[1]);
                if (button == null) Console.WriteLine("No button named " + words[1]);
                // An unknown button name still runs one frame and prints the status.
                button?.onClick.Invoke();
                Engine.RunFrame();
            }
            else if (int.TryParse(words[0], out int frames))
            {
                List<KeyCode> keys = new List<KeyCode>();
                foreach (string word in words.Skip(1))
                {
                    // An unknown key name is reported and skipped, and the other keys are still
                    // held.
                    if (Enum.TryParse(word, out KeyCode key)) keys.Add(key);
                    else Console.WriteLine("Unknown key " + word);
                }
                Input.SetHeld(keys);
                // The keys stay held for all N frames. The run stops early if the game quits. Zero
                // or a negative count runs no frame but still prints the status.
                for (int i = 0; i < frames && !Engine.quitRequested; i++) Engine.RunFrame();
            }
            else
            {
                Console.WriteLine("Commands: N [keys...] | mouse DX DY | click NAME");
                // The help text is the only command that skips the status line.
                continue;
            }
            Console.WriteLine(Status());
        }
    }

    /// <summary>One line: the frame and scene, and in Sewer the player, each enemy and the flying projectiles.</summary>
    public static string Status()
    {
        string scene = SceneManager.GetActiveScene().name;
        string status = $"[frame {Engine.frameCount} {scene}]";
        if (scene != Loader.Scene.Sewer.ToString()) return status;
        // Until Camera_Ref has set Follow_Camera, the Sewer scripts have not woken, so only
        // "waking" is shown.
        if (Camera_Ref.Follow_Camera == null) return status + " waking";
        GameObject player = Scenes.Player;
        Player_Controller controller = player.GetComponent<Player_Controller>();
        string attack = Inspector.Get<PlayerAttack>(player.GetComponent<Attack_Loadout>(), "equipedAttackID").ToString();
        string camera = Scenes.AimingCamera.activeSelf ? "AIMING" : "FOLLOW";
        status += $" player {player.transform.position} {controller.state} {controller.movementMode} {attack} camera {camera}";
        foreach (GameObject enemy in Scenes.Enemies)
        {
            // A killed enemy stays in the list and compares equal to null, so its components are
            // not read.
            if (enemy == null)
            {
                status += $" | {enemy?.name} gone";
                continue;
            }
            HealthBar bar = enemy.GetComponentInChildren<HealthBar>();
            // The fill is the x scale of the bar's first child, shown with two decimals. An enemy
            // with no HealthBar shows "hidden".
            string fill = bar == null ? "hidden" : bar.transform.GetChild(0).localScale.x.ToString("0.00", CultureInfo.InvariantCulture);
            status += $" | {enemy.name} {enemy.GetComponent<Master_Enemy_StateMachine>().GetState()} {enemy.transform.position} bar {fill}";
        }
        foreach (Crown_Path_Follow_And_Return crown in UnityEngine.Object.FindObjectsOfType<Crown_Path_Follow_And_Return>())
        {
            status += $" | crown {crown.transform.position}";
        }
        // Only projectiles whose Rigidbody is not kinematic count as flying.
        int flying = UnityEngine.Object.FindObjectsOfType<Simple_Projectile>().Count(p => !p.GetComponent<Rigidbody>().isKinematic);
        return status + $" | projectiles {flying}";
    }
}

/*
 * Wires the play button to load the Sewer scene by way of Loader's loading scene, and the quit
 * button to Application.Quit, which has no effect in the editor.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class Main_Menu_UI : MonoBehaviour
{
   [SerializeField] private Button playButton;
   [SerializeField] private Button quitButton;

   private void Awake() {
    playButton.onClick.AddListener(() => {
        Loader.Load(Loader.Scene.Sewer);
    });

    quitButton.onClick.AddListener(() => {
        Application.Quit();
    });
   }
}

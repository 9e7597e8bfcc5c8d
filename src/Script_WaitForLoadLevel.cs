/*
 * Starts loading the menu scene in the background as soon as the splash starts and plays the boot
 * sound. The loaded scene is held back from activating until a four-second timer runs out.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Script_WaitForLoadLevel : MonoBehaviour
{
    private bool isLoadingScene;

    private AsyncOperation loadedScene;

    //if there is no animation attached to this element, there is a timer to force the scene to change!
    private float _levelTimer = 4;

    private void Start()
    {
        loadedScene = SceneManager.LoadSceneAsync("Scene_Menu_Selection");

        // With activation off, the load finishes in the background but the menu does not replace
        // this scene yet.
        loadedScene.allowSceneActivation = false;

        AudioManager.Main.PlayNewSound(AudioManager.SoundType.Bootup);
    }

    private void Update()
    {
        //update timer

        _levelTimer -= Time.deltaTime;

        // The flag makes activation happen once rather than on every frame after the timer
        // expires.
        if (!isLoadingScene && (_levelTimer <= 0))
        {
            isLoadingScene = true;
            LoadMenuSelection();
        }
    }

     


    private void LoadMenuSelection()
    {
        loadedScene.allowSceneActivation = true;
    }
}

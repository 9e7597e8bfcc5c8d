/*
 * Makes a Button load its chosen scene type and play a click sound. If a text is assigned, it also
 * shows that scene type's stored high score.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class Script_Button_LoadSceneAsync : MonoBehaviour
{
    public SceneType sceneToLoad;
    public Text highScoreText;

    // Use this for initialization
    private void Start()
    {
        var sceneManager = Script_SceneManager.getInstance();
        GetComponent<Button>().onClick.AddListener(() =>
        {
            sceneManager.LoadSceneAsync(sceneToLoad);
            AudioManager.Main.PlayNewSound(AudioManager.SoundType.Click);
        });

        // The high score text is optional; buttons without one only load the scene.
        if (highScoreText)
        {
            highScoreText.text = Script_PlayerPrefs.getInstance().getPlayerPrefs(sceneToLoad, PrefsType.HighScore).ToString();
        }
    }
}

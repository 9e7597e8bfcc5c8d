/*
 * Pauses and resumes the game from on-screen buttons or the Escape key. Pausing disables the
 * tagged game buttons, mutes the main camera's audio sources, plays the pause-enter transition,
 * fades the blur in, and tells the game logic. Resuming reverses each of these steps and also puts
 * Time.timeScale back to 1. Other scripts read isPaused to block input while paused.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Script_Game_Button_PauseResume : MonoBehaviour
{
    private const string _animationScreenTransitionPauseEnterName = "anim_screen_transition_pause_enter";
    private const string _animationScreenTransitionPauseExitName = "anim_screen_transition_pause_exit";

    public bool isPaused { get { return _isPause; } }
    
    public GameObject Screen_Game_gameObject;
    public Image Screen_Blur_image;
    
    public Button Button_Resume_button;

    public Button Button_Pause_button;

    public Animation Screens_animation;

    private List<Button> _Screen_Game_interacables;
    private bool _isPause;
    
    private Script_Game_BaseLogic _gameLogic;

    private void Start()
    {
        // This overrides any inspector value with the Animation found upward from the game
        // screen's parent.
        Screens_animation = Screen_Game_gameObject.transform.parent.GetComponentInParent<Animation>();
        
        var _interactables = Screen_Game_gameObject.GetComponentsInChildren<Button>();
        _Screen_Game_interacables = new List<Button>();
        foreach (var interactable in _interactables)
        {
            // Only buttons tagged "Interactable" are toggled during pause; untagged buttons stay
            // usable.
            if (interactable.tag == "Interactable")
            {
                _Screen_Game_interacables.Add(interactable);
            }
        }

        Button_Resume_button.onClick.AddListener(GameResume);
        Button_Pause_button.onClick.AddListener(GamePause);

        _gameLogic = FindObjectOfType<Script_Game_BaseLogic>();
    }
    private void Update()
    {
        // Escape toggles between the two states, based on the current _isPause value.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if(!_isPause)
            {
                GamePause();
            }
            else
            {
                GameResume();
            }

        }
    }

    public void GamePause()
    {
        foreach (var interactable in _Screen_Game_interacables)
        {
            // The chained assignment sets both the raycast target and interactable to false, so
            // the buttons neither receive clicks nor show as active.
            interactable.image.raycastTarget = interactable.interactable = false;
        }

        // Every AudioSource on the main camera is disabled, not just paused, and is re-enabled on
        // resume.
        var allMusic = Camera.main.GetComponents<AudioSource>();
        foreach (var music in allMusic)
        {
            music.enabled = false;
        }

        Screens_animation.Play(_animationScreenTransitionPauseEnterName);

        Button_Pause_button.interactable = Button_Pause_button.image.raycastTarget = false;
        

        AudioManager.Main.PlayNewSound(AudioManager.SoundType.Click);
        

        _isPause = true;
        // The blur fades in over 0.2 s and fades out over 0.5 s on resume.
        Screen_Blur_image.DOFade(1, 0.2f);

        _gameLogic.OnGamePause();
    }
    public void GameResume()
    {
        foreach (var interactable in _Screen_Game_interacables)
        {
            interactable.image.raycastTarget = interactable.interactable = true;
        }

        var allMusic = Camera.main.GetComponents<AudioSource>();
        foreach (var music in allMusic)
        {
            music.enabled = true;
        }

        Button_Pause_button.interactable = Button_Pause_button.image.raycastTarget = true;
        
        Screens_animation.Play(_animationScreenTransitionPauseExitName);

        Time.timeScale = 1;

        AudioManager.Main.PlayNewSound(AudioManager.SoundType.Click);

        _isPause = false;
        Screen_Blur_image.DOFade(0, 0.5f);
        
        _gameLogic.OnGameResume();
    }

}

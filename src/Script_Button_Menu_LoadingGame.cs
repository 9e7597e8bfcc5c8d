/*
 * Runs the countdown shown before a round starts. On Start it finds the game logic and wires the
 * button to play the counter animation. It also bumps a per-scene tutorial counter, and once that
 * counter is high enough it blacks out the screen and starts the countdown on its own. The public
 * methods then play the ready and go sounds, hide the button and black cover, and hand control to
 * the game logic when the counter ends.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Script_Button_Menu_LoadingGame : MonoBehaviour
{

    private const string animationLoadingCounter = "anim_loading_counter";

    private Animator _animator;

    private Script_Game_BaseLogic _logic;

    public Button LoadingButtonButton;

    public GameObject Screen_CounterGameObject;

    public GameObject SolidBlack;
    
    private SceneType _sceneType;
    
    private void Start()
    {
        _animator = GetComponent<Animator>();
        _logic = FindObjectOfType<Script_Game_BaseLogic>();
        
        // If no game logic is found, _sceneType keeps its enum default and the prefs below are
        // keyed on that.
        if(_logic)
            _sceneType = _logic.sceneType;
        
        LoadingButtonButton.onClick.AddListener(() => StartCounterSequence());
        
        var _player = Script_PlayerPrefs.getInstance();
        _player.incrementPlayerPrefs(_sceneType, PrefsType.TutorialCounter);

        // The increment above runs first, so the value read here already counts this visit; once
        // it passes 3 the countdown starts without waiting for a tap.
        if (_player.getPlayerPrefs(_sceneType, PrefsType.TutorialCounter) > 3)
        {
            SolidBlack.SetActive(true);
            StartCounterSequence();
        }

    }
    
    public void OnCounterEnd()
    {
        _logic.OnCounterEnd();
        // The whole counter screen is removed, so this sequence runs once per scene load.
        Destroy(Screen_CounterGameObject);
    }

    public void StartCounterSequence()
    {
        _animator.Play(animationLoadingCounter);
    }

    public void PlaySoundReadyUp()
    {
        AudioManager.Main.PlayNewSound(AudioManager.SoundType.ReadyUp);
    }

    public void PlaySoundGo()
    {
        AudioManager.Main.PlayNewSound(AudioManager.SoundType.Go);
        LoadingButtonButton.gameObject.SetActive(false);
        // The button is hidden here, so a late tap cannot restart the counter.
        _logic.OnAnimationPause();
        SolidBlack.SetActive(false);
    }
}

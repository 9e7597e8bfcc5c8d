/*
 * Timed variant of the tipping scale: it turns off survival mode and starts the tick-tock sound
 * once the game timer reaches 5 seconds or less.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Script_TippingScaleBase_LevelData))]
public class Script_TippingScaleTimer : Script_TippingScaleBase
{

    private void Awake()
    {
        OnAwake(SceneType.Game_TippingScaleTimer);
        _isSurvival = false;
    }

    private void Start()
    {
        OnStart("anim_scale_onEnter");
    }

    private void Update()
    {
        OnUpdate();

        // The flag makes the sound start only once per run instead of on every frame under 5
        // seconds.
        if (!_isPlayingSoundTickTock && _gameTimer <= 5)
        {
            AudioManager.Main.PlayNewSound(AudioManager.SoundType.Ticktock, true);
            _isPlayingSoundTickTock = true;
        }
    }

    private void Destroy()
    {
        OnDestroy();
    }
}

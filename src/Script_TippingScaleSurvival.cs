/*
 * Survival variant of the tipping scale: it routes Unity's lifecycle calls into the shared base
 * logic and fades a life icon on each wrong answer.
 */
using DG.Tweening;
using UnityEngine;

[RequireComponent(typeof(Script_TippingScaleBase_LevelData))]
public class Script_TippingScaleSurvival : Script_TippingScaleBase
{
    
    private void Awake()
    {
        OnAwake(SceneType.Game_TippingScaleSurvival);
    }

    private void Start()
    {
        OnStart("anim_scale_onEnter");
    }

    private void Update()
    {
        OnUpdate();
    }

    private void Destroy()
    {
        OnDestroy();
    }
    
    public override void OnGameStarted()
    {
        base.OnGameStarted();
    }

    public override void OnPlayerWrong()
    {
        base.OnPlayerWrong();
        
        // The icon at index _playerLives, as left by the base handler, is faded out over 0.5 s.
        LivesImages[_playerLives].DOFade(0, 0.5f);
    }
}

/*
 * Base logic for the tipping-scale modes, where the player drops one of three answer tokens
 * (greater, lower, equal) on the drop zone. OnAwake collects every draggable token. CreateEquation
 * reactivates the tokens, picks the relation for the round, fills both equation texts and returns
 * the tokens to their slots. CheckEquation locks all tokens and parks the chosen one on the drop
 * zone. It then records the token's type as the answer, plays a sonar pulse, and scores through
 * CalculatePlayerScore, which first plays the scale animation.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Script_TippingScaleBase : Script_Game_BaseLogic
{
    public enum TippingScaleSolutionType
    {
        Greater,
        Lower,
        Equal
    }

    public Text playerStreakText;
    public Text equation1Text, equation2Text;

    public Image dropSonarImage;

    private Script_Draggable[] draggableButtons;

    protected override void OnAwake(SceneType gtype)
    {
        base.OnAwake(gtype);
        
        Input.multiTouchEnabled = false;
        
        draggableButtons = FindObjectsOfType<Script_Draggable>();
    }

    public override void OnCounterEnd()
    {
        base.OnCounterEnd();
        // The first equation is made only when the countdown ends, so players cannot drop tokens
        // beforehand.
        CreateEquation();
        
        gameAnimator.speed = 1;
    }

    public override void OnGameStarted()
    {
        base.OnGameStarted();
    }

    public override void CreateEquation()
    {
        base.CreateEquation();

        foreach (var _draggable in draggableButtons)
        {
            _draggable.RaycastTargetEnable();
        }
        
        // The relation is chosen first and the numbers are built to match it, so _currentSolution
        // is directly the index of the correct token type.
        _currentSolution = Random.Range(0, 3);
        
        // This is playerLevel or playerLevel + 1, clamped to the last entry in levels.
        var _levelIndex = Random.Range(playerLevel, playerLevel + 2);
        
        var _script = (Script_TippingScaleBase_LevelData) _levelData;
        
        if (_levelIndex >= _script.levels.Count)
        {
            _levelIndex = _script.levels.Count - 1;
        }
        
        var _minValue = _script.levels[_levelIndex].minValue;
        var _maxValue = _script.levels[_levelIndex].maxValue;
        var _range = _script.levels[_levelIndex].rangeForOtherEquation;

        var _numbers = CreateNumbers((TippingScaleSolutionType) _currentSolution, _minValue, _maxValue, _range);

        equation1Text.text = GetEquationOfInteger(_numbers[0], _script.levels[_levelIndex].operationEquation1);
        equation2Text.text = GetEquationOfInteger(_numbers[1], _script.levels[_levelIndex].operationEquation2);

        for (int i = 0; i < draggableButtons.Length; i++)
        {
            draggableButtons[i].ResetPosition();
        }
    }

    public void PlayMidScaleAnimation()
    {
        string _animToPlay = string.Empty;
        // The clip is chosen by the correct relation for the round, not by the player's answer.
        switch ((TippingScaleSolutionType) _currentSolution)
        {
            case TippingScaleSolutionType.Greater:
                _animToPlay = "anim_scale_lesser";
                break;
            case TippingScaleSolutionType.Lower:
                _animToPlay = "anim_scale_greater";
                break;
            case TippingScaleSolutionType.Equal:
                _animToPlay = "anim_scale_equals";
                break;
        }
        
        if(_animToPlay != string.Empty)
            gameAnimator.Play(_animToPlay);
    }

    protected override void UpdatePlayerScore()
    {
        base.UpdatePlayerScore();
    }

    public void CheckEquation(Script_Draggable draggedButton)
    {
        // All tokens are locked so no second answer can be given until CreateEquation re-enables
        // them.
        foreach (var _dr in draggableButtons)
        {
            _dr.RaycastTargetDisable();
        }
        
        // Clearing this stops the OnEndDrag that follows from snapping the token back.
        draggedButton.isDragged = false;
        draggedButton.transform.position = Script_DropZone.DROP_POSITION;
        
        _playerSolution = (int) draggedButton.type;
        
        // The pulse restarts at full opacity and zero scale, then fades out over 0.4 s while
        // growing to 4x with an overshoot.
        dropSonarImage.color = new Vector4(1, 1, 1, 1);
        dropSonarImage.transform.localScale = new Vector3(0, 0, 0);
        
        dropSonarImage.DOFade(0 , 0.4f);
        dropSonarImage.transform.DOScale(new Vector3(4, 4, 4), 0.4f).SetEase(Ease.OutBack);

        
        CalculatePlayerScore();
    }
    
    
    

    protected override void CalculatePlayerScore()
    {
        PlayMidScaleAnimation();
       
        base.CalculatePlayerScore();
    }
}

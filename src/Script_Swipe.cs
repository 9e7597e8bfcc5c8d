using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[RequireComponent(typeof(Script_TippingScaleBase_LevelData))]
public class Script_Swipe : Script_Game_BaseLogic
{
    private float _swipeDistance;
    
    public Transform EquationTransform;
    
    public Text EquationLeftText, EquationSignText, EquationRightText;
    public Text Text_Yes, Text_No;
    public Image Gradient_Yes, Gradient_No;

    private Color gradientColor;
    private Color yesNoTextColor;

    public RectTransform machineryCircle1RectTransform, machineryCircle2RectTransform;

    private SwipeDirection _swipeDirection;
    private enum SwipeDirection
    {
        None,
        Right,
        Left
    }

    public enum SwipeSolutionType
    {
        Correct,
        Wrong
    }

    private Vector2 touchStartPos, touchEndPos;

    public Button ButtonYesButton, ButtonNoButton;

    private bool _isSwipeAllowed;
    
    private Vector3 _equationStartLocalPos;

    private RectTransform _canvasRect;

    private float _distanceFromEquation;

    private Script_Game_Button_PauseResume _pauseScript;

    private void Awake()
    {
        OnAwake(SceneType.Game_Swipe);
        
        // Only one touch is tracked, so GetTouch(0) below is always the finger doing the swipe.
        Input.multiTouchEnabled = false;
    }

    private void Start()
    {
        OnStart("anim_swipe_onEnter");
        
        ButtonYesButton.onClick.AddListener(OnYesClick);
        ButtonNoButton.onClick.AddListener(OnNoClick);

        _equationStartLocalPos = EquationTransform.localPosition;

        var canvas = FindObjectOfType<Canvas>();
        _canvasRect = canvas.GetComponent<RectTransform>();

        // The threshold is 20% of the canvas width in screen pixels. For example, a 1080-wide
        // canvas at scale factor 1 gives 216 px.
        _swipeDistance = _canvasRect.sizeDelta.x * 0.2f * canvas.scaleFactor;

        // The colour is read once from Gradient_Yes and reused for both gradients, with only its
        // alpha changed.
        gradientColor = Gradient_Yes.color;

        yesNoTextColor = new Color32(234, 103, 83, 255);

        _pauseScript = FindObjectOfType<Script_Game_Button_PauseResume>();

    }

    private void Update()
    {
        OnUpdate();
        
        // Input is ignored before the game starts, while paused, and between answering and the
        // next equation.
        if (_hasGameStarted && _pauseScript.isPaused == false && _isSwipeAllowed)
        {
            //handling fake touch for editor
            if (Input.touchCount > 0)
            {
                var _touch = Input.GetTouch(0);
                HandleTouch(_touch.position, _touch.phase);
            }
            else
            {
                if (Input.GetMouseButtonDown(0))
                {
                    // On the press frame GetMouseButton is also true, so Began and then Moved both
                    // run in the same frame.
                    HandleTouch(Input.mousePosition, TouchPhase.Began);
                }

                if (Input.GetMouseButton(0))
                {
                    HandleTouch(Input.mousePosition, TouchPhase.Moved);
                }

                if (Input.GetMouseButtonUp(0))
                {
                    // Mouse release is reported as Canceled, which HandleTouch treats the same as
                    // Ended.
                    HandleTouch(Input.mousePosition, TouchPhase.Canceled);
                }
            }
        }
    }

    private void HandleTouch(Vector3 touchPosition, TouchPhase touchPhase)
    {
        //happens one time when player press mouse button
        if (touchPhase == TouchPhase.Began)
        {
            touchStartPos = touchPosition;
            touchEndPos = touchPosition;

            // The offset between finger and equation is stored so the equation keeps its grab
            // point instead of jumping under the finger.
            _distanceFromEquation = touchStartPos.x - EquationTransform.position.x;
        }

        //works in player move finger
        if (touchPhase == TouchPhase.Moved)
        {
            touchEndPos = touchPosition;

            // A positive value means the finger moved left. For example, a start of 500 and a
            // current position of 250 gives 250, which is past a 216 threshold, so the direction
            // is Left (answer No).
            var _swipe = touchStartPos.x - touchEndPos.x;

            if (_swipe > _swipeDistance)
            {
                _swipeDirection = SwipeDirection.Left;
            }
            else if (_swipe < -_swipeDistance)
            {
                _swipeDirection = SwipeDirection.Right;
            }
            else
            {
                _swipeDirection = SwipeDirection.None;
            }

            var _newPos = EquationTransform.position;
            _newPos.x = touchEndPos.x - _distanceFromEquation;
            EquationTransform.position = _newPos;

            // The finger's x position in pixels is used as the angle in degrees; it is reduced
            // modulo 360 only above 360.
            var _rotation = touchEndPos.x;
            if (_rotation > 360)
            {
                _rotation %= 360;
            }

            var _quaternion = Quaternion.Euler(0, 0, -_rotation);

                // The slerp by Time.deltaTime * 10 eases the circles toward the target angle
                // instead of snapping there.
                machineryCircle1RectTransform.rotation = Quaternion.Slerp( machineryCircle1RectTransform.rotation,
                    _quaternion, Time.deltaTime * 10);
                machineryCircle2RectTransform.rotation = Quaternion.Slerp(machineryCircle2RectTransform.rotation,
                    _quaternion, Time.deltaTime * 10);
           
            
            // Tint opacity grows with swipe length and is fully opaque at 255 px; values above 1
            // act as full.
            gradientColor.a = Mathf.Abs(_swipe) / 255;
            yesNoTextColor.a = Mathf.Abs(_swipe) / 255;
            
            // A right swipe tints Yes. Zero or a left swipe tints No, and at zero the alpha is 0.
            if (_swipe < 0)
            {
                Gradient_Yes.color = gradientColor;
                Text_Yes.color = yesNoTextColor;
            }
            else
            {
                Gradient_No.color = gradientColor;
                Text_No.color = yesNoTextColor;
            }
        }

        //available when player release finger or mouse button, and in disabled moment (example when its too fast swipe)
        if (touchPhase == TouchPhase.Ended || touchPhase == TouchPhase.Canceled)
        {
            ResetGradientColors();
            
            // Direction comes from the last Moved frame, so pulling back inside the threshold
            // before release cancels the answer.
            switch (_swipeDirection)
            {
                case SwipeDirection.None:
                    ResetEquationPosition();
                    break;
                case SwipeDirection.Left:
                    OnNoClick();
                    break;
                case SwipeDirection.Right:
                    OnYesClick();
                    break;
            }
        }
    }

    private void Destroy()
    {
        OnDestroy();
    }

    public override void OnGameStarted()
    {
        base.OnGameStarted();
        
        CreateEquation();
    }

    public override void CreateEquation()
    {
        base.CreateEquation();
        
        // 0 means the shown sign is the real relation and 1 means it is a wrong one. Yes records 0
        // and No records 1 to match.
        _currentSolution = Random.Range(0, 2);
        
        // The integer Random.Range excludes its maximum, so this is playerLevel or playerLevel +
        // 1, clamped below to the last defined level.
        var _levelIndex = Random.Range(playerLevel, playerLevel + 2);
        
        var _script = (Script_TippingScaleBase_LevelData) _levelData;
        
        if (_levelIndex >= _script.levels.Count)
        {
            _levelIndex = _script.levels.Count - 1;
        }
        
        var _minValue = _script.levels[_levelIndex].minValue;
        var _maxValue = _script.levels[_levelIndex].maxValue;
        var _range = _script.levels[_levelIndex].rangeForOtherEquation;
        // The relation the two numbers actually have: 0 Greater, 1 Lower, 2 Equal.
        var _equationType = (Script_TippingScaleBase.TippingScaleSolutionType) Random.Range(0, 3);

        var _numbers = CreateNumbers(_equationType, _minValue, _maxValue, _range);

        var _eqLeft = GetEquationOfInteger(_numbers[0], _script.levels[_levelIndex].operationEquation1);
        var _eqRight = GetEquationOfInteger(_numbers[1], _script.levels[_levelIndex].operationEquation2);
        var _eqSign = string.Empty;
        
        var _solutionType = _equationType;

        if (_currentSolution == 1)
        {
            // For a false statement, the shown sign is one of the two relations that are not the
            // real one. For example, when the real relation is Equal (2), the pool is {0, 1} and
            // the sign shown is ">" or "<".
            List<int> _pool = new List<int>();
            for (int i = 0; i < 3; i++)
            {
                if ((int)_equationType != i)
                {
                    _pool.Add(i);
                }
            }

            _solutionType = (Script_TippingScaleBase.TippingScaleSolutionType) _pool[Random.Range(0, 2)];
        }
        
        switch (_solutionType)
        {
            case Script_TippingScaleBase.TippingScaleSolutionType.Greater:
                _eqSign = ">";
                break;
            case Script_TippingScaleBase.TippingScaleSolutionType.Lower:
                _eqSign = "<";
                break;
            case Script_TippingScaleBase.TippingScaleSolutionType.Equal:
                _eqSign = "=";
                break;
        }

        ResetEquationPosition();
        EquationLeftText.text = _eqLeft;
        EquationSignText.text = _eqSign;
        EquationRightText.text = _eqRight;

        // Swiping is turned back on only after a fresh equation is shown.
        _isSwipeAllowed = true;
    }

    protected override void CalculatePlayerScore()
    {
        // Input is locked and all swipe state is cleared before scoring, so a held finger cannot
        // answer twice.
        _isSwipeAllowed = false;

        _swipeDirection = SwipeDirection.None;
        
        touchStartPos = Vector2.zero;
        touchEndPos = Vector2.zero;

        EquationSignText.text = EquationRightText.text = EquationLeftText.text = string.Empty;
        
        
        gameAnimator.Play("anim_swipe_onSwipe");
        
        base.CalculatePlayerScore();
    }

    private void OnYesClick()
    {
        _playerSolution = 0;

        CalculatePlayerScore();
    }

    private void OnNoClick()
    {
        _playerSolution = 1;

        CalculatePlayerScore();
    }

    public override void OnPlayerWrong()
    {
        base.OnPlayerWrong();
    }

    private void ResetEquationPosition()
    {
        EquationTransform.localPosition = _equationStartLocalPos;
    }

    private void ResetGradientColors()
    {
        Text_Yes.DOColor(Color.clear, 0.2f);
        Text_No.DOColor(Color.clear, 0.2f);
        
        Gradient_Yes.DOColor(Color.clear, 0.2f);
        Gradient_No.DOColor(Color.clear, 0.2f);
    }
}

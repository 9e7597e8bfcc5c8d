/*
 * Runs the measurement minigame. The player drags a line up a vertical scale whose height maps to
 * values 0–50 and releases it to answer the target that the equation text shows as an expression.
 * On release the timers pause, markers show the accepted range of target ±2, and the water rises
 * to the target. The answer is then checked and scored through the base logic. Dragging and the
 * base countdown both run only while isDragAllowed is true, from each new equation until release.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Script_Measurement : Script_Game_BaseLogic
{
  [SerializeField]
  public Text EqautionText;

  // Set this manually in unity editor
  // This is measured from the scale lines game object. From top to bottom
  [SerializeField]
  public Transform ScaleTopPos;
  [SerializeField]
  public Transform ScaleBotPos;

  // Handle lines transform
  // Water level transform

  [SerializeField]
  public Transform LineTransform;

  [SerializeField]
  public Transform WaterLevel;

  [SerializeField]
  public Text playerSolutionText;

  [SerializeField]
  public Text currentSolutionMinText;
  [SerializeField]
  public Text currentSolutionMaxText;

  [SerializeField]
  public Transform ApproxRangeLine;

  [SerializeField]
  public GameObject approxText;

  // Private Variables
  private int playerSolution;

  /// <summary>
  /// The value at the top of the scale; the scale maps positions linearly from 0 at the bottom to
  /// this value.
  /// </summary>
  private const float _highestSolutionMaxValue = 50;

  /// <summary>
  /// Answers within this distance of the target are accepted as correct.
  /// </summary>
  const int approxRange = 2;

  private float _maxHeightDistance;
  private Vector3 _posHolder;

  // Boolean

  public bool isDragAllowed = false;

  /// <summary>
  /// Set once a touch lands on the scale, so a release only submits an answer after a real drag.
  /// </summary>
  private bool _hasTouchScaleArea = false;

  // Pause script
  Script_Game_Button_PauseResume _pauseScript;

  #region Main
  private void Awake()
  {
    // OnAwake runs in Awake so the level data is loaded before any Start.
    OnAwake(SceneType.Game_Measurement);

    // Disable multiTouch
    Input.multiTouchEnabled = false;
  }
  // Use this for initialization
  private void Start()
  {
    OnStart("anim_measurement_onEnter");

    _pauseScript = FindObjectOfType<Script_Game_Button_PauseResume>();

    _maxHeightDistance = ScaleTopPos.position.y - ScaleBotPos.position.y;
  }

  // Update is called once per frame
  private void Update()
  {
    // OnUpdate is only called here, so the round and speed timers also stop while an answer is
    // being revealed.
    if (isDragAllowed)
    {
      OnUpdate();

      #region
      // Touch input takes priority. With the mouse, the press frame sends both Began and Moved
      // because GetMouseButton is also true then.
      if (Input.touchCount > 0 && _pauseScript.isPaused == false)
      {
        var touch = Input.GetTouch(0);
        HandleTouch(touch.position, touch.phase);
      }
      else if (_pauseScript.isPaused == false)
      {
        if (Input.GetMouseButtonDown(0))
          HandleTouch(Input.mousePosition, TouchPhase.Began);

        if (Input.GetMouseButton(0))
          HandleTouch(Input.mousePosition, TouchPhase.Moved);

        if (Input.GetMouseButtonUp(0))
          HandleTouch(Input.mousePosition, TouchPhase.Ended);
      }
      #endregion
    }
  }
  #endregion

  private void Destroy()
  {
    OnDestroy();
  }

  #region Implementations

  public override void OnGameStarted()
  {
    base.OnGameStarted();

    CreateEquation();
  }

  public override void CreateEquation()
  {
    base.CreateEquation();

    // Now what we need is a random integer, randomly select the integers
    // And the another text to represent the solution
    int levelSelection = UnityEngine.Random.Range(playerLevel, playerLevel + 2);

    // Random.Range excludes the max, so the level is playerLevel or playerLevel + 1, capped at the
    // last entry. With 4 levels and playerLevel 3, index 4 becomes 3.
    Script_Measurement_LevelData script = (Script_Measurement_LevelData)_levelData;
    if (levelSelection >= script.levels.Count)
    {
      levelSelection = script.levels.Count - 1;
    }
    Script_Measurement_LevelData.Level level = script.levels[levelSelection];
    int minValue = level.minValue;
    int maxValue = level.maxValue;

    // Adding 1 makes maxValue reachable.
    _currentSolution = UnityEngine.Random.Range(minValue, maxValue + 1);

    EqautionText.text = GetEquationOfInteger(_currentSolution, level.operation);

    isDragAllowed = true;
  }

  public void CheckEquation(int playerSolution)
  {
    // The raw answer is set first; an answer inside the range then overwrites it with the exact
    // target, so the base equality test counts it correct. With target 23, 25 passes and 26 fails.
    _playerSolution = playerSolution;

    // Check if solutions are aproximate
    if ((playerSolution <= _currentSolution + approxRange) && (playerSolution >= _currentSolution - approxRange))
    {
      _playerSolution = _currentSolution;
    }

    CalculatePlayerScore();
  }

  protected override void CalculatePlayerScore()
  {
    // This also runs when the base logic times out a question, so the scale visuals are reset then
    // too.
    gameAnimator.Play("anim_measurement_onSolving");

    // Reset Water level
    WaterLevel.DOMoveY(ScaleBotPos.position.y, 0.3f, true);

    playerSolutionText.text = "";

    approxText.SetActive(false);

    // Reset Arrow level
    Vector3 linePosition = LineTransform.position;
    linePosition.y = ScaleBotPos.position.y;
    LineTransform.position = linePosition;

    // Reset Solution Marker
    ApproxRangeLine.gameObject.SetActive(false);
    currentSolutionMinText.gameObject.SetActive(false);
    currentSolutionMaxText.gameObject.SetActive(false);

    base.CalculatePlayerScore();
  }
  #endregion

  #region Methods

  private void HandleTouch(Vector3 touchPos, TouchPhase touch)
  {
    switch (touch)
    {
      case TouchPhase.Began:
      case TouchPhase.Moved:
        // Only presses below the top marker move the line, and the line is then kept between the
        // bottom and top markers.
        if (touchPos.y < ScaleTopPos.position.y)
        {
          _posHolder = LineTransform.position;

          _posHolder.y = touchPos.y;

          if (_posHolder.y > ScaleBotPos.transform.position.y + _maxHeightDistance)
          {
            _posHolder.y = ScaleBotPos.transform.position.y + _maxHeightDistance;
          }

          if (_posHolder.y < ScaleBotPos.transform.position.y)
          {
            _posHolder.y = ScaleBotPos.transform.position.y;
          }

          LineTransform.position = _posHolder;

          // Converts height to a value, e.g. bottom 100, height 500 and line at 345 give
          // 245·50/500 = 24.5, rounded up to 25.
          float result = (_posHolder.y - ScaleBotPos.transform.position.y) * _highestSolutionMaxValue / _maxHeightDistance;

          playerSolution = Mathf.CeilToInt(result);

          playerSolutionText.text = "" + playerSolution;

          _hasTouchScaleArea = true;

          approxText.SetActive(true);

        }
        break;

      case TouchPhase.Ended:
        if (_hasTouchScaleArea)
        {
          // Stops further drags and, through Update, the countdown until the next equation.
          isDragAllowed = false;

          _hasTouchScaleArea = false;

          foreach (var piece in _gameBackgroundTimers)
          {
            piece.Pause();
          }

          // Transition
          Sequence sequence = DOTween.Sequence();

          // Places the min and max labels at target ±2 and the range line at the target before the
          // water moves.
          sequence.AppendCallback(() => {

            Vector3 tempPosHolder = currentSolutionMinText.transform.position;
            tempPosHolder.y = getSolutionHeightOnScale(_currentSolution - approxRange);
            currentSolutionMinText.transform.position = tempPosHolder;
            currentSolutionMinText.text = "" + (_currentSolution - approxRange);


            tempPosHolder = currentSolutionMaxText.transform.position;
            tempPosHolder.y = getSolutionHeightOnScale(_currentSolution + approxRange);
            currentSolutionMaxText.transform.position = tempPosHolder;
            currentSolutionMaxText.text = "" + (_currentSolution + approxRange);

            tempPosHolder = ApproxRangeLine.position;
            tempPosHolder.y = getSolutionHeightOnScale(_currentSolution);
            ApproxRangeLine.position = tempPosHolder;
            ApproxRangeLine.gameObject.SetActive(true);

            currentSolutionMinText.gameObject.SetActive(true);
            currentSolutionMaxText.gameObject.SetActive(true);
          });

          // The water rises to the target over 0.5 s and waits 0.3 s before the answer is scored.
          sequence.Append(WaterLevel.DOMoveY(getSolutionHeightOnScale(_currentSolution), 0.5f, true));
          sequence.AppendInterval(0.3f);
          sequence.AppendCallback(() =>
          {
            CheckEquation(playerSolution);
          });

          sequence.Play();
        }
        break;

      default:
        break;
    }
  }

  private float getSolutionHeightOnScale(float pointOnScale)
  {
    // Inverse of the touch mapping: with bottom 100 and height 500, value 25 sits at 100 +
    // 25·500/50 = 350.
    return (ScaleBotPos.position.y + (pointOnScale * _maxHeightDistance / _highestSolutionMaxValue));
  }
  #endregion
}

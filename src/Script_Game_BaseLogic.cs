/*
 * Shared round logic for the minigame scenes. A subclass calls OnAwake, OnStart and OnUpdate from
 * its own Unity callbacks; OnAwake copies lives, timers and score values from the scene's level
 * data, and OnStart collects the background timers and camera colours. Once OnGameStarted sets the
 * started flag, each frame lowers the answer and round timers. A subclass sets _currentSolution,
 * then _playerSolution, and calls CalculatePlayerScore, which branches to OnPlayerCorrect or
 * OnPlayerWrong, shows the score, and restarts the timers. The game ends through OnGameOver, which
 * loads the next scene with the totals, when lives run out or the round time expires.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Script_Game_BaseLogic : MonoBehaviour
{
  #region Constants
  protected const string animSignCorrect = "anim_sign_correct";
  protected const string animSignWrong = "anim_sign_wrong";
  #endregion

  #region Public Variables
  public int playerLevel;
  public bool customPlayerLevel = false;
  public bool resetData = false;

  // UI Variables
  public Text playerScoreText;

  public Animator gameAnimator;

  public Animator animatorSignCorrect;
  public GameObject quickResponseObject;
  public Animator animatorSignWrong;

  public Animator animatorStreak;

  public GameObject StreakObject;

  public Image[] LivesImages;
  #endregion

  #region Protected Variables
  /// <summary>
  /// Replaced by the level data's lives in OnAwake.
  /// </summary>
  protected int _playerLives = 3;
  protected int _playerScore;
  protected int _playerPreviousScore;
  protected int _playerStreak;
  protected int _playerScoreTotalStreak;
  protected int _playerScoreTotalSpeed;
  protected int _playerSolution;
  protected int _currentSolution;
  /// <summary>
  /// Counts questions shown; CreateEquation raises it, and its value is stored in _playerMistakes
  /// for each wrong answer.
  /// </summary>
  protected int _playerQuesitonTotal;
  protected int _scoreOnCorrect;
  protected int _scoreSpeedBonus;
  protected int _scorePerStreakBonus;

  protected List<int> _playerMistakes = new List<int>();

  // Booleans
  protected bool _wasLastSolutionCorrect;
  protected bool _isLoadingScene;
  protected bool _isPlayingSoundTickTock;
  /// <summary>
  /// When true, a timeout counts as a wrong answer while lives remain, wrong answers cost a life,
  /// and each answer resets the round timer.
  /// </summary>
  protected bool _isSurvival = true;
  protected bool _hasGameStarted;

  // Float
  protected float _scoreSpeedTimer;
  /// <summary>
  /// Seconds left in the round; background timers read it through gameTimer when they start.
  /// </summary>
  protected float _gameTimer;

  // Camera
  protected Camera _mainCamera;

  // List
  protected Script_Game_LevelData _levelData;

  protected Script_Game_BackgroundTimer[] _gameBackgroundTimers;
  protected Script_PlayerPrefs _playerPrefs;
  protected Script_SceneManager _sceneManager;

  protected SceneType _sceneType;

  #endregion

  #region Private Vairables

  // Colors
  private Color _cameraColorStart;
  private Color _cameraColorCorrect;
  private Color _cameraColorWrong;

  /// <summary>
  /// Score thresholds indexed by level, read from player prefs in OnStart and scanned in
  /// OnPlayerCorrect.
  /// </summary>
  private int[] _scoreRequiredToLevel;

  #endregion

  #region Encapsulate  
  public float gameTimer
  {
    get { return _gameTimer; }
  }

  public SceneType sceneType
  {
    get { return _sceneType; }
  }
  #endregion


  /// <summary>
  /// State name from OnStart that OnAnimationPause plays with the animator frozen.
  /// </summary>
  private string gameAnimationOnEnterName = "";

  // Awake method
  protected virtual void OnAwake(SceneType tGameType)
  {
    _sceneType = tGameType;

    // Get ref
    _playerPrefs = Script_PlayerPrefs.getInstance();
    _sceneManager = Script_SceneManager.getInstance();

    // Debgging
    if ((Script_PlayerPrefs.getInstance().isDebugMode) && resetData)
    {
      // Clears all saved prefs, only when debug mode is on and resetData is set in the inspector.
      PlayerPrefs.DeleteAll();
    }

    // Subclasses cast this to their own level-data type, so the scene must hold a matching
    // component.
    _levelData = FindObjectOfType<Script_Game_LevelData>();

    _playerLives = _levelData.lives;
    _scoreSpeedTimer = _levelData.scoreSpeedTimer;
    _gameTimer = _levelData.timer;
    _scorePerStreakBonus = _levelData.scorePerStreak;
    _scoreOnCorrect = _levelData.scoreCorrect;
    _scoreSpeedBonus = _levelData.scoreSpeed;
  }

  // Start method
  protected virtual void OnStart(string onEnterAnimation)
  {
    gameAnimationOnEnterName = onEnterAnimation;
    // Play on these timers is called from OnGameStarted and CalculatePlayerScore; before OnStart
    // the array is null and iterating it would throw.
    _gameBackgroundTimers = FindObjectsOfType<Script_Game_BackgroundTimer>();

    _scoreRequiredToLevel = Script_PlayerPrefs.getInstance().ScoreRequiredToLevel;

    _mainCamera = Camera.main;
    _cameraColorStart = _mainCamera.backgroundColor;
    _cameraColorCorrect = new Color32(46, 204, 113, 1);
    _cameraColorWrong = new Color32(246, 71, 71, 1);
  }

  // Update method
  protected virtual void OnUpdate()
  {
    // Timers only count down after OnGameStarted.
    if(_hasGameStarted)
    {
      OnUpdateTimer();
      OnTimerOver();
    }
  }
  protected virtual void OnUpdateTimer()
  {
    // Once _scoreSpeedTimer falls below zero, a correct answer no longer earns the speed bonus.
    _scoreSpeedTimer -= Time.deltaTime;
    _gameTimer -= Time.deltaTime;
  }

  protected virtual void OnDestroy()
  {
    Time.timeScale = 1;
  }

  protected virtual void OnTimerOver()
  {
    // On timeout in survival with lives left, _currentSolution + 100 never equals
    // _currentSolution, so the answer is scored wrong and costs a life. CalculatePlayerScore then
    // refills _gameTimer, so this branch runs once per timeout. Otherwise the scene load starts
    // once, guarded by _isLoadingScene.
    if (_gameTimer <= 0)
    {
      bool isGameOver = true;

      if (_isSurvival && _playerLives > 0)
      {
        _playerSolution = _currentSolution + 100; // Pass a random number that isn't definitely not correct
        CalculatePlayerScore();

        isGameOver = false;
      }
      

      if (isGameOver && !_isLoadingScene)
      {        
        OnGameOver();
				_isLoadingScene = true;
      }
    }
  }

  // Virtual method stuff
  protected virtual void CalculatePlayerScore()
  {
    _playerPreviousScore = _playerScore;

    // If solution is correct
    if (_playerSolution == _currentSolution)
    {
      OnPlayerCorrect();
    }
    // Solution is wrong
    else
    {
      OnPlayerWrong();
    }

    UpdatePlayerScore();

    // The speed window restarts for each question.
    _scoreSpeedTimer = _levelData.scoreSpeedTimer;

    // Reset timer
    if (_isSurvival)
    {
      _gameTimer = _levelData.timer;

      foreach (var x in _gameBackgroundTimers)
      {
        x.Play();
      }
    }
  }
  #region Game Events
  public virtual void OnAnimationPause()
  {
    // The enter animation stays frozen at speed 0 until OnCounterEnd sets speed back to 1.
    gameAnimator.Play(gameAnimationOnEnterName);
    gameAnimator.speed = 0;
  }

  public virtual void OnCounterEnd()
  {
    gameAnimator.speed = 1;
  }
  public virtual void OnGamePause()
  {

  }
  public virtual void OnGameResume()
  {

  }
  public virtual void OnGameStarted()
  {
    _hasGameStarted = true;

    foreach (var x in _gameBackgroundTimers)
    {
      x.Play();
    }
  }
  #endregion
  protected virtual void OnGameOver()
  {
    // Sends the final score, bonus totals, question count and mistaken question numbers to the
    // scene loader.
    _sceneManager.LoadSceneAsync(sceneType,
      _playerScore,
      _playerScoreTotalSpeed,
      _playerScoreTotalStreak,
      _playerQuesitonTotal,
      _playerMistakes);
  }

  #region Basic Methods
  /// <summary>
  /// Returns [value1, value2]. Int Random.Range excludes the max, so Greater gives value1 from
  /// value2+1 to value2+range-1. With min 1, max 10 and range 5, value2 is 1–9 and value1 exceeds
  /// it by 1–4. Lower swaps the roles and Equal copies the value. An unmatched type returns [0, 0].
  /// </summary>
  public List<int> CreateNumbers(Script_TippingScaleBase.TippingScaleSolutionType sType, int minValue, int maxValue, int rangeForOtherEquation)
  {
    List<int> _values = new List<int>();
    int value1 = 0;
    int value2 = 0;

    switch (sType)
    {
      case Script_TippingScaleBase.TippingScaleSolutionType.Greater:
        {
          value2 = UnityEngine.Random.Range(minValue, maxValue);
          value1 = UnityEngine.Random.Range(value2 + 1, value2 + rangeForOtherEquation);
        }

        break;

      case Script_TippingScaleBase.TippingScaleSolutionType.Lower:
        {
          value1 = UnityEngine.Random.Range(minValue, maxValue);
          value2 = UnityEngine.Random.Range(value1 + 1, value1 + rangeForOtherEquation);
        }
        break;

      case Script_TippingScaleBase.TippingScaleSolutionType.Equal:
        {
          value1 = UnityEngine.Random.Range(minValue, maxValue);
          value2 = value1;
        }
        break;

      default:
        break;
    }

    _values.Add(value1);
    _values.Add(value2);

    return _values;
  }

  /// <summary>
  /// Builds an expression string that evaluates to aNumber. Addition turns 7 into e.g. "3 + 4".
  /// Subtraction picks a minuend from aNumber to 2·aNumber−1, e.g. "10 - 3". Multiplication picks a
  /// listed prime factor, e.g. 12 → "3 x 4"; a number with no listed factor, such as 1 or 53, is
  /// returned as plain digits. Division multiplies by 1–5, e.g. "21 ÷ 3".
  /// </summary>
  public string GetEquationOfInteger(int aNumber, Operation forEq)
  {
    bool showExtraText = false;
    string solution = string.Empty;

    switch (forEq)
    {
      case Operation.None:
        {
          solution = aNumber.ToString();
        }
        break;
      case Operation.Addition:
        {
          int number1 = UnityEngine.Random.Range(0, aNumber);
          int number2 = aNumber - number1;

          solution = number1 + " + " + number2;
        }
        break;
      case Operation.Subtraction:
        {
          int number2 = UnityEngine.Random.Range(aNumber, aNumber * 2);
          int number1 = number2 - aNumber;

          solution = number2 + " - " + number1;
        }
        break;
      case Operation.Multiplication:
        {
          // We select a random index, and remove all if theres not factor within it
          int[] factors = new int[] { 2, 3, 5, 7, 11, 13, 17, 19, 23, 29, 31, 37, 41, 43, 47 };
          List<int> myfactorList = new List<int>();

          for (int i = 0; i < factors.Length; i++)
          {
            if (aNumber % factors[i] == 0)
            {
              myfactorList.Add(factors[i]);
            }
          }

          if (myfactorList.Count <= 0)
          {
            return aNumber.ToString();
          }
          int tempNum = myfactorList[UnityEngine.Random.Range(0, myfactorList.Count)];

          int number2 = aNumber / tempNum;

          solution = tempNum + " x " + number2;
        }
        break;

      case Operation.Division:
        {
          int number2 = UnityEngine.Random.Range(1,6);
          int result = aNumber * number2;

          solution = result + " ÷ " + number2;

        }
        break;

      default:
        break;
    }


    if (showExtraText)
    {
      return solution + " = " + aNumber;
    }
    else
    {
      return solution;
    }
  }

  public virtual void CreateEquation() 
  {
    // Subclass overrides call this first so each new question is counted.
    _playerQuesitonTotal++;
  }

  public virtual void OnPlayerCorrect()
  {
    // Animation
    _mainCamera.DOKill(false);
    // The camera background flashes the correct colour for 0.3 s, then returns over 0.2 s; earlier
    // camera tweens are killed first so flashes don't overlap.
    Sequence sequence = DOTween.Sequence();

    sequence.Append(_mainCamera.DOColor(_cameraColorCorrect, 0.3f));
    sequence.Append(_mainCamera.DOColor(_cameraColorStart, 0.2f));

    AudioManager.Main.PlayNewSound(AudioManager.SoundType.Correct);

    // Quick Response Bonus
    int playerScoreTotalSpeed = 0;
    if (_scoreSpeedTimer >= 0)
    {
      playerScoreTotalSpeed = _scoreSpeedBonus;
      quickResponseObject.SetActive(true);
    }
    else
    {
      quickResponseObject.SetActive(false);
    }

    // Current Streak Bonus
    int currentStreakNumber = 0;
    // The streak bonus uses the streak before this answer is added. For the third correct answer
    // in a row with 10 per streak, it adds 20; with 100 base and a 50 speed bonus the gain is 170.
    if (_wasLastSolutionCorrect)
    {
      currentStreakNumber = _scorePerStreakBonus * _playerStreak;
      StreakObject.SetActive(true);
			animatorStreak.Play("anim_streak");
    }

    _playerScore += (_scoreOnCorrect + currentStreakNumber + playerScoreTotalSpeed);
    _playerScoreTotalStreak += currentStreakNumber;
    _playerScoreTotalSpeed += playerScoreTotalSpeed;

    _playerStreak += 1;
    _wasLastSolutionCorrect = true;

    animatorSignCorrect.Play(animSignCorrect);

		// Searches from the top for the highest threshold the score strictly exceeds. With
		// [0,100,250] and a score of 180, the level is 1. If no threshold is exceeded, playerLevel
		// is left unchanged.
		for (int i = (_scoreRequiredToLevel.Length - 1); i >= 0; i--)
		{
			if (_playerScore > _scoreRequiredToLevel[i])
			{
				playerLevel = i;
				break;
			}

		}
  }

  public virtual void OnPlayerWrong()
  {
    // Animation
    _mainCamera.DOKill(false);
    Sequence sequence = DOTween.Sequence();

    sequence.Append(_mainCamera.DOColor(_cameraColorWrong, 0.3f));
    sequence.Append(_mainCamera.DOColor(_cameraColorStart, 0.2f));

    AudioManager.Main.PlayNewSound(AudioManager.SoundType.Wrong);

    _playerStreak = 0;
    _wasLastSolutionCorrect = false;

    animatorSignWrong.Play(animSignWrong);
    StreakObject.SetActive(false);

    // Stores the number of the question that was answered wrong.
    _playerMistakes.Add(_playerQuesitonTotal);

    if (_isSurvival) // If mode is survival, take away lives upon solution wrong
    {
      _playerLives--;
      // The decremented count is the index, so starting with 3 lives the first mistake fades
      // LivesImages[2]. The array needs at least as many entries as the starting lives.
      LivesImages[_playerLives].DOFade(0, 0.5f);
    }

    if (_playerLives <= 0)
    {
      OnGameOver();
    }
  }

  protected virtual void UpdatePlayerScore()
  {
    playerScoreText.text = _playerScore.ToString();
  }
  #endregion
}

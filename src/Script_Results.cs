/*
 * Builds the end-of-round results screen from the last round's values held by Script_SceneManager.
 * Awake reads those values, records the play and score through Script_PlayerPrefs, and may show an
 * interstitial ad. Start then builds one DOTween sequence that counts up the base score, the speed
 * bonus and the streak bonus, grows the mistake rings, and counts up the stored high score.
 * Callbacks around each count switch the tick audio source on and off. Escape, or a call to
 * ResultSequenceComplete, skips to the end of the sequence, and a second Escape reloads the
 * round's scene.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;
using DG.Tweening.Core;

public class Script_Results : MonoBehaviour
{
    //player properties
    private int playerPreviousHighScore;
    private int playerScore;
    private int playerScoreSpeed;
    private int playerScoreStreak;
    private int playerQuestionTotal;
    /// <summary>
    /// One entry per ring drawn in Start; each value is divided by playerQuestionTotal to give that
    /// ring's fill.
    /// </summary>
    private List<int> playerMistakes;

    /// <summary>
    /// This single sequence drives the whole screen; Update and ResultSequenceComplete check
    /// whether it has finished.
    /// </summary>
    private Sequence _resultSequence;
    private Script_PlayerPrefs _playerPrefsInstance;
    private Script_AdManager _adManager; //used to display ads at end of levels

    private Script_SceneManager _sceneManager;

    //cache the animations
    private const string cachedString_HighestScore = "anim_playerHighestScoreNewText";

    [Header("Text components")]
    public Text playerScoreText;
    public Text playerScoreSpeedText;
    public Text playerScoreStreakText;
    public Text playedText;
    public Text highScoreText;
    public Text playerQuestionTotalText;
    public Text attemptedText;

    [Header("Animation")]
    public RectTransform highestTransform;
    public Animator highScoreNewTextAnimator;
    public RectTransform highScoreNewTextPulsatingRectTransform;
    public Image playerLevelCircleOuter;
    public RectTransform playerCircle;
    public RectTransform dividerLine;

    [Header("Audio")]
    public AudioSource scoreCounterTickAudioSource;

    //public cached variables used for each script
    public SceneType sceneType;

    public Button Button_RestartBUtton;

    /// <summary>
    /// Set once the animation has been skipped, so the next Escape reloads the scene instead.
    /// </summary>
    private bool isBackButtonPressed;

    private Script_Graph _graph;

    private void Awake()
    {
        _sceneManager = Script_SceneManager.getInstance();


        //retrieve player scores from the previous game
        sceneType = _sceneManager.GetSceneType;
        playerScore = _sceneManager.GetPlayerScore;
        playerScoreSpeed = _sceneManager.GetPlayerScoreSpeed;
        playerScoreStreak = _sceneManager.GetPlayerScoreStreak;
        playerQuestionTotal = _sceneManager.GetPlayerQuestionTotal;

        playerMistakes = _sceneManager.GetPlayerMistakes;

        _playerPrefsInstance = Script_PlayerPrefs.getInstance();



        // This is read before setupPlayerPrefsScore records this round, so the comparison at the
        // end of Start is against the high score from before this round.
        playerPreviousHighScore = _playerPrefsInstance.getPlayerPrefs(sceneType, PrefsType.HighScore);

        //1. increment the played int
        _playerPrefsInstance.incrementPlayerPrefs(sceneType, PrefsType.Played);
        //2. set up the player's score
        _playerPrefsInstance.setupPlayerPrefsScore(sceneType, playerScore);

        //3. Get the ad manager to show an interstitial ad (every couple of levels)
        _adManager = GameObject.FindGameObjectWithTag("AdManager").GetComponent<Script_AdManager>();

        //4. If it has been 4 level since the player last saw an ad, run an ad
        if (_playerPrefsInstance.getPlayerPrefs(SceneType.None, PrefsType.Ads) >= 4)
        {
            // The ad counter is checked here in Awake and incremented at the end of Start, so
            // after a reset to zero this round already counts as one; if each increment adds one
            // and the counter starts at zero, the ad shows on the fifth round and then every
            // fourth round.
            _adManager.ShowAd();
            _playerPrefsInstance.setPlayerPrefs(SceneType.None, PrefsType.Ads, 0);
        }
    }

    // Use this for initialization
    private void Start()
    {
        // Restart reloads the same scene type that the results came from.
        Button_RestartBUtton.onClick.AddListener(() =>
        {
            _sceneManager.LoadSceneAsync(sceneType);
        });
        //play the win boop as soon as we land on the screen
        AudioManager.Main.PlayNewSound(AudioManager.SoundType.LevelComplete);



        // The scene manager's score includes both bonuses, so they are taken off to get the base
        // score, which is counted first. Example: a total of 1500 with speed 200 and streak 100
        // gives a base of 1200; the counts then run 0 to 1200, 1200 to 1400 and 1400 to 1500.
        playerScore = playerScore - playerScoreSpeed - playerScoreStreak;

        playerScoreSpeedText.text = "Speed Bonus + " + playerScoreSpeed;
        playerScoreStreakText.text = "Streak Bonus + " + playerScoreStreak;

        _playerPrefsInstance = Script_PlayerPrefs.getInstance();

        playedText.text = _playerPrefsInstance.getPlayerPrefs(sceneType, PrefsType.Played) + " times played";


        _resultSequence = DOTween.Sequence();

        // With a base score of zero or less, no count is added, and the score text keeps its value
        // until a bonus count writes to it.
        if (playerScore > 0)
        {
            // The tick audio source is enabled only for the length of each count tween.
            _resultSequence.AppendCallback(() => scoreCounterTickAudioSource.enabled = true);

            _resultSequence.Append(DOTween.To(UpdatePlayerScore, 0, playerScore, 1f));
            _resultSequence.AppendCallback(() => scoreCounterTickAudioSource.enabled = false);
        }



        _resultSequence.Append(playerScoreSpeedText.DOFade(0.5f, 0.3f));
        //animate speed bonus text
        Vector3 playerScoreSpeedFinalVector = playerScoreSpeedText.rectTransform.position;
        Vector3 playerScoreSpeedStartVector = playerScoreSpeedText.rectTransform.position;
        playerScoreSpeedStartVector.y -= 30f;
        playerScoreSpeedText.rectTransform.position = playerScoreSpeedStartVector;

        // Join runs the move alongside the fade rather than after it; the true argument snaps the
        // movement to whole units.
        _resultSequence.Join(playerScoreSpeedText.rectTransform.DOMove(playerScoreSpeedFinalVector, 0.5f, true));

        if (playerScoreSpeed > 0)
        {
            _resultSequence.AppendCallback(() => scoreCounterTickAudioSource.enabled = true);
            // This count starts where the base count ended, so the number keeps climbing rather
            // than jumping.
            _resultSequence.Append(DOTween.To(UpdatePlayerScore, playerScore, playerScore + playerScoreSpeed, 0.5f));
            _resultSequence.AppendCallback(() => scoreCounterTickAudioSource.enabled = false);
        }



        _resultSequence.Append(playerScoreStreakText.DOFade(0.5f, 0.3f));

        Vector3 playerScoreStreakFinalVector = playerScoreStreakText.rectTransform.position;
        Vector3 playerScoreStreakStartVector = playerScoreStreakText.rectTransform.position;
        playerScoreStreakStartVector.y -= 30f;
        playerScoreStreakText.rectTransform.position = playerScoreStreakStartVector;

        _resultSequence.Join(playerScoreStreakText.transform.DOMove(playerScoreStreakFinalVector, 0.5f, true));


        if (playerScoreStreak > 0)
        {
            _resultSequence.AppendCallback(() => scoreCounterTickAudioSource.enabled = true);
            _resultSequence.Append(DOTween.To(UpdatePlayerScore, playerScore + playerScoreSpeed, playerScore + playerScoreSpeed + playerScoreStreak, 0.5f));
            _resultSequence.AppendCallback(() => scoreCounterTickAudioSource.enabled = false);
        }

        _resultSequence.Append(attemptedText.DOFade(0.4f, 0.2f));

        Vector3 playerCircleStartScale = playerCircle.localScale;
        // The circle is shrunk to zero now, so it stays hidden until its scale tween restores the
        // size saved above.
        playerCircle.localScale = new Vector3(0, 0, 0);

        _resultSequence.Append(playerCircle.DOScale(playerCircleStartScale, 0.3f).SetEase(Ease.OutSine));

        //update the score first
        playerQuestionTotalText.text = "" + playerQuestionTotal;
        _resultSequence.Join(playerQuestionTotalText.transform.DOPunchScale(playerQuestionTotalText.transform.localScale * 1.02f, 0.3f, 3, 0.1f));




        // Ring copies are collected here and reparented after the loop.
        List<GameObject> _circlesQuestions = new List<GameObject>();

        int colourSwitch = 0;
        Color innerCircleColor = new Color();

        foreach (int playerMistake in playerMistakes)
        {
            // Each mistake entry gets its own copy of the outer ring, filled to mistake divided by
            // question total; for example, 3 out of 10 gives a fill of 0.3. The fills are appended
            // one after another, 0.8 seconds each.
            GameObject innerCircle = Object.Instantiate(playerLevelCircleOuter.gameObject);
            _circlesQuestions.Add(innerCircle);

            float innerAmount = (float)playerMistake / playerQuestionTotal;

            Image innerCircleImage = innerCircle.GetComponent<Image>();

            // Only the first three rings get distinct colours; later rings keep the third colour
            // because no case matches and the colour variable is never reset.
            switch (colourSwitch)
            {
                case 0:
                    innerCircleColor = new Color32(255, 255, 255, 255);
                    break;

                case 1:
                    innerCircleColor = new Color32(107, 185, 240, 255);
                    break;

                case 2:
                    innerCircleColor = new Color32(239, 72, 54, 255);
                    break;
            }

            innerCircleImage.color = innerCircleColor;

            _resultSequence.Append(innerCircleImage.DOFillAmount(innerAmount, 0.8f));

            colourSwitch++;

        }

        for (int i = 0; i < (_circlesQuestions.Count); i++)
        {
            Transform questionsCircle = _circlesQuestions[i].transform;
            // SetAsFirstSibling puts each copy behind the ring's other children, since UI draws
            // earlier siblings first. The scale is reset to one because reparenting keeps the
            // world scale rather than the local scale.
            questionsCircle.SetParent(playerLevelCircleOuter.transform);
            questionsCircle.SetAsFirstSibling();
            questionsCircle.localScale = new Vector3(1, 1, 1);
        }


        //play the animation
        Vector3 playedTextEndScale = playedText.rectTransform.localScale;
        // The text is hidden at zero scale now and grown back by the tween appended below; the
        // divider and the high score block follow the same pattern.
        playedText.rectTransform.localScale = new Vector3(0, 0, 0);

        _resultSequence.Append(playedText.rectTransform.DOScale(playedTextEndScale, 0.3f));

        Vector3 dividerLineEndScale = dividerLine.localScale;
        Vector3 dividerLineStartScale = dividerLineEndScale;
        // Only the height starts at zero, so the divider grows vertically.
        dividerLineStartScale.y = 0;
        dividerLine.localScale = dividerLineStartScale;

        _resultSequence.Append(dividerLine.DOScale(dividerLineEndScale, 0.3f));

        Vector3 highestEndScale = highestTransform.localScale;
        highestTransform.localScale = new Vector3(0, 0, 0);

        _resultSequence.Append(highestTransform.DOScale(highestEndScale, 0.3f));

        _resultSequence.AppendCallback(() => scoreCounterTickAudioSource.enabled = true);

        // This is read after setupPlayerPrefsScore ran in Awake, so it is the stored high score
        // including this round.
        int newHighScore = _playerPrefsInstance.getPlayerPrefs(sceneType, PrefsType.HighScore);
        _resultSequence.Append(DOTween.To(UpdateHighScore, 0, newHighScore, 0.5f));
        _resultSequence.AppendCallback(() => scoreCounterTickAudioSource.enabled = false);

        // A new high score is shown only when the stored value is higher than the one read in
        // Awake; an equal score shows nothing extra.
        if (newHighScore > playerPreviousHighScore)
        {
            _resultSequence.AppendCallback(() =>
            {
                AudioManager.Main.PlayNewSound(AudioManager.SoundType.NewHighScore);
                //set the circle around high score new to active
                highScoreNewTextPulsatingRectTransform.gameObject.SetActive(true);
                //show item
                highScoreNewTextAnimator.gameObject.SetActive(true);
                //play the animation from the start
                highScoreNewTextAnimator.Play(cachedString_HighestScore);
            });
        }

        // This looping punch is a separate tween, not part of the sequence, so it runs for the
        // life of the screen and Complete does not stop it.
        highScoreNewTextPulsatingRectTransform.DOPunchScale(highScoreNewTextPulsatingRectTransform.localScale * 0.1f, 0.6f, 1, 0.5f).SetLoops(-1);

        _resultSequence.Play();


        //tell the ad manager that a play has been produced, the manager will then run an ad after 4 triggers
        _playerPrefsInstance.incrementPlayerPrefs(SceneType.None, PrefsType.Ads);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // The first Escape skips to the end of the animation; once the animation has finished
            // or been skipped, Escape reloads the round's scene.
            if (!_resultSequence.IsComplete() && !isBackButtonPressed)
            {
                ResultSequenceComplete();
            }
            else
            {
                Script_SceneManager.getInstance().LoadSceneAsync(sceneType);
            }
        }
    }
    private void UpdatePlayerScore(float aFloat)
    {
        // The n0 format rounds the tweened float to a whole number with group separators; for
        // example, 1234.6 shows as 1,235 in an English culture.
        playerScoreText.text = aFloat.ToString("n0");
    }

    private void UpdateHighScore(float aFloat)
    {
        highScoreText.text = aFloat.ToString("n0");
    }

    public void ResultSequenceComplete()
    {
        if (!_resultSequence.IsComplete())
        {


            // This requires a Script_Graph among this object's children; its line animation is
            // finished along with the results.
            GetComponentInChildren<Script_Graph>().LineSequenceComplete();

            _resultSequence.Complete(true);
            // Completing jumps straight to the end state, so the tick source is switched off here
            // in case a count was running.
            scoreCounterTickAudioSource.enabled = false;

            AudioManager.Main.PlayNewSound(AudioManager.SoundType.Click);

            // This makes the next Escape in Update reload the scene.
            isBackButtonPressed = true;


        }
    }
}

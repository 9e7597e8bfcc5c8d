/*
 * Loads the game's scenes by type and carries the figures of the last round over to the results
 * screen.
 */
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class Script_SceneManager
{
    private static Script_SceneManager _instance;

    private SceneType _sceneType;
    private int _playerScore;
    private int _playerScoreSpeed;
    private int _playerScoreStreak;
    private int _playerQuestionTotal;
    private List<int> _playerMistakes = new List<int>();

    public static Script_SceneManager getInstance()
    {
        if (_instance == null)
        {
            _instance = new Script_SceneManager();
        }
        return _instance;
    }

    public SceneType GetSceneType { get { return _sceneType; } }
    public int GetPlayerScore { get { return _playerScore; } }
    public int GetPlayerScoreSpeed { get { return _playerScoreSpeed; } }
    public int GetPlayerScoreStreak { get { return _playerScoreStreak; } }
    public int GetPlayerQuestionTotal { get { return _playerQuestionTotal; } }
    public List<int> GetPlayerMistakes { get { return _playerMistakes; } }

    public void LoadSceneAsync(SceneType sceneType)
    {
        _sceneType = sceneType;
        SceneManager.LoadSceneAsync("Scene_" + sceneType);
    }

    // A round's end: its figures are kept for the results screen, which is loaded next.
    public void LoadSceneAsync(SceneType sceneType, int score, int scoreSpeed, int scoreStreak, int questionTotal, List<int> mistakes)
    {
        _sceneType = sceneType;
        _playerScore = score;
        _playerScoreSpeed = scoreSpeed;
        _playerScoreStreak = scoreStreak;
        _playerQuestionTotal = questionTotal;
        _playerMistakes = mistakes;
        SceneManager.LoadSceneAsync("Scene_Results");
    }
}

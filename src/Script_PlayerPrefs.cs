/*
 * Keeps the player's records in PlayerPrefs, one int for each scene type and record type, and the
 * score thresholds of the levels.
 */
using UnityEngine;

public class Script_PlayerPrefs
{
    private static Script_PlayerPrefs _instance;

    public bool isDebugMode = false;

    // A score above an entry reaches that entry's level; the first level needs none.
    public int[] ScoreRequiredToLevel = { 0, 500, 1500, 3000, 5000 };

    public static Script_PlayerPrefs getInstance()
    {
        if (_instance == null)
        {
            _instance = new Script_PlayerPrefs();
        }
        return _instance;
    }

    private string getKey(SceneType sceneType, PrefsType prefsType)
    {
        return sceneType + "_" + prefsType;
    }

    public int getPlayerPrefs(SceneType sceneType, PrefsType prefsType)
    {
        return PlayerPrefs.GetInt(getKey(sceneType, prefsType), 0);
    }

    public void setPlayerPrefs(SceneType sceneType, PrefsType prefsType, int value)
    {
        PlayerPrefs.SetInt(getKey(sceneType, prefsType), value);
    }

    public void incrementPlayerPrefs(SceneType sceneType, PrefsType prefsType)
    {
        setPlayerPrefs(sceneType, prefsType, getPlayerPrefs(sceneType, prefsType) + 1);
    }

    // The score is kept as the high score only when it beats the stored one.
    public void setupPlayerPrefsScore(SceneType sceneType, int score)
    {
        if (score > getPlayerPrefs(sceneType, PrefsType.HighScore))
        {
            setPlayerPrefs(sceneType, PrefsType.HighScore, score);
        }
    }
}

/*
 * The records kept for each scene type in PlayerPrefs.
 */
public enum PrefsType
{
    HighScore,
    Played,
    TutorialCounter,
    Ads,
}

/*
 * Plays the game's sounds. One sits in every scene, and Main is the one of the scene that is
 * running. Nothing plays while the sound is switched off in the menu.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public enum SoundType
    {
        Bootup,
        Click,
        ReadyUp,
        Go,
        Correct,
        Wrong,
        Ticktock,
        LevelComplete,
        NewHighScore,
    }

    public static AudioManager Main;

    public static bool IS_SOUND_ON = true;

    // One clip for each SoundType, in the enum's order.
    public AudioClip[] clips;

    private void Awake()
    {
        Main = this;
    }

    // Each sound gets an AudioSource of its own, so that sounds overlap and a loop runs on.
    public void PlayNewSound(SoundType soundType, bool loop = false)
    {
        if (!IS_SOUND_ON)
        {
            return;
        }

        var source = gameObject.AddComponent<AudioSource>();
        source.clip = clips[(int)soundType];
        source.loop = loop;
        source.Play();
    }
}

/*
 * Pause stops all time-scaled updates by setting Time.timeScale to zero; nothing here restores it.
 */
using UnityEngine;

public class Script_AnimationEvents : MonoBehaviour
{
    public void Pause()
    {
        Time.timeScale = 0;
    }
}

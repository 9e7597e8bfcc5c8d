/*
 * Inspector-tuned values for one game scene: round timer, scoring amounts, streak bonus and
 * starting lives.
 */
using UnityEngine;

public class Script_Game_LevelData : MonoBehaviour
{
	public float timer = 5.0f;
	public int scoreCorrect = 100;
	public int scoreSpeed = 20;
	public float scoreSpeedTimer = 1.0f;
	public int scorePerStreak = 15;
	public int lives = 3;
}

using UnityEngine;

public class Script_GameAnimationEvent : MonoBehaviour
{
  Script_Game_BaseLogic _logic;

	// Use this for initialization
	void Start ()
	{
    _logic = FindObjectOfType<Script_Game_BaseLogic>();
	}

  // Animation Event
  public void OnCreateEquation()
  {
    _logic.CreateEquation();
  }

  // Animation Event
  public void OnGameStarted()
  {
    _logic.OnGameStarted();
  }
}

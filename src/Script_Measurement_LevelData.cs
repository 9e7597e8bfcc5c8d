using System.Collections.Generic;
using UnityEngine;

public class Script_Measurement_LevelData : Script_Game_LevelData
{

	public List<Level> levels = new List<Level>();

	[System.Serializable]
	public class Level
    {
		public int minValue;
		public int maxValue = 300;

		public Operation operation;
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}

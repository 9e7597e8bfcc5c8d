/*
 * Level table for the tipping-scale and swipe modes, edited in the inspector. Each entry gives the
 * number range, how far the second equation may differ from the first, and the operation used for
 * each side.
 */
using System.Collections.Generic;
using System;

public class Script_TippingScaleBase_LevelData : Script_Game_LevelData
{
    [Serializable]
	public class Levels
	{
		public int minValue;
		public int maxValue = 30;

		public int rangeForOtherEquation = 10;

		public Operation operationEquation1;
		public Operation operationEquation2;

		public Levels(int minValue, int maxValue, int rangeValue, Operation forEq1, Operation forEq2)
		{
			this.minValue = minValue;
			this.maxValue = maxValue;
			
			rangeForOtherEquation = rangeValue;

			operationEquation1 = forEq1;
			operationEquation2 = forEq2;
		}
	}

	/// <summary>
	/// Games index this list from playerLevel and clamp the index to the last entry.
	/// </summary>
	public List<Levels> levels = new List<Levels>();
}

/*
 * Turns a player's skill level into the numeric values of one skill stage and fills them into its
 * description text. GetValue holds the scaling rules, GetValues calls it for every base value, and
 * GetDescription formats each value and swaps it into its placeholder.
 */
using UnityEngine;

[System.Serializable]
public class SkillStage
{
	public int minSkillLevel  ;
	public int maxSkillLevel  ;
	public float[] baseValues  ;
	public float[] levelers  ;
	public bool[] arePercentValues  ;
	public AnimationCurve curve  ;
	public IncType incType  ;
	public bool infinite  ;
	public TextAsset description  ;
	public bool[] valuesScaledInDesc  ;

	public virtual float[] GetValues ( int playerSkillLevel  )
	{
		float[] theValues = default(float[]);
		theValues = new float[((System.Array)baseValues).Length];
		for (int i = 0;i < theValues.Length;i++)
			theValues[i] = (float)((float)GetValue( playerSkillLevel , i ));
		return (float[])theValues;
	}

	/// <summary>
	/// Level is counted from the stage's minimum: skillTempLevel is 1 at minSkillLevel and, unless
	/// infinite, capped at maxSkillLevel - minSkillLevel + 1; e.g. min 3, max 7, level 9 gives 5.
	/// Below the minimum the result is 0.
	/// </summary>
	public virtual float GetValue ( int playerSkillLevel , int valueNumber  )
	{
		var plus10LevelsKink = 10;
		var skillTempLevel = (playerSkillLevel - minSkillLevel) + 1;
		if (playerSkillLevel < minSkillLevel)
		{
			return 0f;
		}
		else
		{
			if (!(bool)infinite && (skillTempLevel > (maxSkillLevel - minSkillLevel) + 1))
				skillTempLevel = (maxSkillLevel - minSkillLevel) + 1;
			float value = default(float);
			float returnValue = baseValues[valueNumber] * skillTempLevel;
			var _switch4 = incType;
			if (_switch4 == IncType.Exponential)
 			{
				// Exponential: base times temp to the power leveler, e.g. base 2, leveler 2, temp
				// 3 gives 18.
				value = baseValues[valueNumber] * Mathf.Pow( (float)skillTempLevel , levelers[valueNumber] );
 			}
			else if (_switch4 == IncType.Curve)
 			{
				if ((bool)infinite)
				{
					// Beyond 10 stage levels an infinite stage grows by 2.5% of base per level,
					// e.g. base 10 at level 14 gives 11; up to 10 it follows the curve at temp/10.
					if (skillTempLevel > plus10LevelsKink)
						value = (float)(baseValues[valueNumber] + ((baseValues[valueNumber] * 0.025f) * (skillTempLevel - plus10LevelsKink)));
					else
						value = baseValues[valueNumber] * curve.Evaluate( (float)skillTempLevel / (float)plus10LevelsKink );
				}
				else
				{
					// Finite curve stages scale base times temp by the curve at temp/(max - min).
					value = returnValue * curve.Evaluate( (float)skillTempLevel / (float)(maxSkillLevel - minSkillLevel) );
				}
 			}
			else if (_switch4 == IncType.Linear)
 			{
				value = (float)(returnValue * (float)levelers[valueNumber]);
 			}
			else if (_switch4 == IncType.BasePlusLinear)
 			{
				// Starts at base on the first stage level and adds leveler for each level after,
				// e.g. base 2, leveler 0.5, temp 3 gives 3.
				value = (float)(baseValues[valueNumber] + (((float)levelers[valueNumber]) * (skillTempLevel - 1)));
 			}
			// An incType not matched above returns 0.
			return value;
		}
	}

	public virtual string GetDescription ( int playerSkillLevel , GlobalGameControls gGC  )
	{
		var theDesc = description.text  ;
		string theValue = null  ;
		if (((System.Array)baseValues).Length > 0)
		{
			for (int i = 0;i < ((System.Array)baseValues).Length;i++)
			{
				// Percent values are shown times 100, e.g. 0.125 as 12.5%; arePercentValues, and
				// valuesScaledInDesc when non-empty, need an entry for every base value. The #.0
				// format drops a leading zero, so a raw 0.5 shows as .5.
				if ((bool)arePercentValues[i])
					theValue = (string)((float)GetValue( playerSkillLevel , i ) * 100).ToString("#.0") + "%";
				else
					if (((System.Array)valuesScaledInDesc).Length == 0)
						theValue = GetValue( playerSkillLevel , i ).ToString("#.0");
					else
						if (valuesScaledInDesc[i])
							theValue = gGC.GetCurveAt( GetValue( playerSkillLevel , i ) ).ToString("#.0");
						else
							theValue = GetValue( playerSkillLevel , i ).ToString("#.0");
				// Each §VALi§ placeholder, with i the value index, is replaced, so index 0 fills
				// §VAL0§.
				theDesc = (string)theDesc.Replace("§VAL" + i + "§", theValue);
			}
		}
		return theDesc;
	}
}

using System;
using UnityEngine;


[System.Serializable]
public class Quest{
	public int index;
	public string text;
	public God god;
	public int minDungeonType;
	public Vector2 prerequisiteSkill;
	public float[] values;
	
	public bool sameTime;
	
	public int minFloor;
	
	public virtual string GetText(){
		var ret = text;
		// Each "§VAL{i}§" placeholder takes values[i] in the "##" format, which rounds to a whole
		// number and prints zero as nothing, so 2.6 becomes "3".
		for(var i = 0; i < values.Length; ++i) ret = ret.Replace("§VAL"+i+"§", values[i].ToString("##"));
		return ret;
	}
}

[System.Serializable]
public class DmgData{
	public float[] dmg;
	public int[] type;
	public bool[] crit;
	public float knockback;
	public bool sprinting;
	public bool spiked;
}

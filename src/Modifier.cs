/// <summary>
/// Serializable record of an attribute name, a change amount and a MoAtt value, with a
/// field-by-field Clone.
/// </summary>
[System.Serializable]
public class Modifier
	{
	public string attribute;
	public float change;
	public MoAtt attEnum;
	public Modifier()
		{
		}
	public virtual Modifier Clone()
		{
		Modifier modifier = new Modifier();
		modifier.attribute = attribute;
		modifier.change = change;
		modifier.attEnum = attEnum;
		return modifier;
		}
	}

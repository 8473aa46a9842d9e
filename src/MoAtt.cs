/// <summary>
/// Attribute kinds numbered 0-14: stats, combat bonuses, invulnerability, money, text, map secrets.
/// </summary>
public enum MoAtt
{
	Str = 0,
	Dex = 1,
	Int = 2,
	Armor = 3,
	MeleeSpeed = 4,
	RangedSpeed = 5,
	MeleeCrit = 6,
	RangedCrit = 7,
	RangedKnockback = 8,
	MeleeLifeSteal = 9,
	Invul = 10,
	PermanentFlamewalking = 11,
	Money = 12,
	FlavorText = 13,
	mapSecrets = 14
}

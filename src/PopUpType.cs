/// <summary>
/// Pop-up kind codes 1-12: stats, experience, slot loading and deleting.
/// </summary>
public enum PopUpType
{
	hp = 1,
	mp = 2,
	str = 3,
	dex = 4,
	@int = 5,
	melee = 6,
	ranged = 7,
	xp = 8,
	loadSlotV = 9,
	loadSlotMMN = 10,
	loadSlotIV = 11,
	delSlot = 12
}

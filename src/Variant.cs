// PopulateRoomByVariant and NeedsElevatedSpot compare the variant as an int (0-15): sentries 1, 2, 6;
// mages 3-5, 10, 13, 14; skulls 5-8, 12; ranged 2, 4, 14, 15; melee 1, 3, 7, 9, 14; 10 the turret room.
public enum Variant
{
	Default = 0,
	SentryAndMelee = 1,
	SentryAndRanged = 2,
	MageAndMelee = 3,
	MageAndRanged = 4,
	MageAndSkulls = 5,
	TurretsAndSkulls = 6,
	MeleeAndSkulls = 7,
	SkullsOnly = 8,
	TurretsAndMelee = 9,
	TurretsAndMage = 10,
	Chargers = 11,
	RangedAndSkulls = 12,
	MageSummoner = 13,
	MageAndMixed = 14,
	RangedOnly = 15
}

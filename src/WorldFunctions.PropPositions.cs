/*
 * Decides where a room's props go and what they are, in room-local tile indices or world positions
 * derived from the room's origin and size. SetRoomVariant picks the room's gameplay variant. For
 * cellar and torture-chamber rooms whose variant needs height, it also builds masterGrid and
 * masterStairsGrid with one raised tile and one stairs tile. InvalidateObjectGridAroundPlatform
 * and the step scan in EligibleMediumPositionsAtWalls read those grids, so they see a platform
 * only after it has been created, and they treat a null masterGrid as a flat room. The position
 * finders return UnityScript Arrays of Vector4 whose w holds a yaw or side code;
 * AddMediumWOIsAtPositions takes such a list and removes each spot it fills. SetTable fills one
 * parent object's markers with small sub-objects.
 */
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;
using Boo.Lang.Runtime;

public partial class WorldFunctions : MonoBehaviour
{

	/// <summary>
	/// Collects fuse box spots on the room's four border rows and columns by testing the tile just
	/// outside the room on that side. That outer tile must hold no entrance, secondary entrance or
	/// environment feature, and the inner tile's masterGrid value must be non-negative and not 2.
	/// Each hit is (localX, localY, yaw, side): bottom is 180/3, top 0/1, left 270/4 and right
	/// 90/2. Corner tiles are tested once per wall, so a corner can appear twice with two facings.
	/// </summary>
	public virtual Array EligibleFuseboxPositionsMR(Floor floor, Room room)
	{
		Array array;
		array = new Array();
		int num;
		num = 0;
		int num2;
		num2 = 0;
		num = 0;
		while (num < room.sizeX)
		{
			num2 = 0;
			if (
				!EntOrSecEntHere(num + room.originX, num2 + room.originY - 1, floor) &&
				room.masterGrid[num, num2] >= 0 &&
				room.masterGrid[num, num2] != 2 &&
				addEnvFeaturesGrid[num + room.originX, num2 + room.originY - 1] == 0
			)
			{
				array.Push(new Vector4((float)num, (float)num2, (float)180, (float)3));
			}
			num2 = room.sizeY - 1;
			if (
				!EntOrSecEntHere(num + room.originX, num2 + room.originY + 1, floor) &&
				room.masterGrid[num, num2] >= 0 &&
				room.masterGrid[num, num2] != 2 &&
				addEnvFeaturesGrid[num + room.originX, num2 + room.originY + 1] == 0
			)
			{
				array.Push(new Vector4((float)num, (float)num2, 0f, 1f));
			}
			num++;
		}
		// The second pass covers the left and right columns in the same way.
		num2 = 0;
		while (num2 < room.sizeY)
		{
			num = 0;
			if (
				!EntOrSecEntHere(num + room.originX - 1, num2 + room.originY, floor) &&
				room.masterGrid[num, num2] >= 0 &&
				room.masterGrid[num, num2] != 2 &&
				addEnvFeaturesGrid[num + room.originX - 1, num2 + room.originY] == 0
			)
			{
				array.Push(new Vector4((float)num, (float)num2, (float)270, (float)4));
			}
			num = room.sizeX - 1;
			if (
				!EntOrSecEntHere(num + room.originX + 1, num2 + room.originY, floor) &&
				room.masterGrid[num, num2] >= 0 &&
				room.masterGrid[num, num2] != 2 &&
				addEnvFeaturesGrid[num + room.originX + 1, num2 + room.originY] == 0
			)
			{
				array.Push(new Vector4((float)num, (float)num2, (float)90, (float)2));
			}
			num2++;
		}
		return array;
	}

	/// <summary>
	/// Fills each small-object marker of parentWOI with a sub-object. Objects come from cstmObjArr
	/// when it is given, otherwise from the room detail type's small list. The index stored on each
	/// instance is its index in that list, and the special-index checks below rely on it.
	/// </summary>
	public virtual void SetTable(Floor floor, Room room, WorldObjectInstance parentWOI, WorldObject[] cstmObjArr = null)
	{
		WorldObject worldObject;
		worldObject = null;
		int index;
		index = default(int);
		int num;
		// Index 3 may get a second object stacked on it, and indices 9 and 10 may be flagged used.
		// array2 lists the indices allowed for the stacked object; array3 lists the indices drawn
		// when the universal roll fails.
		num = 3;
		int num2;
		num2 = 9;
		int num3;
		num3 = 10;
		WorldObject[] array;
		array = room.detailType.objectsSmall;
		if (!RuntimeServices.EqualityOperator(cstmObjArr, null))
		{
			array = cstmObjArr;
		}
		bool flag;
		flag = true;
		int[] array2;
		array2 = new int[5]
		{
			4,
			5,
			6,
			7,
			8
		};
		int[] array3;
		array3 = new int[6]
		{
			0,
			1,
			2,
			3,
			9,
			10
		};
		// On floor type 1 the value -20 can never equal a drawn index, so the used-flag branch is
		// off, and array3 drops 9 and 10.
		if (floor.typeIndex == 1)
		{
			num2 = -20;
			num3 = -20;
			array3 = new int[4]
			{
				0,
				1,
				2,
				3
			};
		}
		int num4;
		num4 = 0;
		while (num4 < parentWOI.worldObject.sOMarkerAmount)
		{
			// !(value >= p) equals value < p, so each marker is filled with probability p; for
			// example, p = 0.4 leaves about 60% of markers empty.
			if (!(UnityEngine.Random.value >= room.detailType.wOsSmallProbability))
			{
				if (UnityScript.Lang.Extensions.get_length(array) > 0)
				{
					if (!(UnityEngine.Random.value >= room.detailType.universalSmallProb))
					{
						index = UnityEngine.Random.Range(0, UnityScript.Lang.Extensions.get_length(array));
						worldObject = array[index];
					}
					else
					{
						index = array3[UnityEngine.Random.Range(0, UnityScript.Lang.Extensions.get_length(array3))];
						worldObject = array[index];
					}
				}
				else
				{
					// When the list is empty, the floor's universal small objects are used, and
					// index then refers to that list.
					index = UnityEngine.Random.Range(0, UnityScript.Lang.Extensions.get_length(floor.type.smallWOsUniversal));
					worldObject = floor.type.smallWOsUniversal[index];
				}
				WorldObjectInstance worldObjectInstance;
				worldObjectInstance = new WorldObjectInstance();
				worldObjectInstance.sizeBracket = 0;
				// Yaw is a random whole degree from 0 to 359; objects flagged to lie on their side
				// also get a 90 degree roll about z.
				if (worldObject.layOnSidePlease)
				{
					worldObjectInstance.rotation = UnityEngine.Quaternion.Euler(0f, UnityEngine.Random.Range(0, 360), 90f);
				}
				else
				{
					worldObjectInstance.rotation = UnityEngine.Quaternion.Euler(0f, UnityEngine.Random.Range(0, 360), 0f);
				}
				// x holds the marker number rather than a distance, and y is the height above that
				// marker.
				worldObjectInstance.position = new Vector3((float)num4, 0f, 0f);
				worldObjectInstance.worldObject = worldObject;
				worldObjectInstance.worldObjectIndex = index;
				parentWOI.subObjects.Push(worldObjectInstance);
				// 80% chance to stack a second object, drawn from indices 4 to 8, on the same
				// marker 15 units up.
				if (index == num && UnityScript.Lang.Extensions.get_length(array) > 0)
				{
					if (!(UnityEngine.Random.value >= 0.8f))
					{
						index = array2[UnityEngine.Random.Range(0, UnityScript.Lang.Extensions.get_length(array2))];
						worldObject = array[index];
						worldObjectInstance = new WorldObjectInstance();
						worldObjectInstance.sizeBracket = 0;
						if (worldObject.layOnSidePlease)
						{
							worldObjectInstance.rotation = UnityEngine.Quaternion.Euler(0f, UnityEngine.Random.Range(0, 360), 90f);
						}
						else
						{
							worldObjectInstance.rotation = UnityEngine.Quaternion.Euler(0f, UnityEngine.Random.Range(0, 360), 0f);
						}
						worldObjectInstance.position = new Vector3((float)num4, 15f, 0f);
						worldObjectInstance.worldObject = worldObject;
						worldObjectInstance.worldObjectIndex = index;
						parentWOI.subObjects.Push(worldObjectInstance);
					}
				}
				else if (index == num2 || index == num3)
				{
					if (!(UnityEngine.Random.value >= 0.3f))
					{
						// flag lets only the first index 9 or 10 instance on this table be marked
						// used, even if several pass the 30% roll.
						if (flag)
						{
							flag = false;
							worldObjectInstance.used = true;
						}
					}
				}
			}
			num4++;
		}
	}

	/// <summary>
	/// Places medium objects at spots from worldPosis, each a Vector4 of world position plus yaw in
	/// w. Every spot it uses is removed, so the caller's list shrinks.
	/// </summary>
	public virtual void AddMediumWOIsAtPositions(Floor floor, Room room, Array worldPosis, int wOMediumAmount)
	{
		int num;
		num = default(int);
		int index;
		index = default(int);
		Vector3 worldPos;
		worldPos = default(Vector3);
		Quaternion quaternion;
		quaternion = default(Quaternion);
		bool placeOnSidePlease;
		placeOnSidePlease = default(bool);
		WorldObject wO = null;
		float num2;
		num2 = default(float);
		int num3;
		num3 = default(int);
		int num4;
		// The pair count scales with floor area: a 5 by 6 room gives round(30 * 0.0999) =
		// round(2.997) = 3, and half the time one less, never below zero.
		num4 = Mathf.RoundToInt((float)room.sizeX * (float)room.sizeY * 0.0999f);
		if (!(UnityEngine.Random.value >= 0.5f))
		{
			num4 = Mathf.Max(num4 - 1, 0);
		}
		// Every pair uses universal medium object 2, placed on its side with identity rotation, so
		// the spot's yaw is ignored.
		index = 2;
		wO = floor.type.mediumWOsUniversal[index];
		placeOnSidePlease = true;
		num3 = 0;
		while (num3 < num4 && worldPosis.length > 1)
		{
			// The upper bound length - 1 keeps num + 1 inside the list, and the loop guard
			// requires at least two spots. EligibleMediumPositionsAtWalls pushes a wall tile's two
			// offset spots one after the other, so a pair often shares one tile, though num can
			// also straddle two tiles.
			num = UnityEngine.Random.Range(0, worldPosis.length - 1);
			worldPos = new Vector3(RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(worldPosis[num], "x")), RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(worldPosis[num], "y")), RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(worldPosis[num], "z")));
			AddWorldObjectInstance(room, worldPos, UnityEngine.Quaternion.identity, wO, index, placeOnSidePlease, new Vector2(-1f, -1f), null);
			worldPos = new Vector3(RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(worldPosis[num + 1], "x")), RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(worldPosis[num + 1], "y")), RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(worldPosis[num + 1], "z")));
			AddWorldObjectInstance(room, worldPos, UnityEngine.Quaternion.identity, wO, index, placeOnSidePlease, new Vector2(-1f, -1f), null);
			// Removing at num twice drops both spots, because the second one shifts down into num.
			worldPosis.RemoveAt(num);
			worldPosis.RemoveAt(num);
			num3++;
		}
		num3 = 0;
		while (num3 < wOMediumAmount && worldPosis.length > 0)
		{
			num = UnityEngine.Random.Range(0, worldPosis.length);
			// Only rooms with sizeX + sizeY of 6 can get shrine 14, with chance
			// lootCrateFromWOMRate per spot; SetRoomVariant also keeps those rooms at the Default
			// variant.
			if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityEngine.Random.value, UnityRuntimeServices.GetProperty(globalGameControls, "lootCrateFromWOMRate"))) && room.sizeX + room.sizeY == 6)
			{
				index = 14;
				wO = floor.type.shrines[index];
				placeOnSidePlease = true;
			}
			else if (UnityScript.Lang.Extensions.get_length(room.detailType.objectsMedium) > 0)
			{
				// For rooms with their own medium objects, universalMediumProb is the chance of
				// using the floor's universal list instead. Universal objects go on their side,
				// and room objects stand upright.
				if (!(UnityEngine.Random.value >= room.detailType.universalMediumProb))
				{
					index = UnityEngine.Random.Range(0, UnityScript.Lang.Extensions.get_length(floor.type.mediumWOsUniversal));
					wO = floor.type.mediumWOsUniversal[index];
					placeOnSidePlease = true;
				}
				else
				{
					index = UnityEngine.Random.Range(0, UnityScript.Lang.Extensions.get_length(room.detailType.objectsMedium));
					wO = room.detailType.objectsMedium[index];
					placeOnSidePlease = false;
				}
			}
			else
			{
				index = UnityEngine.Random.Range(0, UnityScript.Lang.Extensions.get_length(floor.type.mediumWOsUniversal));
				wO = floor.type.mediumWOsUniversal[index];
				placeOnSidePlease = true;
			}
			worldPos = new Vector3(RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(worldPosis[num], "x")), RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(worldPosis[num], "y")), RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(worldPosis[num], "z")));
			// The integer Range gives a jitter of -20 to 19 degrees, which is added to the spot's
			// yaw.
			num2 = (float)UnityEngine.Random.Range(-20, 20);
			quaternion = UnityEngine.Quaternion.Euler(0f, RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", UnityRuntimeServices.GetProperty(worldPosis[num], "w"), num2)), 0f);
			AddWorldObjectInstance(room, worldPos, quaternion, wO, index, placeOnSidePlease, new Vector2(-1f, -1f), null);
			worldPosis.RemoveAt(num);
			num3++;
		}
	}

	/// <summary>
	/// Lists Vector4 spots (world x, y, z, yaw) where medium objects can stand against walls.
	/// Outer-wall spots come first unless atEdgeToLowerInstead or notAtOuterWalls is set. Spots
	/// along height steps inside the room follow when the room has a masterGrid and
	/// onlyAtOuterWalls is false. Unless noDisplacement is set, each spot is pushed 30 units toward
	/// the wall or step it faces.
	/// </summary>
	public virtual Array EligibleMediumPositionsAtWalls(bool noDisplacement, Floor floor, Room room, bool atEdgeToLowerInstead, bool notAtOuterWalls, bool onlyAtOuterWalls)
	{
		Array array;
		array = new Array();
		int i;
		i = default(int);
		int j;
		j = default(int);
		Vector3[] array2;
		// Indexed by side: 0 is top (+z, yaw 0), 1 right (+x, 90), 2 bottom (-z, 180) and 3 left
		// (-x, 270); array3 and array4 use the same order.
		array2 = new Vector3[4]
		{
			new Vector3(0f, 0f, 30f),
			new Vector3(30f, 0f, 0f),
			new Vector3(0f, 0f, -30f),
			new Vector3(-30f, 0f, 0f)
		};
		if (noDisplacement)
		{
			array2 = new Vector3[4]
			{
				Vector3.zero,
				Vector3.zero,
				Vector3.zero,
				Vector3.zero
			};
		}
		float num;
		// Each outer-wall tile yields two spots, 25 units either side of its centre along the
		// wall.
		num = 25f;
		Vector2[] array3;
		array3 = new Vector2[4]
		{
			new Vector2(0f, 1f),
			new Vector2(1f, 0f),
			new Vector2(0f, -1f),
			new Vector2(-1f, 0f)
		};
		int[] array4;
		array4 = new int[4]
		{
			0,
			90,
			180,
			270
		};
		int k;
		k = default(int);
		Vector3 vector;
		vector = default(Vector3);
		float num2;
		num2 = default(float);
		int l;
		l = default(int);
		bool[,] array5;
		// True where masterStairsGrid holds a stairs code, so outer-wall spots never sit on a
		// stairs tile; all entries stay false when there are no stairs.
		array5 = (bool[,])System.Array.CreateInstance(typeof(bool), new int[2]
		{
			room.sizeX,
			room.sizeY
		});
		if (room.masterStairsGrid != null)
		{
			i = 0;
			while (i < room.sizeX)
			{
				j = 0;
				while (j < room.sizeY)
				{
					array5[i, j] = !(room.masterStairsGrid[i, j] == 0);
					j++;
				}
				i++;
			}
		}
		if (!atEdgeToLowerInstead && !notAtOuterWalls)
		{
			i = 0;
			while (i < room.sizeX)
			{
				j = room.sizeY - 1;
				// The tile must not hold objectGrid 2 or 100, must have a world ground level of at
				// least 0, must not be near an entrance and must not be a stairs tile.
				if (
					room.objectGrid[i, j] != 2 &&
					room.objectGrid[i, j] != 100 &&
					groundLevelGrid[i + room.originX, j + room.originY] >= 0 &&
					!EntranceNear(room.originX + i, room.originY + j, floor) &&
					!array5[i, j]
				)
				{
					if (room.masterGrid != null)
					{
						// Height is the dungeon origin plus half a box size per masterGrid level;
						// for example, level 1 with a boxSize of 60 would put the spot 30 above
						// the origin.
						num2 = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", dungeonOrigin.position.y, RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityBuiltins.parseFloat(room.masterGrid[i, j]), RuntimeServices.InvokeBinaryOperator("op_Division", UnityRuntimeServices.GetProperty(globalGameControls, "boxSize"), 2))));
					}
					else
					{
						num2 = dungeonOrigin.position.y;
					}
					vector = P(room.originX + i, room.originY + j, 0);
					vector.y = num2;
					vector += array2[0];
					// On the top wall the +25 spot is dropped when the tile to the left holds
					// stairs code 2; with no stairs grid, or at i = 0, it is kept.
					if (room.masterStairsGrid != null && i > 0)
					{
						if (room.masterStairsGrid[i - 1, j] != 2)
						{
							array.Push(new Vector4(vector.x + num, vector.y, vector.z, (float)array4[0]));
						}
					}
					else
					{
						array.Push(new Vector4(vector.x + num, vector.y, vector.z, (float)array4[0]));
					}
					array.Push(new Vector4(vector.x - num, vector.y, vector.z, (float)array4[0]));
				}
				j = 0;
				if (
					room.objectGrid[i, j] != 2 &&
					room.objectGrid[i, j] != 100 &&
					groundLevelGrid[i + room.originX, j + room.originY] >= 0 &&
					!EntranceNear(room.originX + i, room.originY + j, floor) &&
					!array5[i, j]
				)
				{
					if (room.masterGrid != null)
					{
						num2 = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", dungeonOrigin.position.y, RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityBuiltins.parseFloat(room.masterGrid[i, j]), RuntimeServices.InvokeBinaryOperator("op_Division", UnityRuntimeServices.GetProperty(globalGameControls, "boxSize"), 2))));
					}
					else
					{
						num2 = dungeonOrigin.position.y;
					}
					vector = P(room.originX + i, room.originY + j, 0);
					vector.y = num2;
					vector += array2[2];
					// On the bottom wall the -25 spot is dropped when the tile to the right holds
					// stairs code 4.
					if (room.masterStairsGrid != null && i < room.sizeX - 1)
					{
						if (room.masterStairsGrid[i + 1, j] != 4)
						{
							array.Push(new Vector4(vector.x - num, vector.y, vector.z, (float)array4[2]));
						}
					}
					else
					{
						array.Push(new Vector4(vector.x - num, vector.y, vector.z, (float)array4[2]));
					}
					array.Push(new Vector4(vector.x + num, vector.y, vector.z, (float)array4[2]));
				}
				i++;
			}
			// The side columns skip the first and last rows, whose corner tiles the row pass
			// already covered.
			j = 1;
			while (j < room.sizeY - 1)
			{
				i = room.sizeX - 1;
				if (
					room.objectGrid[i, j] != 2 &&
					room.objectGrid[i, j] != 100 &&
					groundLevelGrid[i + room.originX, j + room.originY] >= 0 &&
					!EntranceNear(room.originX + i, room.originY + j, floor) &&
					!array5[i, j]
				)
				{
					if (room.masterGrid != null)
					{
						num2 = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", dungeonOrigin.position.y, RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityBuiltins.parseFloat(room.masterGrid[i, j]), RuntimeServices.InvokeBinaryOperator("op_Division", UnityRuntimeServices.GetProperty(globalGameControls, "boxSize"), 2))));
					}
					else
					{
						num2 = dungeonOrigin.position.y;
					}
					vector = P(room.originX + i, room.originY + j, 0);
					vector.y = num2;
					vector += array2[1];
					array.Push(new Vector4(vector.x, vector.y, vector.z + num, (float)array4[1]));
					// j runs from 1 to sizeY - 2 here, so the bounds test always passes and only
					// stairs code 1 on the tile below decides the -25 spot.
					if (room.masterStairsGrid != null && j > 0)
					{
						if (room.masterStairsGrid[i, j - 1] != 1)
						{
							array.Push(new Vector4(vector.x, vector.y, vector.z - num, (float)array4[1]));
						}
					}
					else
					{
						array.Push(new Vector4(vector.x, vector.y, vector.z - num, (float)array4[1]));
					}
				}
				i = 0;
				if (
					room.objectGrid[i, j] != 2 &&
					room.objectGrid[i, j] != 100 &&
					groundLevelGrid[i + room.originX, j + room.originY] >= 0 &&
					!EntranceNear(room.originX + i, room.originY + j, floor) &&
					!array5[i, j]
				)
				{
					if (room.masterGrid != null)
					{
						num2 = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", dungeonOrigin.position.y, RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityBuiltins.parseFloat(room.masterGrid[i, j]), RuntimeServices.InvokeBinaryOperator("op_Division", UnityRuntimeServices.GetProperty(globalGameControls, "boxSize"), 2))));
					}
					else
					{
						num2 = dungeonOrigin.position.y;
					}
					vector = P(room.originX + i, room.originY + j, 0);
					vector.y = num2;
					vector += array2[3];
					array.Push(new Vector4(vector.x, vector.y, vector.z + num, (float)array4[3]));
					if (room.masterStairsGrid != null && j < room.sizeY - 1)
					{
						// On the left wall the -25 spot depends only on stairs code 3 on the tile
						// above.
						if (room.masterStairsGrid[i, j + 1] != 3)
						{
							array.Push(new Vector4(vector.x, vector.y, vector.z - num, (float)array4[3]));
						}
					}
					else
					{
						array.Push(new Vector4(vector.x, vector.y, vector.z - num, (float)array4[3]));
					}
				}
				j++;
			}
		}
		// Without a masterGrid the room is flat, so there are no height steps to add.
		if (room.masterGrid == null)
		{
			return array;
		}
		if (onlyAtOuterWalls)
		{
			return array;
		}
		i = 0;
		while (i < room.sizeX)
		{
			j = 0;
			while (j < room.sizeY)
			{
				// Requires masterStairsGrid whenever masterGrid exists, as SetRoomVariant creates
				// them together; stairs tiles are skipped.
				if (room.masterStairsGrid[i, j] != 0)
				{
					j++;
					continue;
				}
				if (
					room.objectGrid[i, j] != 2 &&
					room.objectGrid[i, j] != 100 &&
					groundLevelGrid[i + room.originX, j + room.originY] >= 0 &&
					!EntranceNear(room.originX + i, room.originY + j, floor)
				)
				{
					num2 = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", dungeonOrigin.position.y, RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityBuiltins.parseFloat(room.masterGrid[i, j]), RuntimeServices.InvokeBinaryOperator("op_Division", UnityRuntimeServices.GetProperty(globalGameControls, "boxSize"), 2))));
					l = 0;
					while (l < 4)
					{
						// Neighbours outside the room are skipped.
						if (
							i + array3[l].x < 0 ||
							j + array3[l].y < 0 ||
							i + array3[l].x >= room.sizeX ||
							!(j + array3[l].y < room.sizeY)
						)
						{
							l++;
							continue;
						}
						// By default this marks the foot of a higher neighbour, one spot per such
						// side, facing it. With atEdgeToLowerInstead it marks the rim of a drop to
						// a lower neighbour that is not stairs. For example, floor tile (2,1) at
						// level 0 below a platform at (2,2) matches side 0, giving a spot 30 units
						// toward +z with yaw 0 at level-0 height.
						if (
							(room.masterGrid[(int)(i + array3[l].x), (int)(j + array3[l].y)] > room.masterGrid[i, j] && !atEdgeToLowerInstead) ||
							(room.masterGrid[(int)(i + array3[l].x), (int)(j + array3[l].y)] < room.masterGrid[i, j] && atEdgeToLowerInstead && room.masterStairsGrid[(int)(i + array3[l].x), (int)(j + array3[l].y)] == 0)
						)
						{
							vector = P(room.originX + i, room.originY + j, 0);
							vector.y = num2;
							vector += array2[l];
							array.Push(new Vector4(vector.x, vector.y, vector.z, (float)array4[l]));
						}
						l++;
					}
				}
				j++;
			}
			i++;
		}
		return array;
	}

	/// <summary>
	/// In cellar rooms with a masterGrid, raises objectGrid to at least 88 on the 3 by 3 block
	/// around the first level-1 tile, clipped to the room; values already above 88 stay. It scans x
	/// first and returns after that tile, so it handles one platform, which is all SetRoomVariant
	/// ever sets. For example, a platform at (0,3) in a 4 by 5 room covers x 0..1 and y 2..4.
	/// </summary>
	public virtual void InvalidateObjectGridAroundPlatform(Room room)
	{
		if (room.detailType.architectureType != ArchitectureType.Cellar)
		{
			return;
		}
		if (room.masterGrid == null)
		{
			return;
		}
		int num;
		num = default(int);
		int num2;
		num2 = default(int);
		int num3;
		num3 = default(int);
		int num4;
		num4 = default(int);
		num = 0;
		while (num < room.sizeX)
		{
			num2 = 0;
			while (num2 < room.sizeY)
			{
				if (room.masterGrid[num, num2] == 1)
				{
					for (num3 = Mathf.Clamp(num - 1, 0, room.sizeX - 1); num3 <= Mathf.Clamp(num + 1, 0, room.sizeX - 1); num3++)
					{
						for (num4 = Mathf.Clamp(num2 - 1, 0, room.sizeY - 1); num4 <= Mathf.Clamp(num2 + 1, 0, room.sizeY - 1); num4++)
						{
							room.objectGrid[num3, num4] = Mathf.Max(88, room.objectGrid[num3, num4]);
						}
					}
					return;
				}
				num2++;
			}
			num++;
		}
	}

	/// <summary>
	/// Returns true for v from 1 to 6, 10, 13 and 14, and false for everything else, including 0
	/// and negatives. The v &gt; 0 test limits the range check to 1..5, and each later test can
	/// only turn false into true. For example, v = 7 fails every test, while v = 13 passes the
	/// first equality test.
	/// </summary>
	public virtual bool NeedsElevatedSpot(int v)
	{
		bool flag;
		flag = v > 0;
		if (v > 0)
		{
			flag = v <= 5;
		}
		if (!flag)
		{
			flag = v == 13;
		}
		if (!flag)
		{
			flag = v == 14;
		}
		if (!flag)
		{
			flag = v == 10;
		}
		if (!flag)
		{
			flag = v == 6;
		}
		return flag;
	}

	/// <summary>
	/// Picks the room's gameplay variant at random from those its detail type allows and
	/// floor.number has reached. For cellar or torture chamber rooms whose variant needs height, it
	/// then builds fresh masterGrid and masterStairsGrid with one raised tile and one adjacent
	/// stairs tile.
	/// </summary>
	public virtual void SetRoomVariant(Floor floor, Room room)
	{
		// Rooms with sizeX + sizeY = 6, such as 3 by 3 or 2 by 4, always keep the Default variant.
		if (room.sizeX + room.sizeY == 6)
		{
			room.gameplayVariant = Variant.Default;
			return;
		}
		Array array;
		array = new Array();
		int num;
		if (room.isGrateRoom)
		{
			num = 0;
			while (num < UnityScript.Lang.Extensions.get_length(room.detailType.gameplayVariants))
			{
				// A variant qualifies once floor.number is at least its entry in variantMinFloors.
				// Grate rooms also exclude RangedAndSkulls, TurretsAndSkulls, MeleeAndSkulls and
				// SkullsOnly, and Default is never a candidate.
				if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual", floor.number, RuntimeServices.GetSlice(globalGameControls, "variantMinFloors", new object[] { room.detailType.gameplayVariants[num] }))))
				{
					if (room.detailType.gameplayVariants[num] == Variant.RangedAndSkulls)
					{
						num++;
						continue;
					}
					if (room.detailType.gameplayVariants[num] == Variant.TurretsAndSkulls)
					{
						num++;
						continue;
					}
					if (room.detailType.gameplayVariants[num] == Variant.MeleeAndSkulls)
					{
						num++;
						continue;
					}
					if (room.detailType.gameplayVariants[num] == Variant.SkullsOnly)
					{
						num++;
						continue;
					}
					if (room.detailType.gameplayVariants[num] != Variant.Default)
					{
						array.Push(room.detailType.gameplayVariants[num]);
					}
				}
				num++;
			}
		}
		else
		{
			num = 0;
			while (num < UnityScript.Lang.Extensions.get_length(room.detailType.gameplayVariants))
			{
				if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual", floor.number, RuntimeServices.GetSlice(globalGameControls, "variantMinFloors", new object[] { room.detailType.gameplayVariants[num] }))) && room.detailType.gameplayVariants[num] != Variant.Default)
				{
					array.Push(room.detailType.gameplayVariants[num]);
				}
				num++;
			}
		}
		// Default is used only as the fallback when no variant qualifies.
		if (array.length == 0)
		{
			room.gameplayVariant = Variant.Default;
			return;
		}
		room.gameplayVariant = (Variant)array[UnityEngine.Random.Range(0, array.length)];
		// MageSummoner is never kept: it becomes MageAndSkulls, and the height test below uses the
		// replaced value.
		if (room.gameplayVariant == Variant.MageSummoner)
		{
			room.gameplayVariant = Variant.MageAndSkulls;
		}
		// Logs the room's origin, size and chosen variant to the Unity console.
		print(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Room with origin [", room.originX), ","), room.originY), "] and size "), room.sizeX), "*"), room.sizeY), " has Variant: "), room.gameplayVariant));
		int num2;
		num2 = (int)room.gameplayVariant;
		bool flag;
		flag = false;
		flag = NeedsElevatedSpot(num2);
		int num3;
		num3 = default(int);
		int num4;
		num4 = default(int);
		int num5;
		num5 = default(int);
		Array array2;
		array2 = new Array();
		if (room.detailType.architectureType == ArchitectureType.Cellar || room.detailType.architectureType == ArchitectureType.TortureChamber)
		{
			if (flag)
			{
				// The new arrays start at 0 everywhere, so any earlier grids are replaced and the
				// room ends up with only the one platform and stairs tile set below.
				room.masterGrid = (int[,])System.Array.CreateInstance(typeof(int), new int[2]
				{
					room.sizeX,
					room.sizeY
				});
				room.masterStairsGrid = (int[,])System.Array.CreateInstance(typeof(int), new int[2]
				{
					room.sizeX,
					room.sizeY
				});
				Array array3;
				array3 = new Array();
				// Each candidate is (platformX, platformY, stairsX, stairsY) in world grid
				// coordinates, with its stairs code at the same index in array3. Code 3 means
				// stairs at y + 1, 1 at y - 1, 4 at x + 1 and 2 at x - 1. Edge platforms are taken
				// at every second tile, starting one in from the corner.
				num3 = room.originX + 1;
				while (num3 < room.originX + room.sizeX)
				{
					array2.Push(new Vector4((float)num3, (float)room.originY, (float)num3, (float)(room.originY + 1)));
					array3.Push(3);
					array2.Push(new Vector4((float)num3, (float)(room.originY + room.sizeY - 1), (float)num3, (float)(room.originY + room.sizeY - 2)));
					array3.Push(1);
					num3 += 2;
				}
				num4 = room.originY + 1;
				while (num4 < room.originY + room.sizeY)
				{
					array2.Push(new Vector4((float)room.originX, (float)num4, (float)(room.originX + 1), (float)num4));
					array3.Push(4);
					array2.Push(new Vector4((float)(room.originX + room.sizeX - 1), (float)num4, (float)(room.originX + room.sizeX - 2), (float)num4));
					array3.Push(2);
					num4 += 2;
				}
				// Every inner tile is also a candidate, with its stairs to the left.
				num3 = room.originX + 1;
				while (num3 < room.originX + room.sizeX - 1)
				{
					for (num4 = room.originY + 1; num4 < room.originY + room.sizeY - 1; num4++)
					{
						array2.Push(new Vector4((float)num3, (float)num4, (float)(num3 - 1), (float)num4));
						array3.Push(2);
					}
					num3++;
				}
				// For example, a 6 by 4 room at origin (10,20) gives bottom and top x of 11, 13
				// and 15, side y of 21 and 23, and inner x 11..14 by y 21..22. That makes 6 + 4 +
				// 8 = 18 candidates, so num5 is 0..17.
				num5 = UnityEngine.Random.Range(0, array2.length);
				Vector2 vector;
				// Subtracting the origin turns the chosen candidate into room-local indices for
				// the grids.
				vector = new Vector2(RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(array2[num5], "x"), room.originX)), RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(array2[num5], "y"), room.originY)));
				Vector3 vector2;
				vector2 = new Vector3(RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(array2[num5], "z"), room.originX)), RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(array2[num5], "w"), room.originY)), RuntimeServices.UnboxSingle(array3[num5]));
				room.masterGrid[(int)vector.x, (int)vector.y] = 1;
				room.masterStairsGrid[(int)vector2.x, (int)vector2.y] = (int)vector2.z;
			}
		}
	}
}

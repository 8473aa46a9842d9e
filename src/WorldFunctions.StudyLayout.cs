/*
 * Study and library layout code on a grid floor: TryOverpass tests whether an overpass can start
 * at a cell of type 4 and reach a Library or MasterRoom room, and packs the result into a Vector4.
 * LibraryRoundBlockedHere supports TryOverpass by saying whether a cell is excluded for a library
 * whose auxArray[0][0] is 2. CreateStudy fills a study with an inner room or a pulpit, records
 * which one in auxArray[0][11], and may then reroll the room's gameplay variant. Both library
 * checks call InitializeLibrary before reading the target room's auxArray, so that array must be
 * ready before its slots are read.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

public partial class WorldFunctions : MonoBehaviour
{
	/// <summary>
	/// Returns (-1,-1,-1,-1) on any rejection. On success it returns (target arrayIndex, kind,
	/// match, -1), where kind is 0 when the target is reached three steps away across a type 6 cell
	/// and 1 when it is adjacent. Match is 0 when both walker-through flags equal eWT and tWT, 2
	/// when the target has exit true and target false, and 1 otherwise.
	/// </summary>
	public virtual Vector4 TryOverpass(Floor floor, Room room, int roomIndex, int x, int y, int incX, int incY, bool eWT, bool tWT)
	{
		// Constant true, so each comparison with flag below just tests that the bool is set.
		bool flag = true;
		Vector4 result;
		// The start cell must be type 4 with nothing in upperGrid above it, and the next cell
		// along (incX, incY) must fall inside the grid.
		if (floor.grid[x, y] != 4)
		{
			result = new Vector4((float)(-1), (float)(-1), (float)(-1), (float)(-1));
		}
		else if (upperGrid[x, y] > 0)
		{
			result = new Vector4((float)(-1), (float)(-1), (float)(-1), (float)(-1));
		}
		else if (x + incX >= floor.grid.GetLength(0))
		{
			result = new Vector4((float)(-1), (float)(-1), (float)(-1), (float)(-1));
		}
		else if (y + incY >= floor.grid.GetLength(1))
		{
			result = new Vector4((float)(-1), (float)(-1), (float)(-1), (float)(-1));
		}
		else if (x + incX < 0)
		{
			result = new Vector4((float)(-1), (float)(-1), (float)(-1), (float)(-1));
		}
		else if (y + incY < 0)
		{
			result = new Vector4((float)(-1), (float)(-1), (float)(-1), (float)(-1));
		}
		else
		{
			// room.auxArray[1] holds flat x,y pairs. If the cell one step behind the start,
			// (x-incX, y-incY), is one of those pairs, the overpass is refused.
			for (int i = 0; RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", i, UnityRuntimeServices.GetProperty(room.auxArray[1], "length"))); i += 2)
			{
				if (RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[1] { i }), x - incX) && RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[1] { i + 1 }), y - incY))
				{
					return new Vector4((float)(-1), (float)(-1), (float)(-1), (float)(-1));
				}
			}
			Room room2 = null;
			// A type 6 cell between the two rooms is crossed only if it is not raised in
			// groundLevelGrid and its slope is 0 or 10. The target must then be a type 3 cell
			// exactly three steps out.
			if (floor.grid[x + incX, y + incY] == 6)
			{
				if (groundLevelGrid[x + incX, y + incY] > 0)
				{
					return new Vector4((float)(-1), (float)(-1), (float)(-1), (float)(-1));
				}
				if (slopeGrid[x + incX, y + incY] != 0 && slopeGrid[x + incX, y + incY] != 10)
				{
					return new Vector4((float)(-1), (float)(-1), (float)(-1), (float)(-1));
				}
				// Bounds are checked before the grid read at three steps, so an out-of-range index
				// cannot be thrown.
				if (x + incX * 3 >= floor.grid.GetLength(0))
				{
					return new Vector4((float)(-1), (float)(-1), (float)(-1), (float)(-1));
				}
				if (y + incY * 3 >= floor.grid.GetLength(1))
				{
					return new Vector4((float)(-1), (float)(-1), (float)(-1), (float)(-1));
				}
				if (x + incX * 3 < 0)
				{
					return new Vector4((float)(-1), (float)(-1), (float)(-1), (float)(-1));
				}
				if (y + incY * 3 < 0)
				{
					return new Vector4((float)(-1), (float)(-1), (float)(-1), (float)(-1));
				}
				if (floor.grid[x + incX * 3, y + incY * 3] != 3)
				{
					return new Vector4((float)(-1), (float)(-1), (float)(-1), (float)(-1));
				}
				// indexGrid maps the cell to its index in floor.rooms.
				room2 = floor.rooms[floor.indexGrid[x + incX * 3, y + incY * 3]];
				if (room2.detailType.architectureType != ArchitectureType.Library)
				{
					return new Vector4((float)(-1), (float)(-1), (float)(-1), (float)(-1));
				}
				// Runs before auxArray is read, because every later check reads the library's aux
				// slots.
				InitializeLibrary(room2);
				if (room2.auxArray != null)
				{
					// A library whose auxArray[2] already lists roomIndex is refused, so the same
					// pair of rooms is not linked twice.
					for (int i = 0; RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", i, UnityRuntimeServices.GetProperty(room2.auxArray[2], "length"))); i++)
					{
						if (RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(room2.auxArray[2], string.Empty, new object[1] { i }), roomIndex))
						{
							return new Vector4((float)(-1), (float)(-1), (float)(-1), (float)(-1));
						}
					}
				}
				// When slot 0 is 2, the entry cell must not be blocked by LibraryRoundBlockedHere,
				// the library must have no linked rooms yet, and the cell must not already be one
				// of its recorded pairs.
				if (RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(room2.auxArray[0], string.Empty, new object[1] { 0 }), 2))
				{
					if (LibraryRoundBlockedHere(x + incX * 3, y + incY * 3, room2))
					{
						return new Vector4((float)(-1), (float)(-1), (float)(-1), (float)(-1));
					}
					if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty(room2.auxArray[2], "length"), 0)))
					{
						return new Vector4((float)(-1), (float)(-1), (float)(-1), (float)(-1));
					}
					for (int i = 0; RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", i, UnityRuntimeServices.GetProperty(room2.auxArray[1], "length"))); i += 2)
					{
						if (RuntimeServices.EqualityOperator(x + incX * 3, RuntimeServices.GetSlice(room2.auxArray[1], string.Empty, new object[1] { i })) && RuntimeServices.EqualityOperator(y + incY * 3, RuntimeServices.GetSlice(room2.auxArray[1], string.Empty, new object[1] { i + 1 })))
						{
							return new Vector4((float)(-1), (float)(-1), (float)(-1), (float)(-1));
						}
					}
				}
				// A target with exit false and target true is refused on this path. The
				// adjacent-library path below has no such check.
				if (!room2.exitWalkerThrough && room2.targetWalkerThrough == flag)
				{
					return new Vector4((float)(-1), (float)(-1), (float)(-1), (float)(-1));
				}
				// Tested before the exit-only case, so a full flag match always yields match code
				// 0.
				if (room2.exitWalkerThrough == eWT && room2.targetWalkerThrough == tWT)
				{
					return new Vector4((float)((float)room2.arrayIndex), (float)0, (float)0, (float)(-1));
				}
				if (room2.exitWalkerThrough == flag && !room2.targetWalkerThrough)
				{
					return new Vector4((float)((float)room2.arrayIndex), (float)0, (float)2, (float)(-1));
				}
				// In the fallback case, slot 17 of auxArray[0] is set to 1 only while slot 0 is
				// still -1.
				if (RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(room2.auxArray[0], string.Empty, new object[1] { 0 }), -1))
				{
					RuntimeServices.SetSlice(room2.auxArray[0], string.Empty, new object[2] { 17, 1 });
				}
				return new Vector4((float)((float)room2.arrayIndex), (float)0, (float)1, (float)(-1));
			}
			// Adjacent type 3 cell: the same library checks apply at (x+incX, y+incY), with kind
			// 1.
			if (floor.grid[x + incX, y + incY] == 3)
			{
				room2 = floor.rooms[floor.indexGrid[x + incX, y + incY]];
				if (room2.detailType.architectureType != ArchitectureType.Library)
				{
					// Non-library neighbour: only a MasterRoom whose masterGrid cell at the offset
					// from its origin equals 2 is accepted. It accepts a full flag match (code 0)
					// or exit-only (code 2) and has no code 1 fallback.
					return (room2.detailType.architectureType != ArchitectureType.MasterRoom) ? new Vector4((float)(-1), (float)(-1), (float)(-1), (float)(-1)) : ((room2.masterGrid == null) ? new Vector4((float)(-1), (float)(-1), (float)(-1), (float)(-1)) : ((room2.masterGrid[x + incX - room2.originX, y + incY - room2.originY] != 2) ? new Vector4((float)(-1), (float)(-1), (float)(-1), (float)(-1)) : ((room2.exitWalkerThrough == eWT && room2.targetWalkerThrough == tWT) ? new Vector4((float)((float)room2.arrayIndex), (float)1, (float)0, (float)(-1)) : ((room2.exitWalkerThrough != flag || room2.targetWalkerThrough) ? new Vector4((float)(-1), (float)(-1), (float)(-1), (float)(-1)) : new Vector4((float)((float)room2.arrayIndex), (float)1, (float)2, (float)(-1))))));
				}
				InitializeLibrary(room2);
				if (room2.auxArray != null)
				{
					for (int i = 0; RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", i, UnityRuntimeServices.GetProperty(room2.auxArray[2], "length"))); i++)
					{
						if (RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(room2.auxArray[2], string.Empty, new object[1] { i }), roomIndex))
						{
							return new Vector4((float)(-1), (float)(-1), (float)(-1), (float)(-1));
						}
					}
				}
				if (RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(room2.auxArray[0], string.Empty, new object[1] { 0 }), 2))
				{
					if (LibraryRoundBlockedHere(x + incX, y + incY, room2))
					{
						return new Vector4((float)(-1), (float)(-1), (float)(-1), (float)(-1));
					}
					if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty(room2.auxArray[2], "length"), 0)))
					{
						return new Vector4((float)(-1), (float)(-1), (float)(-1), (float)(-1));
					}
					for (int i = 0; RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", i, UnityRuntimeServices.GetProperty(room2.auxArray[1], "length"))); i += 2)
					{
						if (RuntimeServices.EqualityOperator(x + incX, RuntimeServices.GetSlice(room2.auxArray[1], string.Empty, new object[1] { i })) && RuntimeServices.EqualityOperator(y + incY, RuntimeServices.GetSlice(room2.auxArray[1], string.Empty, new object[1] { i + 1 })))
						{
							return new Vector4((float)(-1), (float)(-1), (float)(-1), (float)(-1));
						}
					}
				}
				if (room2.exitWalkerThrough == eWT && room2.targetWalkerThrough == tWT)
				{
					return new Vector4((float)((float)room2.arrayIndex), (float)1, (float)0, (float)(-1));
				}
				if (room2.exitWalkerThrough == flag && !room2.targetWalkerThrough)
				{
					return new Vector4((float)((float)room2.arrayIndex), (float)1, (float)2, (float)(-1));
				}
				if (RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(room2.auxArray[0], string.Empty, new object[1] { 0 }), -1))
				{
					RuntimeServices.SetSlice(room2.auxArray[0], string.Empty, new object[2] { 17, 1 });
				}
				return new Vector4((float)((float)room2.arrayIndex), (float)1, (float)1, (float)(-1));
			}
			// Any other neighbour cell type is refused.
			result = new Vector4((float)(-1), (float)(-1), (float)(-1), (float)(-1));
		}
		return result;
	}

	/// <summary>
	/// Slot 18 of auxArray[0] picks one of four L-shaped groups of three cells at offsets 0..2 from
	/// the origin. Only those cells return false. For example, with slot 18 = 2 and origin (10,5),
	/// the allowed cells are (12,7), (12,6) and (11,7). Any slot 18 value outside 0..3 blocks every
	/// cell.
	/// </summary>
	public virtual bool LibraryRoundBlockedHere(int x, int y, Room otherRoom)
	{
		if (RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(otherRoom.auxArray[0], string.Empty, new object[1] { 18 }), 0))
		{
			if (x == otherRoom.originX && y == otherRoom.originY)
			{
				return false;
			}
			if (x == otherRoom.originX && y == otherRoom.originY + 1)
			{
				return false;
			}
			if (x == otherRoom.originX + 1 && y == otherRoom.originY)
			{
				return false;
			}
		}
		if (RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(otherRoom.auxArray[0], string.Empty, new object[1] { 18 }), 1))
		{
			if (x == otherRoom.originX && y == otherRoom.originY + 2)
			{
				return false;
			}
			if (x == otherRoom.originX && y == otherRoom.originY + 1)
			{
				return false;
			}
			if (x == otherRoom.originX + 1 && y == otherRoom.originY + 2)
			{
				return false;
			}
		}
		if (RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(otherRoom.auxArray[0], string.Empty, new object[1] { 18 }), 2))
		{
			if (x == otherRoom.originX + 2 && y == otherRoom.originY + 2)
			{
				return false;
			}
			if (x == otherRoom.originX + 2 && y == otherRoom.originY + 1)
			{
				return false;
			}
			if (x == otherRoom.originX + 1 && y == otherRoom.originY + 2)
			{
				return false;
			}
		}
		if (RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(otherRoom.auxArray[0], string.Empty, new object[1] { 18 }), 3))
		{
			if (x == otherRoom.originX + 2 && y == otherRoom.originY)
			{
				return false;
			}
			if (x == otherRoom.originX + 2 && y == otherRoom.originY + 1)
			{
				return false;
			}
			if (x == otherRoom.originX + 1 && y == otherRoom.originY)
			{
				return false;
			}
		}
		// Reached when no case matched, including when slot 18 holds an unlisted value.
		return true;
	}

	/// <summary>
	/// Sets auxArray[0][11] to 0 when an inner room is built and to 1 when a pulpit is built. If
	/// neither can be built, only a message is printed and the slot stays as InitializeStudy left
	/// it.
	/// </summary>
	public virtual void CreateStudy(Floor floor, Room room)
	{
		InitializeStudy(room);
		// flag2 is true for variants 3, 4, 5, 10, 13 and 14. Such studies always try the pulpit
		// first and keep their variant afterwards.
		int num = (int)room.gameplayVariant;
		bool flag = num >= 3 && num <= 5;
		if (!flag)
			flag = num == 10;
		if (!flag)
			flag = num == 13;
		if (!flag)
			flag = num == 14;
		bool flag2 = flag;
		// Random.value lies in [0,1], so with studyInnerRoomRate 0.3 about 30% of studies whose
		// variant is not in that set try the inner room first. The rate is read as a dynamic
		// property of globalGameControls.
		if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityEngine.Random.value, UnityRuntimeServices.GetProperty(globalGameControls, "studyInnerRoomRate"))) && !flag2)
		{
			bool flag3 = false;
			flag3 = CreateStudyInnerRoom(floor, room);
			if (flag3)
			{
				// Each branch tries its preferred feature, then the other one, and prints a
				// message when it falls back or when both fail.
				RuntimeServices.SetSlice(room.auxArray[0], string.Empty, new object[2] { 11, 0 });
			}
			else if (CreateStudyPulpit(floor, room))
			{
				RuntimeServices.SetSlice(room.auxArray[0], string.Empty, new object[2] { 11, 1 });
				MonoBehaviour.print("Couldn't create study innerRoom. Created pulpit instead");
			}
			else
			{
				MonoBehaviour.print(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Study can't get innerRoom nor pulpit (Room with origin[", room.originX), ","), room.originY), "])"));
			}
		}
		else if (CreateStudyPulpit(floor, room))
		{
			RuntimeServices.SetSlice(room.auxArray[0], string.Empty, new object[2] { 11, 1 });
		}
		else if (CreateStudyInnerRoom(floor, room))
		{
			RuntimeServices.SetSlice(room.auxArray[0], string.Empty, new object[2] { 11, 0 });
			MonoBehaviour.print("Couldn't create study pulpit. Created innerRoom instead");
		}
		else
		{
			MonoBehaviour.print(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Study can't get pulpit nor innerRoom (Room with origin[", room.originX), ","), room.originY), "])"));
		}
		// Only pulpit studies whose variant was not in the flag2 set get a new variant.
		if (RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[1] { 11 }), 1) && !flag2)
		{
			Variant[] array = new Variant[6]
			{
				Variant.MageAndMixed,
				Variant.SentryAndMelee,
				Variant.TurretsAndMage,
				Variant.MageAndMelee,
				Variant.MageAndRanged,
				Variant.RangedAndSkulls
			};
			// Random.Range with int arguments excludes the upper bound, so indices 0 to 5 are
			// equally likely.
			room.gameplayVariant = array[UnityEngine.Random.Range(0, array.Length)];
		}
	}
}

/*
 * Builds two special room layouts by instantiating prefabs from the room's detailType at grid
 * positions given by P and parenting every object under roomArchitecture. The ceremonial chamber
 * uses miniMaze flags to pick prefab variants, and the cell block uses extraGrid, entrance checks
 * and secretPassageGrid to decide each wall tile on its two side columns. A locked door is handled
 * the same way in both builders: they scan floor.lockedDoors for an entry whose x and y match the
 * tile, copy that entry's index, its z lock level and the grid coordinates onto the spawned
 * DoorInteractionSimple, and then call SetOpen if doorOpenGrid marks the tile open. The remaining
 * query methods read the same lockedDoors list and the secret entrance fields. The lockedDoors
 * elements and globalGameControls are untyped here, so their members are read and set through the
 * Boo and UnityScript runtime helpers.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

public partial class WorldFunctions : MonoBehaviour
{
	/// <summary>
	/// Chooses between two layouts. A 3x5 or 5x3 room gets a ceiling box, end columns, walls on
	/// both long sides and a centre piece for each of the three middle slots. Any other size gets a
	/// single column when sizeX is 3, or otherwise a base, a centre tile at origin+2 and up to four
	/// walls around that tile.
	/// </summary>
	public virtual void  ConstructCeremonialChamber ( Floor floor ,   Room room  )
	{
		GameObject prefab = null;
		GameObject obj = null;
		Vector3 pos = default(Vector3);
		Quaternion rot = default(Quaternion);
		// && binds tighter than ||, so this matches exactly 3x5 or 5x3 and nothing else.
		if (room.sizeX == 3 && room.sizeY == 5 || room.sizeX == 5 && room.sizeY == 3)
		{
			// When flag is true the room is 3 wide and runs along Y. For origin (10,20) the anchor
			// is (10,20) with no rotation; for the 5x3 case it is (10,22) turned 90 degrees.
			bool flag = room.sizeX == 3;
			if (flag)
			{
				pos = P(room.originX, room.originY, 0);
				rot = Quaternion.identity;
			}
			else
			{
				pos = P(room.originX, room.originY + room.sizeY - 1, 0);
				rot = Quaternion.Euler(0f, 90f, 0f);
			}
			prefab = room.detailType.ceilingBox;
			obj = (GameObject)Instantiate(prefab, pos, rot);
			obj.transform.parent = roomArchitecture;
			// miniMaze[0,3] also decides between additionalPrefabs[5] and [4] for the centre
			// pieces further down.
			if (room.miniMaze[0, 3])
			{
				prefab = room.detailType.columnPrefabHTile;
			}
			else
			{
				prefab = room.detailType.columnPrefabTop;
			}
			obj = (GameObject)Instantiate(prefab, pos, rot);
			obj.transform.parent = roomArchitecture;
			// i walks the three middle slots between the two ends. With flag true and origin
			// (10,20), i=0 puts walls at (10,21) turned 90 and at (12,21) turned 270, facing each
			// other.
			for (int i = 0; i < 3; i++)
			{
				if (room.miniMaze[0, i])
				{
					prefab = room.detailType.additionalPrefabs[8];
				}
				else
				{
					prefab = room.detailType.additionalPrefabs[7];
				}
				if (flag)
				{
					rot = Quaternion.Euler(0f, 90f, 0f);
					pos = P(room.originX, room.originY + 1 + i, 0);
					obj = (GameObject)Instantiate(prefab, pos, rot);
					obj.transform.parent = roomArchitecture;
					rot = Quaternion.Euler(0f, 270f, 0f);
					pos = P(room.originX + room.sizeX - 1, room.originY + 1 + i, 0);
					obj = (GameObject)Instantiate(prefab, pos, rot);
					obj.transform.parent = roomArchitecture;
				}
				else
				{
					rot = Quaternion.Euler(0f, 0f, 0f);
					pos = P(room.originX + 1 + i, room.originY, 0);
					obj = (GameObject)Instantiate(prefab, pos, rot);
					obj.transform.parent = roomArchitecture;
					rot = Quaternion.Euler(0f, 180f, 0f);
					pos = P(room.originX + 1 + i, room.originY + room.sizeY - 1, 0);
					obj = (GameObject)Instantiate(prefab, pos, rot);
					obj.transform.parent = roomArchitecture;
				}
				if (flag)
				{
					pos = P(room.originX + 1, room.originY + 1 + i, 0);
					rot = Quaternion.Euler(0f, 270f, 0f);
				}
				else
				{
					pos = P(room.originX + 1 + i, room.originY + 1, 0);
					rot = Quaternion.identity;
				}
				// A set slot flag gets a single centre piece. A clear slot gets
				// additionalPrefabs[2] plus a floor plane, reusing the pos from the branch above.
				if (room.miniMaze[0, i])
				{
					if (room.miniMaze[0, 3])
					{
						prefab = room.detailType.additionalPrefabs[5];
					}
					else
					{
						prefab = room.detailType.additionalPrefabs[4];
					}
					obj = (GameObject)Instantiate(prefab, pos, rot);
					obj.transform.parent = roomArchitecture;
				}
				else
				{
					prefab = room.detailType.additionalPrefabs[2];
					obj = (GameObject)Instantiate(prefab, pos, rot);
					obj.transform.parent = roomArchitecture;
					prefab = floor.type.floorPlane;
					// boxSize is read dynamically from globalGameControls, so the arithmetic goes
					// through the runtime operators. The plane is dropped half a box below the
					// tile position.
					pos.y = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", pos.y, RuntimeServices.InvokeBinaryOperator("op_Division", UnityRuntimeServices.GetProperty(globalGameControls, "boxSize"), 2)));
					if (flag)
					{
						// The 270 degree X rotation lays the plane flat, and the Y angle of 0 or
						// 90 follows the room's orientation.
						rot = Quaternion.Euler(270f, 0f, 0f);
					}
					else
					{
						rot = Quaternion.Euler(270f, 90f, 0f);
					}
					obj = (GameObject)Instantiate(prefab, pos, rot);
					obj.transform.parent = roomArchitecture;
				}
			}
		}
		else
		{
			pos = P(room.originX, room.originY, 0);
			rot = Quaternion.identity;
			if (room.sizeX == 3)
			{
				if (room.miniMaze[0, 0])
				{
					prefab = room.detailType.columnPrefabTile;
				}
				else
				{
					prefab = room.detailType.columnPrefabBase;
				}
				obj = (GameObject)Instantiate(prefab, pos, rot);
				obj.transform.parent = roomArchitecture;
			}
			else
			{
				// miniMaze[0,2] swaps basePrefab for additionalPrefabs[0]. additionalPrefabs[1] is
				// placed at the same spot in either case.
				if (room.miniMaze[0, 2])
				{
					prefab = room.detailType.additionalPrefabs[0];
				}
				else
				{
					prefab = room.detailType.basePrefab;
				}
				obj = (GameObject)Instantiate(prefab, pos, rot);
				obj.transform.parent = roomArchitecture;
				prefab = room.detailType.additionalPrefabs[1];
				obj = (GameObject)Instantiate(prefab, pos, rot);
				obj.transform.parent = roomArchitecture;
				// The centre tile is two steps in on both axes; for example, origin (4,6) gives
				// (6,8).
				pos = P(room.originX + 2, room.originY + 2, 0);
				bool[] directionsAvailableToBuild = new bool[4];
				// A locked door here occupies the 270 degree side. Direction 2 maps to that same
				// rotation below, so it is forced off and the wall piece does not overlap the
				// door.
				if (LockedCellOnTile(floor, room.originX + 2, room.originY + 2))
				{
					directionsAvailableToBuild[0] = true;
					directionsAvailableToBuild[1] = true;
					directionsAvailableToBuild[2] = false;
					directionsAvailableToBuild[3] = true;
					prefab = room.detailType.additionalPrefabs[3];
					rot = Quaternion.Euler(0f, 270f, 0f);
					obj = (GameObject)Instantiate(prefab, pos, rot);
					obj.transform.parent = roomArchitecture;
					// The door component sits on the object referenced by the prefab's
					// PointToChild. It is held as Component, so its fields are set by name.
					Component ds = (DoorInteractionSimple)((PointToChild)obj.GetComponent(typeof(PointToChild))).thing.GetComponent(typeof(DoorInteractionSimple));
					// LockedCellOnTile has just found an entry with these coordinates, so the scan
					// always replaces -1. With duplicate entries the last one wins.
					int lockIndex = -1;
					for (int i = 0; i < floor.lockedDoors.length; i++)
					{
						if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(floor.lockedDoors[i], "x"), room.originX + 2) && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(floor.lockedDoors[i], "y"), room.originY + 2))
						{
							lockIndex = i;
						}
					}
					RuntimeServices.SetProperty(ds, "lDIndex", lockIndex);
					// The entry's z is the lock level, the same value GetDoorTileIsLocked returns.
					RuntimeServices.SetProperty(ds, "lockLevel", UnityRuntimeServices.GetProperty(floor.lockedDoors[lockIndex], "z"));
					RuntimeServices.SetProperty(ds, "gridX", room.originX + 2);
					RuntimeServices.SetProperty(ds, "gridY", room.originY + 2);
					// SetOpen runs after the fields are assigned, so the door starts open with its
					// lock data already in place.
					if (floor.doorOpenGrid[room.originX + 2, room.originY + 2])
					{
						UnityRuntimeServices.Invoke(ds, "SetOpen", new object[0], typeof(MonoBehaviour));
					}
				}
				else
				{
					// Without a door, the four wall directions come from the 2x2 corner of
					// miniMaze.
					directionsAvailableToBuild[0] = room.miniMaze[0, 0];
					directionsAvailableToBuild[1] = room.miniMaze[1, 0];
					directionsAvailableToBuild[2] = room.miniMaze[0, 1];
					directionsAvailableToBuild[3] = room.miniMaze[1, 1];
				}
				// Direction 3 maps to 0 degrees, 0 to 90, 1 to 180 and 2 to 270; every wall is
				// additionalPrefabs[6].
				if (directionsAvailableToBuild[3])
				{
					prefab = room.detailType.additionalPrefabs[6];
					rot = Quaternion.identity;
					obj = (GameObject)Instantiate(prefab, pos, rot);
					obj.transform.parent = roomArchitecture;
				}
				if (directionsAvailableToBuild[0])
				{
					prefab = room.detailType.additionalPrefabs[6];
					rot = Quaternion.Euler(0f, 90f, 0f);
					obj = (GameObject)Instantiate(prefab, pos, rot);
					obj.transform.parent = roomArchitecture;
				}
				if (directionsAvailableToBuild[1])
				{
					prefab = room.detailType.additionalPrefabs[6];
					rot = Quaternion.Euler(0f, 180f, 0f);
					obj = (GameObject)Instantiate(prefab, pos, rot);
					obj.transform.parent = roomArchitecture;
				}
				if (directionsAvailableToBuild[2])
				{
					prefab = room.detailType.additionalPrefabs[6];
					rot = Quaternion.Euler(0f, 270f, 0f);
					obj = (GameObject)Instantiate(prefab, pos, rot);
					obj.transform.parent = roomArchitecture;
				}
			}
		}
	}

	/// <summary>
	/// Builds a cell block in steps: interior column bases, trim along the low and high Y edges,
	/// trim along the low and high X edges, four corner pieces, and finally the two side columns
	/// row by row. The side-column step places tile columns, cell doors or plain columns, and outer
	/// walls.
	/// </summary>
	public virtual void  ConstructCellBlock ( Floor floor ,   Room room  )
	{
		GameObject prefab = null;
		GameObject obj = null;
		Vector3 pos = default(Vector3);
		Quaternion rot = default(Quaternion);
		int index = default(int);
		Component ds = null;
		int y = default(int);
		// For origin (0,0) and size 4x3, x runs 1..3 and y runs 1..2, giving six column bases.
		int x = room.originX+1;
		for (; x <= room.originX+room.sizeX-1; x++)
		{
			y = room.originY+1;
			for (; y <= room.originY+room.sizeY-1; y++)
			{
				pos = P(x, y, 0);
				obj = (GameObject)Instantiate(room.detailType.columnPrefabBase, pos, Quaternion.identity);
				obj.transform.parent = roomArchitecture;
			}
			pos = P(x, room.originY, 0);
			obj = (GameObject)Instantiate(room.detailType.additionalPrefabs[0], pos, Quaternion.identity);
			obj.transform.parent = roomArchitecture;
			// The high-edge trim is shifted back one step (x-1) and turned 180, so it covers
			// originX..originX+sizeX-2 while the low edge covers originX+1..originX+sizeX-1.
			pos = P(x-1, room.originY+room.sizeY-1, 0);
			obj = (GameObject)Instantiate(room.detailType.additionalPrefabs[0], pos, Quaternion.Euler(0f, 180f, 0f));
			obj.transform.parent = roomArchitecture;
		}
		y = room.originY;
		// Same offset pattern on the other axis. With sizeY 3, y is 0 and 1, so the left trim
		// lands on rows 0 and 1 and the right trim on rows 1 and 2.
		for (; y <= room.originY+room.sizeY-2; y++)
		{
			pos = P(room.originX, y, 0);
			obj = (GameObject)Instantiate(room.detailType.additionalPrefabs[0], pos, Quaternion.Euler(0f, 90f, 0f));
			obj.transform.parent = roomArchitecture;
			pos = P(room.originX+room.sizeX-1, y+1, 0);
			obj = (GameObject)Instantiate(room.detailType.additionalPrefabs[0], pos, Quaternion.Euler(0f, 270f, 0f));
			obj.transform.parent = roomArchitecture;
		}
		// The corners go at origin, the high-Y corner, the far corner and the high-X corner,
		// turned 0, 90, 180 and 270 degrees.
		pos = P(room.originX, room.originY, 0);
		obj = (GameObject)Instantiate(room.detailType.additionalPrefabs[1], pos, Quaternion.identity);
		obj.transform.parent = roomArchitecture;
		pos = P(room.originX, room.originY+room.sizeY-1, 0);
		obj = (GameObject)Instantiate(room.detailType.additionalPrefabs[1], pos, Quaternion.Euler(0f, 90f, 0f));
		obj.transform.parent = roomArchitecture;
		pos = P(room.originX+room.sizeX-1, room.originY+room.sizeY-1, 0);
		obj = (GameObject)Instantiate(room.detailType.additionalPrefabs[1], pos, Quaternion.Euler(0f, 180f, 0f));
		obj.transform.parent = roomArchitecture;
		pos = P(room.originX+room.sizeX-1, room.originY, 0);
		obj = (GameObject)Instantiate(room.detailType.additionalPrefabs[1], pos, Quaternion.Euler(0f, 270f, 0f));
		obj.transform.parent = roomArchitecture;
		bool yLined = false;
		y = room.originY;
		for (; y < room.originY+room.sizeY; y++)
		{
			yLined = false;
			x = room.originX;
			// The top row never gets a tile column. On other rows, an extraGrid .y value of 1
			// suppresses it.
			if (y < room.originY+room.sizeY-1)
			{
				if (room.extraGrid[x-room.originX, y-room.originY].y == 1)
				{
					yLined = true;
				}
				if (!yLined)
				{
					pos = P(x, y, 0);
					obj = (GameObject)Instantiate(room.detailType.columnPrefabTile, pos, Quaternion.identity);
					obj.transform.parent = roomArchitecture;
				}
			}
			// The wall, door or column for this row is skipped entirely when EntranceNear reports
			// an entrance.
			if (!EntranceNear(x, y, floor))
			{
				pos = P(x, y, 0);
				// The choice has a fixed priority: extraGrid .x of 2 wins over a locked door, and
				// a plain column is placed only when neither applies.
				if (room.extraGrid[0, y-room.originY].x == 2)
				{
					obj = (GameObject)Instantiate(room.detailType.columnPrefabHTile, pos, Quaternion.identity);
					obj.transform.parent = roomArchitecture;
				}
				else if (LockedCellOnTile(floor, x, y))
				{
					obj = (GameObject)Instantiate(room.detailType.basePrefab, pos, Quaternion.identity);
					obj.transform.parent = roomArchitecture;
					ds = (DoorInteractionSimple)((PointToChild)obj.GetComponent(typeof(PointToChild))).thing.GetComponent(typeof(DoorInteractionSimple));
					// index is shared across the whole method and is not reset. It is still
					// overwritten here because LockedCellOnTile just confirmed a matching entry.
					for (int i = 0; i < floor.lockedDoors.length; i++)
					{
						if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(floor.lockedDoors[i], "x"), x) && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(floor.lockedDoors[i], "y"), y))
						{
							index = i;
						}
					}
					RuntimeServices.SetProperty(ds, "lDIndex", index);
					RuntimeServices.SetProperty(ds, "lockLevel", UnityRuntimeServices.GetProperty(floor.lockedDoors[index], "z"));
					RuntimeServices.SetProperty(ds, "gridX", x);
					RuntimeServices.SetProperty(ds, "gridY", y);
					if (floor.doorOpenGrid[x, y])
					{
						UnityRuntimeServices.Invoke(ds, "SetOpen", new object[0], typeof(MonoBehaviour));
					}
				}
				else
				{
					obj = (GameObject)Instantiate(room.detailType.columnPrefabTop, pos, Quaternion.identity);
					obj.transform.parent = roomArchitecture;
				}
				// This checks the tile just outside the left wall. Reading x-1 needs originX of at
				// least 1, or the grid lookup goes out of range. The outer wall is left out for
				// the listed secretPassageGrid values or a secret entrance.
				if (floor.secretPassageGrid[x-1, y] != 110 && floor.secretPassageGrid[x-1, y] != 8 && floor.secretPassageGrid[x-1, y] != 11 && floor.secretPassageGrid[x-1, y] != 2 && !SecretEntranceHere(x-1, y, floor))
				{
					obj = (GameObject)Instantiate(room.detailType.additionalPrefabs[2], pos, Quaternion.identity);
					obj.transform.parent = roomArchitecture;
				}
			}
			yLined = false;
			// The right side mirrors the left. x-originX equals sizeX-1 here, which matches the
			// extraGrid column used below, and every piece is turned 180 degrees.
			x = room.originX+room.sizeX-1;
			if (y < room.originY+room.sizeY-1)
			{
				if (room.extraGrid[x-room.originX, y-room.originY].y == 1)
				{
					yLined = true;
				}
				if (!yLined)
				{
					pos = P(x, y, 0);
					obj = (GameObject)Instantiate(room.detailType.columnPrefabTile, pos, Quaternion.identity);
					obj.transform.parent = roomArchitecture;
				}
			}
			if (!EntranceNear(x, y, floor))
			{
				pos = P(x, y, 0);
				if (room.extraGrid[room.sizeX-1, y-room.originY].x == 2)
				{
					obj = (GameObject)Instantiate(room.detailType.columnPrefabHTile, pos, Quaternion.Euler(0f, 180f, 0f));
					obj.transform.parent = roomArchitecture;
				}
				else if (LockedCellOnTile(floor, x, y))
				{
					obj = (GameObject)Instantiate(room.detailType.basePrefab, pos, Quaternion.Euler(0f, 180f, 0f));
					obj.transform.parent = roomArchitecture;
					ds = (DoorInteractionSimple)((PointToChild)obj.GetComponent(typeof(PointToChild))).thing.GetComponent(typeof(DoorInteractionSimple));
					for (int i = 0; i < floor.lockedDoors.length; i++)
					{
						if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(floor.lockedDoors[i], "x"), x) && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(floor.lockedDoors[i], "y"), y))
						{
							index = i;
						}
					}
					RuntimeServices.SetProperty(ds, "lDIndex", index);
					RuntimeServices.SetProperty(ds, "lockLevel", UnityRuntimeServices.GetProperty(floor.lockedDoors[index], "z"));
					RuntimeServices.SetProperty(ds, "gridX", x);
					RuntimeServices.SetProperty(ds, "gridY", y);
					if (floor.doorOpenGrid[x, y])
					{
						UnityRuntimeServices.Invoke(ds, "SetOpen", new object[0], typeof(MonoBehaviour));
					}
				}
				else
				{
					obj = (GameObject)Instantiate(room.detailType.columnPrefabTop, pos, Quaternion.Euler(0f, 180f, 0f));
					obj.transform.parent = roomArchitecture;
				}
				// The outside tile is x+1, so originX+sizeX must stay inside the grid. The
				// excluded values differ from the left side, using 10 and 4 where the left uses 8
				// and 2.
				if (floor.secretPassageGrid[x+1, y] != 110 && floor.secretPassageGrid[x+1, y] != 10 && floor.secretPassageGrid[x+1, y] != 11 && floor.secretPassageGrid[x+1, y] != 4 && !SecretEntranceHere(x+1, y, floor))
				{
					obj = (GameObject)Instantiate(room.detailType.additionalPrefabs[2], pos, Quaternion.Euler(0f, 180f, 0f));
					obj.transform.parent = roomArchitecture;
				}
			}
		}
	}

	/// <summary>
	/// Returns true only when two vertically adjacent miniMaze cells in column x are both set. The
	/// y+1 &lt; sizeY test keeps the second read in range, and a miniMaze with no rows returns
	/// false before indexing.
	/// </summary>
	public virtual bool IsDoubleDoubleCell ( Room room ,   int x ,   int y  )
	{
		if (room.miniMaze.GetLength(0) > 0 && room.miniMaze[x, y] && y+1 < room.sizeY && room.miniMaze[x, y+1])
		{
			print((object)"Double double cell detected, constructing door.");
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Linear scan of lockedDoors that stops at the first entry whose boxed x and y equal the
	/// arguments; an empty list gives false.
	/// </summary>
	public virtual bool LockedCellOnTile ( Floor floor ,   int x ,   int y  )
	{
		for (int i = 0; i < floor.lockedDoors.length; i++)
		{
			if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(floor.lockedDoors[i], "x"), x) && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(floor.lockedDoors[i], "y"), y))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the z lock level of the first matching entry, or 0 when no entry matches, so a
	/// stored z of 0 reads the same as no lock.
	/// </summary>
	public virtual int GetDoorTileIsLocked ( Floor floor ,   int x ,   int y  )
	{
		for (int i = 0; i < floor.lockedDoors.length; i++)
		{
			if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(floor.lockedDoors[i], "x"), x) && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(floor.lockedDoors[i], "y"), y))
			{
				return RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(floor.lockedDoors[i], "z"));
			}
		}
		return 0;
	}

	/// <summary>
	/// x and y come from floor.secretEntrance, but z is compared against the currentSecretEntranceZ
	/// field rather than a value on floor.
	/// </summary>
	public virtual bool IsSecretEntrance ( Floor floor ,   int x ,   int y ,   int z  )
	{
		return floor.secretEntrance.x == x && floor.secretEntrance.y == y && currentSecretEntranceZ == z;
	}
}

/*
 * Builds one floor's geometry by instantiating prefabs and parenting them under the shared
 * roomArchitecture transform, or under perimeterBoxes for wall stacks, while reading and writing
 * class-wide grids indexed by tile x and y. P turns a tile and a level into a world position.
 * RaiseRoomWalls only raises heightGrid values, and ConstructRoomWalls reads heightGrid to decide
 * how many boxes to stack, so rooms must be raised before walls are built for the raise to show.
 * ConstructMMBossRoom ends by calling MoveRoomLightsAccordingToMarkers, and ConstructAltarRoom
 * uses SecretPassageEntranceNear with two other nearness tests to pick prefab variants.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

public partial class WorldFunctions : MonoBehaviour
{
	/// <summary>
	/// Marks the tile -1 in mapTilesAux, lays a floor plane at level 1, then places door prefab 2
	/// and the simple arch at the tile, turned by eulerY. On floors whose typeIndex is not 0 it
	/// also adds side pieces.
	/// </summary>
	public virtual void ConstructUpperEntrance(int x, int y, int eulerY, Floor floor)
	{
		mapTilesAux[x, y] = -1;
		GameObject gameObject = null;
		Vector3 position = default(Vector3);
		GameObject original = null;
		Quaternion identity = Quaternion.identity;
		position = P(x, y, 1);
		gameObject = MakeFloorPlane(floor, x, y, 1);
		gameObject.transform.parent = roomArchitecture;
		int[] array;
		// Lifts the new plane 0.1 units above the height MakeFloorPlane gave it.
		// Transform.position is a struct, so it is copied, changed and assigned back.
		float num = gameObject.transform.position.y + 0.1f;
		Vector3 position2 = gameObject.transform.position;
		position2.y = num;
		gameObject.transform.position = position2;
		original = floor.type.doorPrefabs[2];
		identity = Quaternion.Euler(0f, eulerY, 0f);
		gameObject = (GameObject)UnityEngine.Object.Instantiate(original, position, identity);
		gameObject.transform.parent = roomArchitecture;
		original = floor.type.simpleArchPrefab;
		gameObject = (GameObject)UnityEngine.Object.Instantiate(original, position, identity);
		gameObject.transform.parent = roomArchitecture;
		if (floor.typeIndex != 0)
		{
			original = floor.type.secretPassagePrefabs[11];
			// OrientationIncs gives an offset where index 1 moves x and index 0 moves y. The two
			// checks below look at the tiles one step before and one step after the entrance along
			// that offset. Each side whose noUpperWallGrid cell is 0 gets secret passage prefab
			// 11, turned eulerY+90 or eulerY-90.
			array = OrientationIncs(eulerY);
			if (noUpperWallGrid[x - array[1], y - array[0]] == 0)
			{
				identity = Quaternion.Euler(0f, eulerY + 90, 0f);
				gameObject = (GameObject)UnityEngine.Object.Instantiate(original, position, identity);
				gameObject.transform.parent = roomArchitecture;
			}
			if (noUpperWallGrid[x + array[1], y + array[0]] == 0)
			{
				identity = Quaternion.Euler(0f, eulerY - 90, 0f);
				gameObject = (GameObject)UnityEngine.Object.Instantiate(original, position, identity);
				gameObject.transform.parent = roomArchitecture;
			}
		}
	}

	/// <summary>
	/// The room is treated as a 3 by 3 block with offsets 0 to 2 from its origin. Every prefab is
	/// centred on origin+1, and only its rotation picks the side it covers.
	/// </summary>
	public virtual void ConstructAltarRoom(Floor floor, Room room)
	{
		Vector3 position = P(room.originX + 1, room.originY + 1, 0);
		GameObject original = null;
		GameObject gameObject = null;
		original = room.detailType.additionalPrefabs[0];
		gameObject = (GameObject)UnityEngine.Object.Instantiate(original, position, Quaternion.identity);
		gameObject.transform.parent = roomArchitecture;
		// For each corner test i, with rotation 90*i, the plain piece (prefab 1) is placed twice,
		// once at floor level and once 100 units up. If any entrance is near that corner, a single
		// prefab 2 is used instead and the corner is flagged here.
		bool[] array = new bool[4];
		if (!EntranceNear(room.originX, room.originY + 2, floor) && !TileIsNearSecretEntrance(floor, room.originX, room.originY + 2) && !SecretPassageEntranceNear(floor, room.originX, room.originY + 2))
		{
			original = room.detailType.additionalPrefabs[1];
			gameObject = (GameObject)UnityEngine.Object.Instantiate(original, position, Quaternion.identity);
			gameObject.transform.parent = roomArchitecture;
			gameObject = (GameObject)UnityEngine.Object.Instantiate(original, position + Vector3.up * 100f, Quaternion.identity);
			gameObject.transform.parent = roomArchitecture;
		}
		else
		{
			original = room.detailType.additionalPrefabs[2];
			gameObject = (GameObject)UnityEngine.Object.Instantiate(original, position, Quaternion.identity);
			gameObject.transform.parent = roomArchitecture;
			array[0] = true;
		}
		if (!EntranceNear(room.originX + 2, room.originY + 2, floor) && !TileIsNearSecretEntrance(floor, room.originX + 2, room.originY + 2) && !SecretPassageEntranceNear(floor, room.originX + 2, room.originY + 2))
		{
			original = room.detailType.additionalPrefabs[1];
			gameObject = (GameObject)UnityEngine.Object.Instantiate(original, position, Quaternion.Euler(0f, 90f, 0f));
			gameObject.transform.parent = roomArchitecture;
			gameObject = (GameObject)UnityEngine.Object.Instantiate(original, position + Vector3.up * 100f, Quaternion.Euler(0f, 90f, 0f));
			gameObject.transform.parent = roomArchitecture;
		}
		else
		{
			original = room.detailType.additionalPrefabs[2];
			gameObject = (GameObject)UnityEngine.Object.Instantiate(original, position, Quaternion.Euler(0f, 90f, 0f));
			gameObject.transform.parent = roomArchitecture;
			array[1] = true;
		}
		if (!EntranceNear(room.originX + 2, room.originY, floor) && !TileIsNearSecretEntrance(floor, room.originX + 2, room.originY) && !SecretPassageEntranceNear(floor, room.originX + 2, room.originY))
		{
			original = room.detailType.additionalPrefabs[1];
			gameObject = (GameObject)UnityEngine.Object.Instantiate(original, position, Quaternion.Euler(0f, 180f, 0f));
			gameObject.transform.parent = roomArchitecture;
			gameObject = (GameObject)UnityEngine.Object.Instantiate(original, position + Vector3.up * 100f, Quaternion.Euler(0f, 180f, 0f));
			gameObject.transform.parent = roomArchitecture;
		}
		else
		{
			original = room.detailType.additionalPrefabs[2];
			gameObject = (GameObject)UnityEngine.Object.Instantiate(original, position, Quaternion.Euler(0f, 180f, 0f));
			gameObject.transform.parent = roomArchitecture;
			array[2] = true;
		}
		if (!EntranceNear(room.originX, room.originY, floor) && !TileIsNearSecretEntrance(floor, room.originX, room.originY) && !SecretPassageEntranceNear(floor, room.originX, room.originY))
		{
			original = room.detailType.additionalPrefabs[1];
			gameObject = (GameObject)UnityEngine.Object.Instantiate(original, position, Quaternion.Euler(0f, 270f, 0f));
			gameObject.transform.parent = roomArchitecture;
			gameObject = (GameObject)UnityEngine.Object.Instantiate(original, position + Vector3.up * 100f, Quaternion.Euler(0f, 270f, 0f));
			gameObject.transform.parent = roomArchitecture;
		}
		else
		{
			original = room.detailType.additionalPrefabs[2];
			gameObject = (GameObject)UnityEngine.Object.Instantiate(original, position, Quaternion.Euler(0f, 270f, 0f));
			gameObject.transform.parent = roomArchitecture;
			array[3] = true;
		}
		// Prefab 5 goes at rotation 90*i when flag i or flag i+1 (wrapping 3 to 0) is set. For
		// example, with only flag 1 set, pieces go at 0 and 90 degrees.
		original = room.detailType.additionalPrefabs[5];
		if (array[0] || array[1])
		{
			gameObject = (GameObject)UnityEngine.Object.Instantiate(original, position, Quaternion.identity);
			gameObject.transform.parent = roomArchitecture;
		}
		if (array[1] || array[2])
		{
			gameObject = (GameObject)UnityEngine.Object.Instantiate(original, position, Quaternion.Euler(0f, 90f, 0f));
			gameObject.transform.parent = roomArchitecture;
		}
		if (array[2] || array[3])
		{
			gameObject = (GameObject)UnityEngine.Object.Instantiate(original, position, Quaternion.Euler(0f, 180f, 0f));
			gameObject.transform.parent = roomArchitecture;
		}
		if (array[3] || array[0])
		{
			gameObject = (GameObject)UnityEngine.Object.Instantiate(original, position, Quaternion.Euler(0f, 270f, 0f));
			gameObject.transform.parent = roomArchitecture;
		}
		// Takes element 0 of auxArray[0] and compares it to 3 through Boo runtime dynamic
		// equality. A match selects prefab 4; any other value selects prefab 3.
		if (RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[] { 0 }), 3))
		{
			original = room.detailType.additionalPrefabs[4];
		}
		else
		{
			original = room.detailType.additionalPrefabs[3];
		}
		gameObject = (GameObject)UnityEngine.Object.Instantiate(original, position, Quaternion.identity);
		gameObject.transform.parent = roomArchitecture;
		// These are the eight outer tiles of the 3 by 3 block, starting at (1,2). Entry i pairs
		// prefab 6+i with one tile, so additionalPrefabs needs at least 14 entries.
		Vector2[] array2 = new Vector2[8]
		{
			new Vector2(1f, 2f),
			new Vector2(2f, 2f),
			new Vector2(2f, 1f),
			new Vector2(2f, 0f),
			new Vector2(1f, 0f),
			new Vector2(0f, 0f),
			new Vector2(0f, 1f),
			new Vector2(0f, 2f)
		};
		// This is an empty holder at the block centre that groups the eight edge pieces.
		GameObject gameObject2 = new GameObject();
		gameObject2.transform.parent = roomArchitecture;
		gameObject2.transform.position = position;
		for (int i = 0; i < 8; i++)
		{
			// Each piece's child "m" Renderer gets the MaterialPropertyBlock that floorMaker
			// supplies for its matching tile, so the piece matches that tile's floor.
			gameObject = (GameObject)UnityEngine.Object.Instantiate(room.detailType.additionalPrefabs[6 + i], position, Quaternion.identity);
			gameObject.transform.parent = gameObject2.transform;
			((Renderer)((Component)gameObject.transform.Find("m")).GetComponent(typeof(Renderer))).SetPropertyBlock(floorMaker.GetMPBForTile((int)((float)room.originX + array2[i].x), (int)((float)room.originY + array2[i].y)));
		}
	}

	/// <summary>
	/// Returns true when a neighbour holds the code facing this tile: 3 above (y+1), 4 to the
	/// right, 1 below and 2 to the left. x and y must be at least one cell inside the grid.
	/// </summary>
	public virtual bool SecretPassageEntranceNear(Floor floor, int x, int y)
	{
		return (((floor.secretPassageGrid[x, y + 1] == 3 || floor.secretPassageGrid[x + 1, y] == 4) || floor.secretPassageGrid[x, y - 1] == 1) || floor.secretPassageGrid[x - 1, y] == 2) ? true : false;
	}

	/// <summary>
	/// Puts the floor plane at the origin tile on level 1, turned 270 degrees about x. It is then
	/// lowered by half of globalGameControls.boxSize and raised 0.1, so a boxSize of 4 gives a net
	/// drop of 1.9.
	/// </summary>
	public virtual void ConstructMMBossRoom(Floor floor, Room room, GameObject baseGO)
	{
		Vector3 vector = P(room.originX, room.originY, 1);
		GameObject original = floor.type.floorPlane;
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(original, vector, Quaternion.Euler(270f, 0f, 0f));
		gameObject.transform.parent = roomArchitecture;
		// boxSize is read by name at run time, so the subtraction and division go through the Boo
		// runtime operators and are unboxed to a float.
		object property = UnityRuntimeServices.GetProperty(globalGameControls, "boxSize");
		Vector3 position = gameObject.transform.position;
		float num = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", position.y, RuntimeServices.InvokeBinaryOperator("op_Division", property, 2)));
		Vector3 position2 = gameObject.transform.position;
		position2.y = num;
		gameObject.transform.position = position2;
		num = gameObject.transform.position.y + 0.1f;
		Vector3 position3 = gameObject.transform.position;
		position3.y = num;
		gameObject.transform.position = position3;
		MoveRoomLightsAccordingToMarkers(room, baseGO);
	}

	/// <summary>
	/// Walks the children of baseGO's "lm" child in order. The nth marker gives its position and
	/// rotation to the transform of room.lightWOIs[n], so the order of the children decides which
	/// light lands where.
	/// </summary>
	public virtual void MoveRoomLightsAccordingToMarkers(Room room, GameObject baseGO)
	{
		Transform transform = baseGO.transform.Find("lm");
		int num = 0;
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(transform);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			if (!(current is Transform))
			{
				current = RuntimeServices.Coerce(current, typeof(Transform));
			}
			Transform transform2 = (Transform)current;
			Vector3 vector = transform2.position;
			object obj = room.lightWOIs[num];
			object property = UnityRuntimeServices.GetProperty(obj, "gameObject");
			object property2 = UnityRuntimeServices.GetProperty(property, "transform");
			RuntimeServices.SetProperty(property2, "position", vector);
			// Writes the change back through the dynamically read transform and gameObject, so the
			// set position reaches the light object itself.
			UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[2]
			{
				new UnityRuntimeServices.MemberValueTypeChange(property, "transform", property2),
				new UnityRuntimeServices.MemberValueTypeChange(obj, "gameObject", property)
			});
			UnityRuntimeServices.Update(enumerator, transform2);
			Quaternion rotation = transform2.rotation;
			object obj2 = room.lightWOIs[num];
			object property3 = UnityRuntimeServices.GetProperty(obj2, "gameObject");
			object property4 = UnityRuntimeServices.GetProperty(property3, "transform");
			RuntimeServices.SetProperty(property4, "rotation", rotation);
			UnityRuntimeServices.PropagateValueTypeChanges(new UnityRuntimeServices.ValueTypeChange[2]
			{
				new UnityRuntimeServices.MemberValueTypeChange(property3, "transform", property4),
				new UnityRuntimeServices.MemberValueTypeChange(obj2, "gameObject", property3)
			});
			UnityRuntimeServices.Update(enumerator, transform2);
			num++;
		}
	}

	/// <summary>
	/// The target height is room.height, one more for a SpikesRoom whose sizeX+sizeY is 6, such as
	/// 3 by 3.
	/// </summary>
	public virtual void RaiseRoomWalls(Room room)
	{
		int num = room.height;
		if (room.detailType.architectureType == ArchitectureType.SpikesRoom && room.sizeX + room.sizeY == 6)
		{
			num++;
		}
		// Covers the ring of cells one tile outside the room, corners included, and skips cells
		// whose grid value is 10.
		for (int i = room.originX - 1; i <= room.originX + room.sizeX; i++)
		{
			if (activeFloor.grid[i, room.originY - 1] != 10)
			{
				// Counts up from the cell's current height, so the result is max(old, num) and a
				// cell is never lowered. With num 3, a cell at 1 becomes 3 and a cell at 5 stays
				// 5. Corners are visited twice, and the second visit changes nothing.
				for (int j = heightGrid[i, room.originY - 1]; j < num; j++)
				{
					heightGrid[i, room.originY - 1]++;
				}
			}
			if (activeFloor.grid[i, room.originY + room.sizeY] != 10)
			{
				for (int k = heightGrid[i, room.originY + room.sizeY]; k < num; k++)
				{
					heightGrid[i, room.originY + room.sizeY]++;
				}
			}
		}
		for (int l = room.originY - 1; l <= room.originY + room.sizeY; l++)
		{
			if (activeFloor.grid[room.originX - 1, l] != 10)
			{
				for (int m = heightGrid[room.originX - 1, l]; m < num; m++)
				{
					heightGrid[room.originX - 1, l]++;
				}
			}
			if (activeFloor.grid[room.originX + room.sizeX, l] != 10)
			{
				for (int n = heightGrid[room.originX + room.sizeX, l]; n < num; n++)
				{
					heightGrid[room.originX + room.sizeX, l]++;
				}
			}
		}
	}

	/// <summary>
	/// Scans every cell except the outer border and skips those with grid value 6.
	/// </summary>
	public virtual void ConstructRoomWalls(Floor floor)
	{
		GameObject gameObject = null;
		Vector3 position = default(Vector3);
		int num = default(int);
		int length = heightGrid.GetLength(0);
		int length2 = heightGrid.GetLength(1) - 1;
		// For the boss room, only rows below 10 are scanned.
		if (doingBossRoom)
		{
			length2 = 10;
		}
		for (int i = 1; i < length - 1; i++)
		{
			for (int j = 1; j < length2; j++)
			{
				if (floor.grid[i, j] != 6)
				{
					// Levels 1 through num-1 get a box, skipping the level equal to upperGrid.
					// With groundLevel 0, height 4 and upperGrid 2, boxes go on levels 1 and 3.
					num = Mathf.Max(groundLevelGrid[i, j] + 1, heightGrid[i, j]);
					for (int k = 1; k < num; k++)
					{
						if (upperGrid[i, j] != k)
						{
							position = P(i, j, k);
							// Clamp01(k-1) is 0 for level 1 and 1 for every higher level, so only
							// the bottom box uses wallBoxes[0].
							gameObject = (GameObject)UnityEngine.Object.Instantiate(activeFloor.type.wallBoxes[(int)Mathf.Clamp01(k - 1)], position, Quaternion.identity);
							gameObject.transform.parent = perimeterBoxes.transform;
						}
					}
				}
			}
		}
	}
}

/*
 * Instantiates every piece of one large spike room from values stored on the room, and makes no
 * random choices of its own. Nearly all per-room choices come from room.auxArray. Slot 2 holds the
 * treasure tile (indices 0 and 1), a floor-variant offset (2), a centre-piece code (3) and a
 * treasure yaw (4). Slots 0 and 1 hold records for linked openings, whose first element picks the
 * kind. Every instance is parented under the shared roomArchitecture transform, and several steps
 * reuse the position or rotation left in the locals by the step before, so their order matters.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

public partial class WorldFunctions : MonoBehaviour
{
	/// <summary>
	/// Expects room.auxArray to have at least three entries, with slot 2 readable up to index 4,
	/// and additionalPrefabs to reach index 29 and 25 plus the floor offset. An empty slot 0 or 1
	/// skips that linked opening.
	/// </summary>
	public virtual void ConstructSpikesRoomLarge(Floor floor, Room room)
	{
		// gameObject always holds the prefab about to be placed and gameObject3 the newest
		// instance; gameObject2 is kept for the door floor plane and the archway pieces.
		GameObject gameObject = null;
		GameObject gameObject2 = null;
		GameObject gameObject3 = null;
		Vector3 position = default(Vector3);
		Quaternion quaternion = default(Quaternion);
		quaternion = UnityEngine.Quaternion.identity;
		// A size sum of 10 picks prefab 28; this covers a 5 by 5 room but also 4 by 6 or 3 by 7.
		// Any other size picks 29, turned 90 degrees when the room is deeper than it is wide.
		if (room.sizeX + room.sizeY == 10)
		{
			gameObject = room.detailType.additionalPrefabs[28];
		}
		else
		{
			gameObject = room.detailType.additionalPrefabs[29];
			if (room.sizeY > room.sizeX)
			{
				quaternion = UnityEngine.Quaternion.Euler(0f, 90f, 0f);
			}
		}
		// Centre tile: with originX 10 and sizeX 5 this gives 10 + 2 = 12, so an odd side lands on
		// the middle tile and an even side on the tile just past the middle. This piece sits at
		// room.height, while the floor piece below uses height 0.
		position = P(room.originX + UnityEngine.Mathf.FloorToInt(room.sizeX / 2), room.originY + UnityEngine.Mathf.FloorToInt(room.sizeY / 2), room.height);
		gameObject3 = (GameObject)UnityEngine.Object.Instantiate(gameObject, position, quaternion);
		gameObject3.transform.parent = roomArchitecture;
		// Resets the rotation, since the branch above may have left it at 90 degrees.
		quaternion = UnityEngine.Quaternion.identity;
		if (room.sizeX + room.sizeY == 10)
		{
			// Floor prefab index is 25 plus the offset in auxArray[2][2], so offset 1 picks 26;
			// the other branch uses base 23, so offset 1 there picks 24. The addition goes through
			// the Boo runtime because the entry is read as an object.
			gameObject = room.detailType.additionalPrefabs[RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Addition", 25, RuntimeServices.GetSlice(room.auxArray[2], string.Empty, new object[] { 2 })))];
		}
		else
		{
			gameObject = room.detailType.additionalPrefabs[RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Addition", 23, RuntimeServices.GetSlice(room.auxArray[2], string.Empty, new object[] { 2 })))];
			if (room.sizeY > room.sizeX)
			{
				quaternion = UnityEngine.Quaternion.Euler(0f, 90f, 0f);
			}
		}
		position = P(room.originX + UnityEngine.Mathf.FloorToInt(room.sizeX / 2), room.originY + UnityEngine.Mathf.FloorToInt(room.sizeY / 2), 0);
		gameObject3 = (GameObject)UnityEngine.Object.Instantiate(gameObject, position, quaternion);
		gameObject3.transform.parent = roomArchitecture;
		object obj;
		// A code in auxArray[2][3] above 3 selects prefab 21, and codes up to 3 select prefab 20,
		// turned code times 90 degrees.
		if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", RuntimeServices.GetSlice(room.auxArray[2], string.Empty, new object[] { 3 }), 3)))
		{
			gameObject = room.detailType.additionalPrefabs[21];
			quaternion = UnityEngine.Quaternion.identity;
			// Code 4 places four copies on the tiles one in from each corner; any code above 4
			// places a single copy.
			if (RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(room.auxArray[2], string.Empty, new object[] { 3 }), 4))
			{
				// For a room at origin (10, 20), these copies land on (11, 21), (13, 21), (11, 23)
				// and (13, 23).
				position = P(room.originX + 1, room.originY + 1, 0);
				gameObject3 = (GameObject)UnityEngine.Object.Instantiate(gameObject, position, quaternion);
				gameObject3.transform.parent = roomArchitecture;
				position = P(room.originX + 3, room.originY + 1, 0);
				gameObject3 = (GameObject)UnityEngine.Object.Instantiate(gameObject, position, quaternion);
				gameObject3.transform.parent = roomArchitecture;
				position = P(room.originX + 1, room.originY + 3, 0);
				gameObject3 = (GameObject)UnityEngine.Object.Instantiate(gameObject, position, quaternion);
				gameObject3.transform.parent = roomArchitecture;
				position = P(room.originX + 3, room.originY + 3, 0);
				gameObject3 = (GameObject)UnityEngine.Object.Instantiate(gameObject, position, quaternion);
				gameObject3.transform.parent = roomArchitecture;
			}
			else
			{
				// Reuses position, which still holds the centre tile at height 0 from the floor
				// piece.
				gameObject3 = (GameObject)UnityEngine.Object.Instantiate(gameObject, position, quaternion);
				gameObject3.transform.parent = roomArchitecture;
			}
		}
		else
		{
			gameObject = room.detailType.additionalPrefabs[20];
			// obj holds the code once so every comparison reads the same value. A code such as -1
			// matches none of them and keeps the rotation left by the floor piece.
			obj = RuntimeServices.GetSlice(room.auxArray[2], string.Empty, new object[] { 3 });
			if (RuntimeServices.EqualityOperator(obj, 0))
			{
				quaternion = UnityEngine.Quaternion.identity;
			}
			else if (RuntimeServices.EqualityOperator(obj, 1))
			{
				quaternion = UnityEngine.Quaternion.Euler(0f, 90f, 0f);
			}
			else if (RuntimeServices.EqualityOperator(obj, 2))
			{
				quaternion = UnityEngine.Quaternion.Euler(0f, 180f, 0f);
			}
			else if (RuntimeServices.EqualityOperator(obj, 3))
			{
				quaternion = UnityEngine.Quaternion.Euler(0f, 270f, 0f);
			}
			// Also placed at the centre tile at height 0.
			gameObject3 = (GameObject)UnityEngine.Object.Instantiate(gameObject, position, quaternion);
			gameObject3.transform.parent = roomArchitecture;
		}
		// Spike rows with prefab 27 put two tiles on each wall, starting from a different corner
		// each time. The bottom row starts from the left, the top row from the right, the right
		// column from the bottom and the left column from the top. A tile is skipped only when
		// both of its coordinates equal the treasure tile in auxArray[2][0] and [2][1], so no
		// spike lands on the treasure.
		gameObject = room.detailType.additionalPrefabs[27];
		quaternion = UnityEngine.Quaternion.Euler(0f, 180f, 0f);
		// Bottom row at y = originY covers x originX and originX + 1, turned 180 degrees.
		for (int i = room.originX; i < room.originX + 2; i++)
		{
			if (RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(room.auxArray[2], string.Empty, new object[] { 0 }), i) && RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(room.auxArray[2], string.Empty, new object[] { 1 }), room.originY))
			{
				continue;
			}
			position = P(i, room.originY, 0);
			gameObject3 = (GameObject)UnityEngine.Object.Instantiate(gameObject, position, quaternion);
			gameObject3.transform.parent = roomArchitecture;
		}
		quaternion = UnityEngine.Quaternion.identity;
		// Top row counts back from the right corner: with originX 10 and sizeX 5, i = 0 and 1 give
		// x 14 and 13.
		for (int i = 0; i < 2; i++)
		{
			if (RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(room.auxArray[2], string.Empty, new object[] { 0 }), room.originX + room.sizeX - 1 - i) && RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(room.auxArray[2], string.Empty, new object[] { 1 }), room.originY + room.sizeY - 1))
			{
				continue;
			}
			position = P(room.originX + room.sizeX - 1 - i, room.originY + room.sizeY - 1, 0);
			gameObject3 = (GameObject)UnityEngine.Object.Instantiate(gameObject, position, quaternion);
			gameObject3.transform.parent = roomArchitecture;
		}
		quaternion = UnityEngine.Quaternion.Euler(0f, 90f, 0f);
		// Right column covers y originY and originY + 1, turned 90 degrees.
		for (int i = room.originY; i < room.originY + 2; i++)
		{
			if (RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(room.auxArray[2], string.Empty, new object[] { 0 }), room.originX + room.sizeX - 1) && RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(room.auxArray[2], string.Empty, new object[] { 1 }), i))
			{
				continue;
			}
			position = P(room.originX + room.sizeX - 1, i, 0);
			gameObject3 = (GameObject)UnityEngine.Object.Instantiate(gameObject, position, quaternion);
			gameObject3.transform.parent = roomArchitecture;
		}
		quaternion = UnityEngine.Quaternion.Euler(0f, 270f, 0f);
		// Left column counts down from the top corner, turned 270 degrees.
		for (int i = 0; i < 2; i++)
		{
			if (RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(room.auxArray[2], string.Empty, new object[] { 0 }), room.originX) && RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(room.auxArray[2], string.Empty, new object[] { 1 }), room.originY + room.sizeY - 1 - i))
			{
				continue;
			}
			position = P(room.originX, room.originY + room.sizeY - 1 - i, 0);
			gameObject3 = (GameObject)UnityEngine.Object.Instantiate(gameObject, position, quaternion);
			gameObject3.transform.parent = roomArchitecture;
		}
		// Prefab 22 goes on the next tile past each spike pair, and only on sides longer than 3
		// tiles. On a 3-tile side that tile is already a spike tile: with sizeY 3, originY + 1 is
		// used by both the left and the right spike pair.
		gameObject = room.detailType.additionalPrefabs[22];
		if (room.sizeY > 3)
		{
			// Each piece here is placed only when its x differs from the treasure x and its y
			// differs from the treasure y. This first piece keeps the 270-degree rotation left by
			// the last spike loop, so moving these blocks would turn it.
			if (!RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(room.auxArray[2], string.Empty, new object[] { 0 }), room.originX) && !RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(room.auxArray[2], string.Empty, new object[] { 1 }), room.originY + 1))
			{
				position = P(room.originX, room.originY + 1, 0);
				gameObject3 = (GameObject)UnityEngine.Object.Instantiate(gameObject, position, quaternion);
				gameObject3.transform.parent = roomArchitecture;
			}
			quaternion = UnityEngine.Quaternion.Euler(0f, 90f, 0f);
			// Right wall, one tile below the top corner, turned 90 degrees.
			if (!RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(room.auxArray[2], string.Empty, new object[] { 0 }), room.originX + room.sizeX - 1) && !RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(room.auxArray[2], string.Empty, new object[] { 1 }), room.originY + room.sizeY - 2))
			{
				position = P(room.originX + room.sizeX - 1, room.originY + room.sizeY - 2, 0);
				gameObject3 = (GameObject)UnityEngine.Object.Instantiate(gameObject, position, quaternion);
				gameObject3.transform.parent = roomArchitecture;
			}
		}
		if (room.sizeX > 3)
		{
			// Bottom wall, one tile left of the right corner, turned 180 degrees.
			quaternion = UnityEngine.Quaternion.Euler(0f, 180f, 0f);
			if (!RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(room.auxArray[2], string.Empty, new object[] { 0 }), room.originX + room.sizeX - 2) && !RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(room.auxArray[2], string.Empty, new object[] { 1 }), room.originY))
			{
				position = P(room.originX + room.sizeX - 2, room.originY, 0);
				gameObject3 = (GameObject)UnityEngine.Object.Instantiate(gameObject, position, quaternion);
				gameObject3.transform.parent = roomArchitecture;
			}
			quaternion = UnityEngine.Quaternion.identity;
			// Top wall, one tile right of the left corner, with identity rotation.
			if (!RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(room.auxArray[2], string.Empty, new object[] { 0 }), room.originX + 1) && !RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(room.auxArray[2], string.Empty, new object[] { 1 }), room.originY + room.sizeY - 1))
			{
				position = P(room.originX + 1, room.originY + room.sizeY - 1, 0);
				gameObject3 = (GameObject)UnityEngine.Object.Instantiate(gameObject, position, quaternion);
				gameObject3.transform.parent = roomArchitecture;
			}
		}
		// A treasure x of 0 or less means there is no treasure, so x 0 can never hold one.
		// Otherwise prefab 19 goes on the stored tile, turned by the yaw in auxArray[2][4].
		if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", RuntimeServices.GetSlice(room.auxArray[2], string.Empty, new object[] { 0 }), 0)))
		{
			position = P(RuntimeServices.UnboxInt32(RuntimeServices.GetSlice(room.auxArray[2], string.Empty, new object[] { 0 })), RuntimeServices.UnboxInt32(RuntimeServices.GetSlice(room.auxArray[2], string.Empty, new object[] { 1 })), 0);
			quaternion = UnityEngine.Quaternion.Euler(0f, RuntimeServices.UnboxSingle(RuntimeServices.GetSlice(room.auxArray[2], string.Empty, new object[] { 4 })), 0f);
			gameObject = room.detailType.additionalPrefabs[19];
			gameObject3 = (GameObject)UnityEngine.Object.Instantiate(gameObject, position, quaternion);
			gameObject3.transform.parent = roomArchitecture;
		}
		// A non-empty slot 0 is a linked-opening record: element 0 is the kind, and elements 1 and
		// 2 are the tile. Door prefab 2 is placed there at height 1.
		if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty(room.auxArray[0], "length"), 0)))
		{
			gameObject = floor.type.doorPrefabs[2];
			position = P(RuntimeServices.UnboxInt32(RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[] { 1 })), RuntimeServices.UnboxInt32(RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[] { 2 })), 1);
			// The yaw comes from a different element for each kind. Kind 1 uses element 5 as
			// stored, kind 2 uses element 9 plus 180, and any other kind uses element 11 plus 180,
			// so a stored 90 becomes 270.
			if (RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[] { 0 }), 1))
			{
				quaternion = UnityEngine.Quaternion.Euler(0f, RuntimeServices.UnboxSingle(RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[] { 5 })), 0f);
			}
			else if (RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[] { 0 }), 2))
			{
				quaternion = UnityEngine.Quaternion.Euler(0f, RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[] { 9 }), 180)), 0f);
			}
			else
			{
				quaternion = UnityEngine.Quaternion.Euler(0f, RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[] { 11 }), 180)), 0f);
			}
			gameObject3 = (GameObject)UnityEngine.Object.Instantiate(gameObject, position, quaternion);
			gameObject3.transform.parent = roomArchitecture;
			// Lays a floor plane on the door tile at height 1, then lifts it 0.1 units.
			gameObject2 = MakeFloorPlane(floor, RuntimeServices.UnboxInt32(RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[] { 1 })), RuntimeServices.UnboxInt32(RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[] { 2 })), 1);
			gameObject2.transform.parent = roomArchitecture;
			// Transform.position returns a copy of the vector, so the raised y is written into a
			// local copy and the whole vector is assigned back. Changing the copy alone would not
			// move the plane.
			float num = gameObject2.transform.position.y + 0.1f;
			Vector3 position2 = gameObject2.transform.position;
			num = (position2.y = num);
			gameObject2.transform.position = position2;
			// Marks the door tile with -1 in the shared mapTilesAux grid, indexed by x and then y.
			mapTilesAux[RuntimeServices.UnboxInt32(RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[] { 1 })), RuntimeServices.UnboxInt32(RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[] { 2 }))] = -1;
		}
		// Slot 1 is a second link record with the same layout as slot 0. Its kind selects hidden
		// stairs (3), an upper passage (2) or a plain archway (anything else). It gets no door or
		// floor plane.
		if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty(room.auxArray[1], "length"), 0)))
		{
			if (RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] { 0 }), 3))
			{
				// The stairs receive three tile pairs, from elements 1 and 2, 3 and 4, and 6 and
				// 7, plus elements 11, 5 and 8 read as floats.
				ConstructSecretStairs(floor, new Vector2(RuntimeServices.UnboxSingle(RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] { 1 })), RuntimeServices.UnboxSingle(RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] { 2 }))), new Vector2(RuntimeServices.UnboxSingle(RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] { 3 })), RuntimeServices.UnboxSingle(RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] { 4 }))), new Vector2(RuntimeServices.UnboxSingle(RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] { 6 })), RuntimeServices.UnboxSingle(RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] { 7 }))), RuntimeServices.UnboxSingle(RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] { 11 })), RuntimeServices.UnboxSingle(RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] { 5 })), RuntimeServices.UnboxSingle(RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] { 8 })));
			}
			else if (RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] { 0 }), 2))
			{
				// The passage receives two tile pairs, elements 9, 5 and 6 read as integers, and a
				// final 1.
				ConstructUpperPassage(floor, new Vector2(RuntimeServices.UnboxSingle(RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] { 1 })), RuntimeServices.UnboxSingle(RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] { 2 }))), new Vector2(RuntimeServices.UnboxSingle(RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] { 3 })), RuntimeServices.UnboxSingle(RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] { 4 }))), RuntimeServices.UnboxInt32(RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] { 9 })), RuntimeServices.UnboxInt32(RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] { 5 })), RuntimeServices.UnboxInt32(RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] { 6 })), 1);
			}
			else
			{
				// The archway goes on the record's tile at height 1, with the yaw in element 5.
				position = P(RuntimeServices.UnboxInt32(RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] { 1 })), RuntimeServices.UnboxInt32(RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] { 2 })), 1);
				gameObject = floor.type.simpleArchPrefab;
				gameObject2 = (GameObject)UnityEngine.Object.Instantiate(gameObject, position, UnityEngine.Quaternion.Euler(0f, RuntimeServices.UnboxSingle(RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] { 5 })), 0f));
				gameObject2.transform.parent = roomArchitecture;
				// On floors whose typeIndex is above 0, two copies of secret passage prefab 11
				// flank the arch at element 5 plus and minus 90; a stored 0 gives 90 and -90.
				if (floor.typeIndex > 0)
				{
					gameObject = floor.type.secretPassagePrefabs[11];
					gameObject2 = (GameObject)UnityEngine.Object.Instantiate(gameObject, position, UnityEngine.Quaternion.Euler(0f, RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] { 5 }), 90)), 0f));
					gameObject2.transform.parent = roomArchitecture;
					gameObject2 = (GameObject)UnityEngine.Object.Instantiate(gameObject, position, UnityEngine.Quaternion.Euler(0f, RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", RuntimeServices.GetSlice(room.auxArray[1], string.Empty, new object[] { 5 }), 90)), 0f));
					gameObject2.transform.parent = roomArchitecture;
				}
			}
		}
		// Slot 0 is read a second time with the same kind dispatch as slot 1. A kind-3 record
		// therefore gets both the door placed above and the stairs, and a kind-1 record gets the
		// door plus an archway on the same tile.
		if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty(room.auxArray[0], "length"), 0)))
		{
			if (RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[] { 0 }), 3))
			{
				ConstructSecretStairs(floor, new Vector2(RuntimeServices.UnboxSingle(RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[] { 1 })), RuntimeServices.UnboxSingle(RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[] { 2 }))), new Vector2(RuntimeServices.UnboxSingle(RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[] { 3 })), RuntimeServices.UnboxSingle(RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[] { 4 }))), new Vector2(RuntimeServices.UnboxSingle(RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[] { 6 })), RuntimeServices.UnboxSingle(RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[] { 7 }))), RuntimeServices.UnboxSingle(RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[] { 11 })), RuntimeServices.UnboxSingle(RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[] { 5 })), RuntimeServices.UnboxSingle(RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[] { 8 })));
			}
			else if (RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[] { 0 }), 2))
			{
				ConstructUpperPassage(floor, new Vector2(RuntimeServices.UnboxSingle(RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[] { 1 })), RuntimeServices.UnboxSingle(RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[] { 2 }))), new Vector2(RuntimeServices.UnboxSingle(RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[] { 3 })), RuntimeServices.UnboxSingle(RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[] { 4 }))), RuntimeServices.UnboxInt32(RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[] { 9 })), RuntimeServices.UnboxInt32(RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[] { 5 })), RuntimeServices.UnboxInt32(RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[] { 6 })), 1);
			}
			else
			{
				// Same archway and flanking pieces as for slot 1, read from slot 0.
				position = P(RuntimeServices.UnboxInt32(RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[] { 1 })), RuntimeServices.UnboxInt32(RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[] { 2 })), 1);
				gameObject = floor.type.simpleArchPrefab;
				gameObject2 = (GameObject)UnityEngine.Object.Instantiate(gameObject, position, UnityEngine.Quaternion.Euler(0f, RuntimeServices.UnboxSingle(RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[] { 5 })), 0f));
				gameObject2.transform.parent = roomArchitecture;
				if (floor.typeIndex > 0)
				{
					gameObject = floor.type.secretPassagePrefabs[11];
					gameObject2 = (GameObject)UnityEngine.Object.Instantiate(gameObject, position, UnityEngine.Quaternion.Euler(0f, RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[] { 5 }), 90)), 0f));
					gameObject2.transform.parent = roomArchitecture;
					gameObject2 = (GameObject)UnityEngine.Object.Instantiate(gameObject, position, UnityEngine.Quaternion.Euler(0f, RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[] { 5 }), 90)), 0f));
					gameObject2.transform.parent = roomArchitecture;
				}
			}
		}
	}
}

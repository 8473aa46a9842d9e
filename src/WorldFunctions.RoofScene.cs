/*
 * Builds room fixtures on the floor grid by instantiating prefabs at positions from P and
 * parenting each instance under roomArchitecture: the code scroll from currentCodeScrollPosition,
 * roof beams from the endpoint quadruples queued in roofBeamsToConstruct, flat roof tiles over
 * cells of a room's rectangle, and a study ceiling. The roof pieces come from
 * floor.type.roomDetailTypes[2].additionalPrefabs and the study ceiling from roomDetailTypes[1],
 * so their prefab indices must match those lists. The methods share no state beyond these fields
 * and can be called in any order.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

public partial class WorldFunctions : MonoBehaviour
{
	public virtual void ConstructCodeScroll(Floor floor)
	{
		// A negative x marks that no scroll is to be placed, so nothing is built; x is the grid
		// column, y the row, z the yaw in degrees and w the prefab index.
		if (!(currentCodeScrollPosition.x < 0))
		{
			GameObject prefab = null;
			Quaternion rotation = default(Quaternion);
			Vector3 position = default(Vector3);
			// A w of 10 reuses prefab 5; any other w indexes codeScrollPrefabs directly, so w must
			// be within that array's bounds.
			if (currentCodeScrollPosition.w != 10)
				prefab = codeScrollPrefabs[(int)currentCodeScrollPosition.w];
			else
				prefab = codeScrollPrefabs[5];
			int height = 0;
			// Only the w == 0 scroll is raised to level 2; every other variant sits at level 0.
			if (currentCodeScrollPosition.w == 0)
				height = 2;
			position = P((int)currentCodeScrollPosition.x, (int)currentCodeScrollPosition.y, height);
			rotation = Quaternion.Euler(0f, currentCodeScrollPosition.z, 0f);
			GameObject instance = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
			instance.transform.parent = roomArchitecture;
		}
	}

	public virtual void ConstructAllRoofBeams(Floor floor)
	{
		Vector3 position = default(Vector3);
		GameObject prefab = null;
		GameObject instance = null;
		int yaw = default(int);
		Quaternion rotation = default(Quaternion);
		int span = default(int);
		int stepX = default(int);
		int stepY = default(int);
		int step = default(int);
		// Each entry holds two endpoints, (x, y) and (z, w). The beam runs along the grid axis on
		// which they differ, and it is treated as running along x whenever x != z.
		for (int i = 0; i < roofBeamsToConstruct.length; i++)
		{
			// If both endpoints share a column, the beam runs along y. yaw is 0 when it runs
			// toward decreasing y and 180 otherwise, and stepY walks from (x, y) toward (z, w).
			// Example: (2,5,2,1) gives yaw 0, span 4 and stepY -1.
			if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityRuntimeServices.Invoke(typeof(UnityBuiltins), "parseInt", new object[1]
				{
					UnityRuntimeServices.GetProperty(roofBeamsToConstruct[i], "x")
				}, typeof(MonoBehaviour)), UnityRuntimeServices.Invoke(typeof(UnityBuiltins), "parseInt", new object[1]
				{
					UnityRuntimeServices.GetProperty(roofBeamsToConstruct[i], "z")
				}, typeof(MonoBehaviour))))
			{
				if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.Invoke(typeof(UnityBuiltins), "parseInt", new object[1]
					{
						UnityRuntimeServices.GetProperty(roofBeamsToConstruct[i], "y")
					}, typeof(MonoBehaviour)), UnityRuntimeServices.Invoke(typeof(UnityBuiltins), "parseInt", new object[1]
					{
						UnityRuntimeServices.GetProperty(roofBeamsToConstruct[i], "w")
					}, typeof(MonoBehaviour)))))
					yaw = 0;
				else
					yaw = 180;
				span = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityRuntimeServices.Invoke(typeof(Mathf), "Abs", new object[1]
					{
						Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(roofBeamsToConstruct[i], "y"), UnityRuntimeServices.GetProperty(roofBeamsToConstruct[i], "w"))
					}, typeof(MonoBehaviour)));
				stepX = 0;
				stepY = (int)(0f - Mathf.Sign(Boo.Lang.Runtime.RuntimeServices.UnboxSingle(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(roofBeamsToConstruct[i], "y"), UnityRuntimeServices.GetProperty(roofBeamsToConstruct[i], "w")))));
			}
			else
			{
				// If the columns differ, the beam runs along x with yaw 90 toward decreasing x and
				// 270 otherwise. stepX = -Sign(x - z) walks from the first endpoint toward the
				// second.
				if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.Invoke(typeof(UnityBuiltins), "parseInt", new object[1]
					{
						UnityRuntimeServices.GetProperty(roofBeamsToConstruct[i], "x")
					}, typeof(MonoBehaviour)), UnityRuntimeServices.Invoke(typeof(UnityBuiltins), "parseInt", new object[1]
					{
						UnityRuntimeServices.GetProperty(roofBeamsToConstruct[i], "z")
					}, typeof(MonoBehaviour)))))
					yaw = 90;
				else
					yaw = 270;
				span = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityRuntimeServices.Invoke(typeof(Mathf), "Abs", new object[1]
					{
						Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(roofBeamsToConstruct[i], "x"), UnityRuntimeServices.GetProperty(roofBeamsToConstruct[i], "z"))
					}, typeof(MonoBehaviour)));
				stepX = (int)(0f - Mathf.Sign(Boo.Lang.Runtime.RuntimeServices.UnboxSingle(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(roofBeamsToConstruct[i], "x"), UnityRuntimeServices.GetProperty(roofBeamsToConstruct[i], "z")))));
				stepY = 0;
			}
			// Joint pieces go at both ends at level 2, and the far one is turned 180 degrees so
			// the pair faces each other along the beam.
			prefab = floor.type.roomDetailTypes[2].additionalPrefabs[1];
			position = P(Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(roofBeamsToConstruct[i], "x")), Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(roofBeamsToConstruct[i], "y")), 2);
			rotation = Quaternion.Euler(0f, yaw, 0f);
			instance = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
			instance.transform.parent = roomArchitecture;
			position = P(Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(roofBeamsToConstruct[i], "z")), Boo.Lang.Runtime.RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(roofBeamsToConstruct[i], "w")), 2);
			rotation = Quaternion.Euler(0f, yaw + 180, 0f);
			instance = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
			instance.transform.parent = roomArchitecture;
			// Only the cells strictly between the endpoints are filled, so a span of 0 or 1 places
			// the two end pieces only.
			step = 1;
			// The intermediate pieces reuse the rotation left from the far joint, yaw + 180, not
			// yaw.
			while (step < span)
			{
				// For (2,5,2,1) this visits (2,4), (2,3) and (2,2) for steps 1 to 3.
				position = P(Boo.Lang.Runtime.RuntimeServices.UnboxInt32(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", UnityRuntimeServices.GetProperty(roofBeamsToConstruct[i], "x"), step * stepX)), Boo.Lang.Runtime.RuntimeServices.UnboxInt32(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", UnityRuntimeServices.GetProperty(roofBeamsToConstruct[i], "y"), step * stepY)), 2);
				// A cell whose grid value is not 3 gets two stacked pieces, prefabs 18 and 28, at
				// the same position.
				if (floor.grid[Boo.Lang.Runtime.RuntimeServices.UnboxInt32(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", UnityRuntimeServices.GetProperty(roofBeamsToConstruct[i], "x"), step * stepX)), Boo.Lang.Runtime.RuntimeServices.UnboxInt32(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", UnityRuntimeServices.GetProperty(roofBeamsToConstruct[i], "y"), step * stepY))] != 3)
				{
					prefab = floor.type.roomDetailTypes[2].additionalPrefabs[18];
					instance = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
					instance.transform.parent = roomArchitecture;
					prefab = floor.type.roomDetailTypes[2].additionalPrefabs[28];
					instance = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
					instance.transform.parent = roomArchitecture;
				}
				else
				{
					// Cells with grid value 3 alternate between prefabs 4 (odd step) and 3 (even
					// step). For the example above the order is 4, 3, 4.
					prefab = floor.type.roomDetailTypes[2].additionalPrefabs[3 + step % 2];
					instance = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
					// The step number is appended to the instance name, so spans along one beam
					// can be told apart in the hierarchy.
					instance.name = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(instance.name, "--"), (object)step);
					instance.transform.parent = roomArchitecture;
				}
				step++;
			}
		}
	}

	public virtual void ConstructRoofFlats(Floor floor, Room room)
	{
		Vector3 position = default(Vector3);
		GameObject prefab = null;
		GameObject instance = null;
		Quaternion rotation = Quaternion.identity;
		int x = default(int);
		int y = default(int);
		// One flat prefab, placed unrotated at level 1, covers every cell of the room's rectangle
		// except those whose auxGrid value is 2.
		prefab = floor.type.roomDetailTypes[2].additionalPrefabs[0];
		// The bounds are exclusive at originX + sizeX and originY + sizeY, so exactly sizeX by
		// sizeY cells are checked.
		for (x = room.originX; x < room.originX + room.sizeX; x++)
		{
			for (y = room.originY; y < room.originY + room.sizeY; y++)
			{
				if (auxGrid[x, y] != 2)
				{
					position = P(x, y, 1);
					instance = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
					instance.transform.parent = roomArchitecture;
				}
			}
		}
	}

	public virtual void ConstructStudyCeiling(Floor floor, Room room)
	{
		GameObject instance = null;
		Vector3 position = default(Vector3);
		Quaternion rotation = default(Quaternion);
		// Every ceiling part sits at room.height. The four corners get columnPrefabBase, each
		// rotated so it faces into the room: 90 at the origin, 180 at (minX, maxY), 270 at (maxX,
		// maxY) and 0 at (maxX, minY). In a room of size 1 along an axis, corners fall on the same
		// cells and are stacked.
		RoomDetailType roomDetailType = floor.type.roomDetailTypes[1];
		position = P(room.originX, room.originY, room.height);
		rotation = Quaternion.Euler(0f, 90f, 0f);
		instance = (GameObject)UnityEngine.Object.Instantiate(roomDetailType.columnPrefabBase, position, rotation);
		instance.transform.parent = roomArchitecture;
		position = P(room.originX, room.originY + room.sizeY - 1, room.height);
		rotation = Quaternion.Euler(0f, 180f, 0f);
		instance = (GameObject)UnityEngine.Object.Instantiate(roomDetailType.columnPrefabBase, position, rotation);
		instance.transform.parent = roomArchitecture;
		position = P(room.originX + room.sizeX - 1, room.originY + room.sizeY - 1, room.height);
		rotation = Quaternion.Euler(0f, 270f, 0f);
		instance = (GameObject)UnityEngine.Object.Instantiate(roomDetailType.columnPrefabBase, position, rotation);
		instance.transform.parent = roomArchitecture;
		position = P(room.originX + room.sizeX - 1, room.originY, room.height);
		rotation = Quaternion.identity;
		instance = (GameObject)UnityEngine.Object.Instantiate(roomDetailType.columnPrefabBase, position, rotation);
		instance.transform.parent = roomArchitecture;
		// The edge tiles along the low-y and high-y rows skip the corner cells and face 0 and 180
		// to match the corners. A width below 3 leaves this loop empty.
		for (int i = room.originX + 1; i <= room.originX + room.sizeX - 2; i++)
		{
			position = P(i, room.originY, room.height);
			rotation = Quaternion.Euler(0f, 0f, 0f);
			instance = (GameObject)UnityEngine.Object.Instantiate(roomDetailType.columnPrefabTile, position, rotation);
			instance.transform.parent = roomArchitecture;
			position = P(i, room.originY + room.sizeY - 1, room.height);
			rotation = Quaternion.Euler(0f, 180f, 0f);
			instance = (GameObject)UnityEngine.Object.Instantiate(roomDetailType.columnPrefabTile, position, rotation);
			instance.transform.parent = roomArchitecture;
		}
		// The side edges along x = minX and x = maxX also exclude the corners and face 90 and 270.
		for (int j = room.originY + 1; j <= room.originY + room.sizeY - 2; j++)
		{
			position = P(room.originX, j, room.height);
			rotation = Quaternion.Euler(0f, 90f, 0f);
			instance = (GameObject)UnityEngine.Object.Instantiate(roomDetailType.columnPrefabTile, position, rotation);
			instance.transform.parent = roomArchitecture;
			position = P(room.originX + room.sizeX - 1, j, room.height);
			rotation = Quaternion.Euler(0f, 270f, 0f);
			instance = (GameObject)UnityEngine.Object.Instantiate(roomDetailType.columnPrefabTile, position, rotation);
			instance.transform.parent = roomArchitecture;
		}
		// Every cell, border included, also gets a ceiling piece chosen in a checkerboard. Cells
		// whose coordinates differ in parity, such as (0,1) or (3,2), get columnPrefabTop. Cells
		// with matching parity, such as (0,0) or (1,1), get ceilingBox.
		for (int k = room.originX; k <= room.originX + room.sizeX - 1; k++)
		{
			for (int l = room.originY; l <= room.originY + room.sizeY - 1; l++)
			{
				position = P(k, l, room.height);
				if (k % 2 == 0 && l % 2 == 1 || l % 2 == 0 && k % 2 == 1)
				{
					instance = (GameObject)UnityEngine.Object.Instantiate(roomDetailType.columnPrefabTop, position, Quaternion.identity);
					instance.transform.parent = roomArchitecture;
					continue;
				}
				instance = (GameObject)UnityEngine.Object.Instantiate(roomDetailType.ceilingBox, position, Quaternion.identity);
				instance.transform.parent = roomArchitecture;
			}
		}
	}
}

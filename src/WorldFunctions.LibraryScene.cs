/*
 * Builds the scene objects for one room from the codes in its first aux row, `room.auxArray[0]`,
 * read through `AuxEntry`. Entry 0 is a mode code (0, 1 or 2) that picks the ceiling routine, the
 * perimeter and fill passes and the central pieces. Entry 1 picks one of four upper-access
 * branches at the end. Cells of `room.miniMaze` are set and cleared as pieces are placed, so the
 * perimeter pass must run before the fill pass that reads it. The roof-coordinate loop can rewrite
 * mode 2 to mode 1, which changes which later sections run. Every instantiated object is parented
 * to `roomArchitecture`, and vertical offsets are derived from `globalGameControls.boxSize`.
 */
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

public partial class WorldFunctions : MonoBehaviour
{
	/// <summary>
	/// Late-bound index lookup through the Boo runtime, so `row` can be any indexable value held as
	/// `object`. The result comes back boxed, which is why callers compare it with
	/// `RuntimeServices.EqualityOperator` or unbox it before use.
	/// </summary>
	private static object AuxEntry(object row, int index)
	{
		return RuntimeServices.GetSlice(row, string.Empty, new object[] { index });
	}

	/// <summary>
	/// Reads rows 0, 1 and 3 of `room.auxArray`; row 3 is read only when row 1 holds roof
	/// coordinates. Grids are indexed at `originX - 1`, `originY - 1` and one past the far edges,
	/// so the room must not touch the border of `noUpperWallGrid` or `auxGrid`. `room.miniMaze` is
	/// indexed room-relative, from 0 to `sizeX - 1` and 0 to `sizeY - 1`.
	/// </summary>
	public virtual void ConstructLibrary(Floor floor, Room room)
	{
		// Scratch values shared by every placement below; each block overwrites them before
		// calling Instantiate.
		GameObject go = null;
		Vector3 position = default(Vector3);
		Quaternion rotation = default(Quaternion);
		GameObject prefab = null;
		int tileX = 0;
		int tileY = 0;
		// Debug log of entry 1, the upper-access code that selects one of the branches at the end
		// of the method.
		MonoBehaviour.print("Room with origin [" + room.originX + "," + room.originY + "] has upperFloor access type " + AuxEntry(room.auxArray[0], 1));
		if (RuntimeServices.EqualityOperator(AuxEntry(room.auxArray[0], 1), 0))
		{
			MonoBehaviour.print("Room has standard upperAccess. EntranceTile is [" + AuxEntry(room.auxArray[0], 3) + "," + AuxEntry(room.auxArray[0], 4) + "]");
		}
		// Only modes 0 and 1 get a ceiling here. An empty `auxArray[1]` (no roof coordinates)
		// selects `ConstructStudyCeiling`; otherwise `ConstructRoofFlats` runs.
		if (RuntimeServices.EqualityOperator(AuxEntry(room.auxArray[0], 0), 1) || RuntimeServices.EqualityOperator(AuxEntry(room.auxArray[0], 0), 0))
		{
			// `length` is read as a late-bound property because `auxArray[1]` is typed as
			// `object`.
			if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(room.auxArray[1], "length"), 0))
			{
				ConstructStudyCeiling(floor, room);
			}
			else
			{
				ConstructRoofFlats(floor, room);
			}
		}
		// These are declared outside the mode branch because `isTile` is read again by the column
		// section after `auxArray[0]` may have been rewritten. If the branch is skipped, `isTile`
		// stays false.
		bool isTile = false;
		Vector2 mazeTile;
		bool[,] auxMazeGrid;
		int tilesSkip;
		float zOffset;
		int startIndex;
		UnityScript.Lang.Array roofCoords;
		int k;
		bool noMaze;
		bool less;
		bool singleEnding;
		bool flatEnding;
		Vector2 endingTile;
		bool standardEndingBuilt;
		// The whole tile, perimeter and fill sequence is skipped for mode 2, which is handled by
		// its own block further down.
		if (!RuntimeServices.EqualityOperator(AuxEntry(room.auxArray[0], 0), 2))
		{
			// `isTile` is true when entry 11 is 1 or entry 1 is 4.
			isTile = RuntimeServices.EqualityOperator(AuxEntry(room.auxArray[0], 11), 1);
			if (!isTile)
			{
				isTile = RuntimeServices.EqualityOperator(AuxEntry(room.auxArray[0], 1), 4);
			}
			// Mode-1 rooms whose sides sum to 6, such as 3 by 3, never get the tile piece here,
			// whatever entries 11 and 1 hold.
			if (RuntimeServices.EqualityOperator(AuxEntry(room.auxArray[0], 0), 1) && room.sizeX + room.sizeY == 6)
			{
				isTile = false;
			}
			// (-1,-1) acts as "no tile". Grid coordinates are never negative, so it can never
			// equal a cell in the comparisons below.
			mazeTile = new Vector2(-1, -1);
			if (isTile)
			{
				// In mode 1 the tile sits one column in on the bottom row. In other modes it is
				// placed by `arrayIndex` within the interior.
				if (RuntimeServices.EqualityOperator(AuxEntry(room.auxArray[0], 0), 1))
				{
					mazeTile = new Vector2(room.originX + 1, room.originY);
				}
				else
				{
					if (room.sizeX == 3)
					{
						mazeTile.x = room.originX + 1;
					}
					else
					{
						// The offset cycles through the interior columns. For example, with sizeX
						// = 5 and arrayIndex = 7, 7 % 2 = 1, so x = originX + 2; the range is
						// originX + 1 to originX + sizeX - 3. The size-3 case is split off because
						// `sizeX - 3` would be a modulo by zero.
						mazeTile.x = room.originX + 1 + (room.arrayIndex % (room.sizeX - 3));
					}
					if (room.sizeY == 3)
					{
						mazeTile.y = room.originY + 1;
					}
					else
					{
						mazeTile.y = room.originY + 1 + (room.arrayIndex % (room.sizeY - 3));
					}
				}
				// Marks the tile cell in `miniMaze` using room-relative coordinates, so the fill
				// pass later skips it.
				room.miniMaze[(int)(mazeTile.x - room.originX), (int)(mazeTile.y - room.originY)] = true;
				rotation = Quaternion.identity;
				position = P((int)mazeTile.x, (int)mazeTile.y, 0);
				if (RuntimeServices.EqualityOperator(AuxEntry(room.auxArray[0], 0), 1))
				{
					// A 5 by 3 mode-1 room uses prefab 29; every other size uses prefab 19.
					if (room.sizeX == 5 && room.sizeY == 3)
					{
						prefab = room.detailType.additionalPrefabs[29];
					}
					else
					{
						prefab = room.detailType.additionalPrefabs[19];
					}
					go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
					// Lifts the piece by one `boxSize` on z. The addition goes through the Boo
					// runtime because `boxSize` is fetched as an untyped property.
					go.transform.position = new Vector3(go.transform.position.x, go.transform.position.y, RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", go.transform.position.z, UnityRuntimeServices.GetProperty(globalGameControls, "boxSize"))));
					// Also marks room-relative cell [1,1], so the fill pass leaves it empty.
					room.miniMaze[1, 1] = true;
				}
				else
				{
					prefab = room.detailType.additionalPrefabs[19];
					go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
				}
				go.transform.parent = roomArchitecture;
			}
			else if (RuntimeServices.EqualityOperator(AuxEntry(room.auxArray[0], 0), 1) && room.sizeX + room.sizeY == 6 && RuntimeServices.EqualityOperator(AuxEntry(room.auxArray[0], 1), 4))
			{
				isTile = true;
			}
			// Mode 0 only: edge pieces go on perimeter cells whose neighbouring `noUpperWallGrid`
			// codes match. `auxMazeGrid` records each interior cell cleared next to an edge piece,
			// so the row-repair pass below will not reopen it.
			if (RuntimeServices.EqualityOperator(AuxEntry(room.auxArray[0], 0), 0))
			{
				auxMazeGrid = new bool[room.sizeX, room.sizeY];
				// Each column is checked twice, first on the top row and then on the bottom row.
				for (tileX = room.originX; tileX < room.originX + room.sizeX; tileX++)
				{
					tileY = room.originY + room.sizeY - 1;
					// The top-row condition tests the cell above for codes 3 or 5, the left
					// neighbour for 2 or 6, and the right neighbour for 4 or 6.
					if (noUpperWallGrid[tileX, tileY + 1] == 3 || noUpperWallGrid[tileX, tileY + 1] == 5 || noUpperWallGrid[tileX - 1, tileY] == 2 || noUpperWallGrid[tileX - 1, tileY] == 6 || noUpperWallGrid[tileX + 1, tileY] == 4 || noUpperWallGrid[tileX + 1, tileY] == 6)
					{
						position = P(tileX, tileY, 1);
						// Corner columns get prefab 14 plus prefab 25 or 24, turned to face
						// outward. Inner columns get prefabs 15 and 26.
						if (tileX == room.originX || tileX == room.originX + room.sizeX - 1)
						{
							prefab = room.detailType.additionalPrefabs[14];
							if (tileX == room.originX)
							{
								rotation = Quaternion.Euler(0, 270, 0);
								go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
								go.transform.parent = roomArchitecture;
								prefab = room.detailType.additionalPrefabs[25];
								go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
								go.transform.parent = roomArchitecture;
								// Clears the cell one column in, unless it coincides with the tile
								// position. The row index is clamped to 0..sizeY-2; for example,
								// with sizeY = 4 the top row offset 3 becomes 2, the row just
								// inside the edge.
								if (mazeTile.x != room.originX + 1 || mazeTile.y - 1 != tileY)
								{
									room.miniMaze[1, Mathf.Clamp(tileY - room.originY, 0, room.sizeY - 2)] = false;
									auxMazeGrid[1, Mathf.Clamp(tileY - room.originY, 0, room.sizeY - 2)] = true;
								}
							}
							else
							{
								rotation = Quaternion.identity;
								go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
								go.transform.parent = roomArchitecture;
								prefab = room.detailType.additionalPrefabs[24];
								go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
								go.transform.parent = roomArchitecture;
								if (mazeTile.x != room.originX + room.sizeX - 2 || mazeTile.y - 1 != tileY)
								{
									room.miniMaze[room.sizeX - 2, Mathf.Clamp(tileY - room.originY, 0, room.sizeY - 2)] = false;
									auxMazeGrid[room.sizeX - 2, Mathf.Clamp(tileY - room.originY, 0, room.sizeY - 2)] = true;
								}
							}
						}
						else
						{
							if (mazeTile.x != tileX || mazeTile.y - 1 != tileY)
							{
								room.miniMaze[tileX - room.originX, Mathf.Clamp(tileY - room.originY, 0, room.sizeY - 2)] = false;
								auxMazeGrid[tileX - room.originX, Mathf.Clamp(tileY - room.originY, 0, room.sizeY - 2)] = true;
							}
							prefab = room.detailType.additionalPrefabs[15];
							rotation = Quaternion.identity;
							go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
							go.transform.parent = roomArchitecture;
							prefab = room.detailType.additionalPrefabs[26];
							go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
							go.transform.parent = roomArchitecture;
							// Debug log of `upperGrid` and `noUpperWallGrid` at the cell above
							// this top-edge column.
							MonoBehaviour.print("UpperGrid[" + tileX + "," + UnityBuiltins.parseInt(tileY + 1) + "] = " + upperGrid[tileX, UnityBuiltins.parseInt(tileY + 1)] + " , noUpperWallGrid[" + tileX + "," + UnityBuiltins.parseInt(tileY + 1) + "] = " + noUpperWallGrid[tileX, UnityBuiltins.parseInt(tileY + 1)]);
						}
					}
					// Same pass for the bottom row. The cell below is tested for codes 1 or 5, and
					// the left and right tests are the same as for the top row.
					tileY = room.originY;
					if (noUpperWallGrid[tileX, tileY - 1] == 1 || noUpperWallGrid[tileX, tileY - 1] == 5 || noUpperWallGrid[tileX - 1, tileY] == 2 || noUpperWallGrid[tileX - 1, tileY] == 6 || noUpperWallGrid[tileX + 1, tileY] == 4 || noUpperWallGrid[tileX + 1, tileY] == 6)
					{
						position = P(tileX, tileY, 1);
						if (tileX == room.originX || tileX == room.originX + room.sizeX - 1)
						{
							prefab = room.detailType.additionalPrefabs[14];
							if (tileX == room.originX)
							{
								// Bottom-row corners use rotations 180 and 90 where the top row
								// used 270 and identity, and the two corner prefabs are swapped
								// (24 on the left, 25 on the right).
								rotation = Quaternion.Euler(0, 180, 0);
								go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
								go.transform.parent = roomArchitecture;
								prefab = room.detailType.additionalPrefabs[24];
								go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
								go.transform.parent = roomArchitecture;
								if (mazeTile.x != room.originX + 1 || mazeTile.y - 1 != tileY)
								{
									room.miniMaze[1, Mathf.Clamp(tileY - room.originY, 0, room.sizeY - 2)] = false;
									auxMazeGrid[1, Mathf.Clamp(tileY - room.originY, 0, room.sizeY - 2)] = true;
								}
							}
							else
							{
								rotation = Quaternion.Euler(0, 90, 0);
								go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
								go.transform.parent = roomArchitecture;
								prefab = room.detailType.additionalPrefabs[25];
								go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
								go.transform.parent = roomArchitecture;
								if (mazeTile.x != room.originX + room.sizeX - 2 || mazeTile.y - 1 != tileY)
								{
									room.miniMaze[room.sizeX - 2, Mathf.Clamp(tileY - room.originY, 0, room.sizeY - 2)] = false;
									auxMazeGrid[room.sizeX - 2, Mathf.Clamp(tileY - room.originY, 0, room.sizeY - 2)] = true;
								}
							}
						}
						else
						{
							if (mazeTile.x != tileX || mazeTile.y - 1 != tileY)
							{
								room.miniMaze[tileX - room.originX, Mathf.Clamp(tileY - room.originY, 0, room.sizeY - 2)] = false;
								auxMazeGrid[tileX - room.originX, Mathf.Clamp(tileY - room.originY, 0, room.sizeY - 2)] = true;
							}
							prefab = room.detailType.additionalPrefabs[15];
							rotation = Quaternion.Euler(0, 180, 0);
							go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
							go.transform.parent = roomArchitecture;
							prefab = room.detailType.additionalPrefabs[26];
							go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
							go.transform.parent = roomArchitecture;
						}
					}
				}
				// Interior rows only, so the four corners handled above are not visited again. The
				// right edge tests the neighbour beyond it for codes 4 or 6, and the left edge
				// tests for codes 2 or 6.
				for (tileY = room.originY + 1; tileY < room.originY + room.sizeY - 1; tileY++)
				{
					tileX = room.originX + room.sizeX - 1;
					if (noUpperWallGrid[tileX + 1, tileY] == 4 || noUpperWallGrid[tileX + 1, tileY] == 6)
					{
						position = P(tileX, tileY, 1);
						// Marks the edge cell itself in `miniMaze` and clears its inward
						// neighbour, recording the cleared cell in `auxMazeGrid`.
						room.miniMaze[tileX - room.originX, tileY - room.originY] = true;
						if (mazeTile.x != tileX - room.originX - 1 || mazeTile.y != tileY - room.originY)
						{
							room.miniMaze[tileX - room.originX - 1, tileY - room.originY] = false;
							auxMazeGrid[tileX - room.originX - 1, tileY - room.originY] = true;
						}
						prefab = room.detailType.additionalPrefabs[15];
						rotation = Quaternion.Euler(0, 90, 0);
						go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
						go.transform.parent = roomArchitecture;
						prefab = room.detailType.additionalPrefabs[27];
						rotation = Quaternion.Euler(0, 180, 0);
						go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
						go.transform.parent = roomArchitecture;
					}
					tileX = room.originX;
					if (noUpperWallGrid[tileX - 1, tileY] == 2 || noUpperWallGrid[tileX - 1, tileY] == 6)
					{
						position = P(tileX, tileY, 1);
						room.miniMaze[tileX - room.originX, tileY - room.originY - 1] = true;
						if (mazeTile.x != tileX - room.originX + 1 || mazeTile.y != tileY - room.originY - 1)
						{
							room.miniMaze[tileX - room.originX + 1, tileY - room.originY - 1] = false;
							auxMazeGrid[tileX - room.originX + 1, tileY - room.originY - 1] = true;
						}
						prefab = room.detailType.additionalPrefabs[15];
						rotation = Quaternion.Euler(0, 270, 0);
						go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
						go.transform.parent = roomArchitecture;
						prefab = room.detailType.additionalPrefabs[27];
						rotation = Quaternion.identity;
						go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
						go.transform.parent = roomArchitecture;
					}
				}
				// Row repair: each row except the last must keep at least one set cell besides the
				// tile. The inner loop breaks on the first such cell, leaving tileX below sizeX,
				// so only rows with none reach the re-open step.
				for (tileY = 0; tileY < room.sizeY - 1; tileY++)
				{
					for (tileX = 0; tileX < room.sizeX; tileX++)
					{
						if (room.miniMaze[tileX, tileY] && (mazeTile.x != tileX + room.originX || mazeTile.y != tileY + room.originY))
						{
							break;
						}
					}
					if (tileX == room.sizeX)
					{
						// Sets the first cell in the row that is neither the tile nor recorded in
						// `auxMazeGrid`. For example, if the row is all clear and column 0 was
						// cleared by an edge piece, column 1 is set. If every cell is recorded,
						// the row stays empty.
						for (tileX = 0; tileX < room.sizeX; tileX++)
						{
							if (mazeTile.x != tileX + room.originX || mazeTile.y != tileY + room.originY)
							{
								if (!auxMazeGrid[tileX, tileY])
								{
									room.miniMaze[tileX, tileY] = true;
									break;
								}
							}
						}
					}
				}
			}
			// Fill pass: prefab 17 goes on every cell left clear in `miniMaze`. `tilesSkip`
			// shortens each column, `zOffset` lifts each piece, and `startIndex` trims columns
			// from both sides.
			prefab = room.detailType.additionalPrefabs[17];
			tilesSkip = 0;
			zOffset = 0;
			startIndex = 0;
			// Mode 1 starts one column in from each side and, through `tilesSkip`, drops rows from
			// the top, with a raised z offset.
			if (RuntimeServices.EqualityOperator(AuxEntry(room.auxArray[0], 0), 1))
			{
				startIndex = 1;
				if (room.sizeX == 5 && room.sizeX == 3)
				{
					tilesSkip = -1;
					zOffset = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Division", UnityRuntimeServices.GetProperty(globalGameControls, "boxSize"), 2));
				}
				else
				{
					tilesSkip = -2;
					zOffset = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(globalGameControls, "boxSize"));
				}
			}
			rotation = Quaternion.identity;
			// A small mode-1 room without a tile gets one piece at (originX + 1, originY), lifted
			// by half a `boxSize`.
			if (RuntimeServices.EqualityOperator(AuxEntry(room.auxArray[0], 0), 1) && room.sizeX + room.sizeY == 6 && !isTile)
			{
				position = P(room.originX + 1, room.originY, 0);
				go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
				go.transform.position = new Vector3(go.transform.position.x, go.transform.position.y, RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", go.transform.position.z, RuntimeServices.InvokeBinaryOperator("op_Division", UnityRuntimeServices.GetProperty(globalGameControls, "boxSize"), 2))));
				go.transform.parent = roomArchitecture;
			}
			else if (RuntimeServices.EqualityOperator(AuxEntry(room.auxArray[0], 0), 1) && room.sizeX == 5 && room.sizeY == 3)
			{
				startIndex = 1;
				if (isTile)
				{
					startIndex = 2;
				}
				for (tileX = startIndex; tileX < 4; tileX++)
				{
					if (!room.miniMaze[tileX, 1])
					{
						position = P(tileX + room.originX, room.originY, 0);
						go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
						go.transform.position = new Vector3(go.transform.position.x, go.transform.position.y, RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", go.transform.position.z, RuntimeServices.InvokeBinaryOperator("op_Division", UnityRuntimeServices.GetProperty(globalGameControls, "boxSize"), 2))));
						go.transform.parent = roomArchitecture;
					}
				}
			}
			else if (RuntimeServices.EqualityOperator(AuxEntry(room.auxArray[0], 0), 1) && RuntimeServices.EqualityOperator(AuxEntry(room.auxArray[0], 1), 4) && room.sizeX == 3 && room.sizeY == 5)
			{
				position = P(room.originX + 1, room.originY + 1, 0);
				go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
				Vector3 raisedPosition = go.transform.position;
				raisedPosition.z = go.transform.position.z + zOffset;
				go.transform.position = raisedPosition;
				go.transform.parent = roomArchitecture;
			}
			else
			{
				// General case: columns startIndex to sizeX - startIndex - 1, rows 0 to sizeY - 2
				// + tilesSkip. For example, a mode-0 4 by 5 room fills columns 0 to 3 and rows 0
				// to 3, so the last row is never filled.
				for (tileX = startIndex; tileX < room.sizeX - startIndex; tileX++)
				{
					for (tileY = 0; tileY < room.sizeY - 1 + tilesSkip; tileY++)
					{
						if (!room.miniMaze[tileX, tileY])
						{
							position = P(tileX + room.originX, tileY + room.originY, 0);
							go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
							Vector3 shelfPosition = go.transform.position;
							shelfPosition.z = go.transform.position.z + zOffset;
							go.transform.position = shelfPosition;
							go.transform.parent = roomArchitecture;
						}
					}
				}
			}
		}
		// `auxArray[1]` is a flat list of x,y pairs in floor coordinates. For example, [3,4,5,4]
		// yields (3,4) and (5,4).
		roofCoords = new UnityScript.Lang.Array();
		for (k = 0; RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", k, UnityRuntimeServices.GetProperty(room.auxArray[1], "length"))); k += 2)
		{
			roofCoords.Push(new Vector3(RuntimeServices.UnboxSingle(AuxEntry(room.auxArray[1], k)), RuntimeServices.UnboxSingle(AuxEntry(room.auxArray[1], k + 1)), 0));
		}
		noMaze = false;
		for (k = 0; k < roofCoords.length; k++)
		{
			Vector3 roofCoord = (Vector3)roofCoords[k];
			// z is reused to carry the yaw angle for the k-th pair, taken from `auxArray[3][k]`,
			// so row 3 needs one entry per coordinate pair.
			roofCoord.z = RuntimeServices.UnboxSingle(AuxEntry(room.auxArray[3], k));
			roofCoords[k] = roofCoord;
			// Marks each roof cell in `miniMaze`. This happens after the fill pass, so it does not
			// change which fill pieces were placed.
			room.miniMaze[RuntimeServices.UnboxInt32(roofCoord.x - room.originX), RuntimeServices.UnboxInt32(roofCoord.y - room.originY)] = true;
			// A positive entry 16 switches every roof piece to prefab 23; otherwise `basePrefab`
			// is used.
			if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", AuxEntry(room.auxArray[0], 16), 0)))
			{
				if (RuntimeServices.EqualityOperator(AuxEntry(room.auxArray[0], 0), 2))
				{
					// `SetSlice` with arguments {0, 1} writes 1 into entry 0. A mode-2 room is
					// therefore treated as mode 1 from here on: the column block below runs and
					// the mode-2 block does not. `noMaze` suppresses the column block's perimeter
					// pieces for that room.
					RuntimeServices.SetSlice(room.auxArray[0], string.Empty, new object[] { 0, 1 });
					noMaze = true;
				}
				prefab = room.detailType.additionalPrefabs[23];
			}
			else
			{
				prefab = room.detailType.basePrefab;
			}
			position = P(RuntimeServices.UnboxInt32(roofCoord.x), RuntimeServices.UnboxInt32(roofCoord.y), 1);
			rotation = Quaternion.Euler(0, roofCoord.z, 0);
			go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
			go.transform.parent = roomArchitecture;
		}
		// Central piece at the room's middle cell, since integer division already floors `sizeX /
		// 2`. For example, a 5 by 3 room puts it at (originX + 2, originY + 1), turned 90 degrees
		// because it is wider than tall.
		if (RuntimeServices.EqualityOperator(AuxEntry(room.auxArray[0], 0), 1))
		{
			position = P(room.originX + Mathf.FloorToInt(room.sizeX / 2), room.originY + Mathf.FloorToInt(room.sizeY / 2), 0);
			if (room.sizeX > room.sizeY)
			{
				rotation = Quaternion.Euler(0, 90, 0);
			}
			else
			{
				rotation = Quaternion.identity;
			}
			// The prefab is chosen by sideX + sizeY (6, 10 or anything else) and by whether the
			// tile variant applies.
			if (room.sizeX + room.sizeY == 6)
			{
				if (!isTile)
				{
					prefab = room.detailType.columnPrefabBase;
				}
				else
				{
					prefab = room.detailType.columnPrefabTile;
				}
			}
			else if (room.sizeX + room.sizeY == 10)
			{
				if (!isTile)
				{
					prefab = room.detailType.additionalPrefabs[20];
				}
				else
				{
					prefab = room.detailType.additionalPrefabs[21];
				}
			}
			else
			{
				if (!isTile)
				{
					prefab = room.detailType.columnPrefabTop;
				}
				else
				{
					prefab = room.detailType.columnPrefabHTile;
				}
			}
			go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
			go.transform.parent = roomArchitecture;
			if (!noMaze)
			{
				less = false;
				singleEnding = false;
				flatEnding = false;
				// `flatEnding` is set when there is more than one roof pair (row 1 length above 2)
				// or entry 16 is 1. In that case no prefab-16 edge pieces are placed and only
				// floor planes go down.
				if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty(room.auxArray[1], "length"), 2)) || RuntimeServices.EqualityOperator(AuxEntry(room.auxArray[0], 16), 1))
				{
					flatEnding = true;
				}
				// The first roof coordinate, if any, is excluded from edge pieces by the equality
				// checks below.
				endingTile = new Vector2(-1, -1);
				if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty(room.auxArray[1], "length"), 0)))
				{
					endingTile = new Vector2(RuntimeServices.UnboxSingle(AuxEntry(room.auxArray[1], 0)), RuntimeServices.UnboxSingle(AuxEntry(room.auxArray[1], 1)));
				}
				// With no roof coordinates, every qualifying perimeter cell gets a piece.
				// Otherwise only cells where `auxGrid` is 2 qualify, and the spacing depends on
				// the cells just below and just above the room.
				standardEndingBuilt = RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(room.auxArray[1], "length"), 0);
				if (!standardEndingBuilt)
				{
					// If either of those cells is 2, `less` thins the left and right edges to
					// every other row. Otherwise `singleEnding` thins the top and bottom edges to
					// every other column, counted from originX; for example, with originX = 10
					// only columns 12 and 14 stay eligible.
					if (auxGrid[room.originX, room.originY - 1] == 2 || auxGrid[room.originX, room.originY + room.sizeY] == 2)
					{
						less = true;
					}
					else
					{
						singleEnding = true;
					}
				}
				// The top and bottom edges skip the corner columns. Corners get their pieces and
				// floor planes only from the side loop below, so no corner is covered twice.
				for (tileX = room.originX; tileX < room.originX + room.sizeX; tileX++)
				{
					if (tileX != room.originX && tileX != room.originX + room.sizeX - 1)
					{
						tileY = room.originY;
						rotation = Quaternion.Euler(0, 180, 0);
						position = P(tileX, tileY, 1);
						if (!flatEnding)
						{
							// Skipped where the cell below the bottom edge has code 5 or 1.
							if (noUpperWallGrid[tileX, tileY - 1] != 5 && noUpperWallGrid[tileX, tileY - 1] != 1)
							{
								if (standardEndingBuilt || (!standardEndingBuilt && auxGrid[tileX, tileY] == 2))
								{
									if (!singleEnding || (singleEnding && (tileX - room.originX) % 2 == 0))
									{
										if (tileX != endingTile.x || tileY != endingTile.y)
										{
											prefab = room.detailType.additionalPrefabs[16];
											go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
											go.transform.parent = roomArchitecture;
										}
									}
								}
							}
						}
						// A floor plane goes under every perimeter cell regardless of
						// `flatEnding`. It is turned 270 degrees about x and lowered by half a
						// `boxSize`.
						prefab = floor.type.floorPlane;
						go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, Quaternion.Euler(270, 180, 0));
						go.transform.parent = roomArchitecture;
						go.transform.position = new Vector3(go.transform.position.x, RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", go.transform.position.y, RuntimeServices.InvokeBinaryOperator("op_Division", UnityRuntimeServices.GetProperty(globalGameControls, "boxSize"), 2))), go.transform.position.z);
					}
					if (tileX != room.originX && tileX != room.originX + room.sizeX - 1)
					{
						tileY = room.originY + room.sizeY - 1;
						rotation = Quaternion.identity;
						position = P(tileX, tileY, 1);
						if (!flatEnding)
						{
							// Skipped where the cell above the top edge has code 5 or 3.
							if (noUpperWallGrid[tileX, tileY + 1] != 5 && noUpperWallGrid[tileX, tileY + 1] != 3)
							{
								if (standardEndingBuilt || (!standardEndingBuilt && auxGrid[tileX, tileY] == 2))
								{
									if (!singleEnding || (singleEnding && (tileX - room.originX) % 2 == 0))
									{
										if (tileX != endingTile.x || tileY != endingTile.y)
										{
											prefab = room.detailType.additionalPrefabs[16];
											go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
											go.transform.parent = roomArchitecture;
										}
									}
								}
							}
						}
						prefab = floor.type.floorPlane;
						go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, Quaternion.Euler(270, 180, 0));
						go.transform.parent = roomArchitecture;
						go.transform.position = new Vector3(go.transform.position.x, RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", go.transform.position.y, RuntimeServices.InvokeBinaryOperator("op_Division", UnityRuntimeServices.GetProperty(globalGameControls, "boxSize"), 2))), go.transform.position.z);
					}
				}
				// The left and right edges run the full height, corners included, using the
				// row-parity rule driven by `less`.
				for (tileY = room.originY; tileY < room.originY + room.sizeY; tileY++)
				{
					tileX = room.originX;
					rotation = Quaternion.Euler(0, 270, 0);
					position = P(tileX, tileY, 1);
					if (!flatEnding)
					{
						// Skipped where the left neighbour has code 6 or 2; the right edge below
						// uses 6 or 4.
						if (noUpperWallGrid[tileX - 1, tileY] != 6 && noUpperWallGrid[tileX - 1, tileY] != 2)
						{
							if (standardEndingBuilt || (!standardEndingBuilt && auxGrid[tileX, tileY] == 2))
							{
								if (!less || (less && (tileY - room.originY) % 2 == 0))
								{
									if (tileX != endingTile.x || tileY != endingTile.y)
									{
										prefab = room.detailType.additionalPrefabs[16];
										go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
										go.transform.parent = roomArchitecture;
									}
								}
							}
						}
					}
					prefab = floor.type.floorPlane;
					go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, Quaternion.Euler(270, 180, 0));
					go.transform.parent = roomArchitecture;
					go.transform.position = new Vector3(go.transform.position.x, RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", go.transform.position.y, RuntimeServices.InvokeBinaryOperator("op_Division", UnityRuntimeServices.GetProperty(globalGameControls, "boxSize"), 2))), go.transform.position.z);
					tileX = room.originX + room.sizeX - 1;
					rotation = Quaternion.Euler(0, 90, 0);
					position = P(tileX, tileY, 1);
					if (!flatEnding)
					{
						if (noUpperWallGrid[tileX + 1, tileY] != 6 && noUpperWallGrid[tileX + 1, tileY] != 4)
						{
							if (standardEndingBuilt || (!standardEndingBuilt && auxGrid[tileX, tileY] == 2))
							{
								if (!less || (less && (tileY - room.originY) % 2 == 0))
								{
									if (tileX != endingTile.x || tileY != endingTile.y)
									{
										prefab = room.detailType.additionalPrefabs[16];
										go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
										go.transform.parent = roomArchitecture;
									}
								}
							}
						}
					}
					prefab = floor.type.floorPlane;
					go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, Quaternion.Euler(270, 180, 0));
					go.transform.parent = roomArchitecture;
					go.transform.position = new Vector3(go.transform.position.x, RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", go.transform.position.y, RuntimeServices.InvokeBinaryOperator("op_Division", UnityRuntimeServices.GetProperty(globalGameControls, "boxSize"), 2))), go.transform.position.z);
				}
			}
		}
		// Mode 2 places a cluster of pieces at the centre cell. The neighbour offsets below are
		// fixed at 0 to 3 from the origin rather than derived from sizeX and sizeY.
		if (RuntimeServices.EqualityOperator(AuxEntry(room.auxArray[0], 0), 2))
		{
			position = P(room.originX + Mathf.FloorToInt(room.sizeX / 2), room.originY + Mathf.FloorToInt(room.sizeY / 2), 0);
			// Four candidate yaws. Entry 18, when non-negative, indexes one of them for prefab 12
			// and removes it. For example, entry 18 = 1 gives prefab 12 at 270, then the rest are
			// popped as 90, 0 and 180 and placed as prefab 13 at 180, 90 and 270.
			UnityScript.Lang.Array endingRotationGroup = new UnityScript.Lang.Array();
			endingRotationGroup.Push(180);
			endingRotationGroup.Push(270);
			endingRotationGroup.Push(0);
			endingRotationGroup.Push(90);
			if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual", AuxEntry(room.auxArray[0], 18), 0)))
			{
				rotation = Quaternion.Euler(0, RuntimeServices.UnboxSingle(endingRotationGroup[RuntimeServices.UnboxInt32(AuxEntry(room.auxArray[0], 18))]), 0);
				endingRotationGroup.RemoveAt(RuntimeServices.UnboxInt32(AuxEntry(room.auxArray[0], 18)));
				prefab = room.detailType.additionalPrefabs[12];
				go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
				go.transform.parent = roomArchitecture;
			}
			prefab = room.detailType.additionalPrefabs[13];
			// `Pop` takes from the end, and 90 is added to each remaining angle.
			while (endingRotationGroup.length > 0)
			{
				rotation = Quaternion.Euler(0, RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", endingRotationGroup.Pop(), 90)), 0);
				go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
				go.transform.parent = roomArchitecture;
			}
			// Prefab 7 goes on each of four sides. A side is skipped when its index equals entry
			// 18, when `EntranceNear` reports an entrance at its corner cell, or when
			// `IsSecretEntrance` matches either of the two outside cells checked for that side.
			prefab = room.detailType.additionalPrefabs[7];
			if (!EntranceNear(room.originX, room.originY, floor) && !RuntimeServices.EqualityOperator(AuxEntry(room.auxArray[0], 18), 0) && !IsSecretEntrance(floor, room.originX - 1, room.originY, 0) && !IsSecretEntrance(floor, room.originX, room.originY - 1, 0))
			{
				rotation = Quaternion.Euler(0, 270, 0);
				go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
				go.transform.parent = roomArchitecture;
			}
			if (!EntranceNear(room.originX, room.originY + 2, floor) && !RuntimeServices.EqualityOperator(AuxEntry(room.auxArray[0], 18), 1) && !IsSecretEntrance(floor, room.originX - 1, room.originY + 2, 0) && !IsSecretEntrance(floor, room.originX, room.originY + 3, 0))
			{
				rotation = Quaternion.identity;
				go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
				go.transform.parent = roomArchitecture;
			}
			if (!EntranceNear(room.originX + 2, room.originY + 2, floor) && !RuntimeServices.EqualityOperator(AuxEntry(room.auxArray[0], 18), 2) && !IsSecretEntrance(floor, room.originX + 3, room.originY + 2, 0) && !IsSecretEntrance(floor, room.originX + 2, room.originY + 3, 0))
			{
				rotation = Quaternion.Euler(0, 90, 0);
				go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
				go.transform.parent = roomArchitecture;
			}
			if (!EntranceNear(room.originX + 2, room.originY, floor) && !RuntimeServices.EqualityOperator(AuxEntry(room.auxArray[0], 18), 3) && !IsSecretEntrance(floor, room.originX + 2, room.originY - 1, 0) && !IsSecretEntrance(floor, room.originX + 3, room.originY, 0))
			{
				rotation = Quaternion.Euler(0, 180, 0);
				go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
				go.transform.parent = roomArchitecture;
			}
			// Prefab 8 uses the same four sides and the same exclusion by entry 18. Each side also
			// requires two neighbouring `noUpperWallGrid` cells to avoid the codes for that
			// direction.
			prefab = room.detailType.additionalPrefabs[8];
			if (noUpperWallGrid[room.originX - 1, room.originY] != 2 && noUpperWallGrid[room.originX - 1, room.originY] != 6 && !RuntimeServices.EqualityOperator(AuxEntry(room.auxArray[0], 18), 0) && noUpperWallGrid[room.originX - 1, room.originY + 1] != 2 && noUpperWallGrid[room.originX - 1, room.originY + 1] != 6 && noUpperWallGrid[room.originX + 1, room.originY - 1] != 1 && noUpperWallGrid[room.originX + 1, room.originY - 1] != 5 && noUpperWallGrid[room.originX, room.originY - 1] != 1 && noUpperWallGrid[room.originX, room.originY - 1] != 5)
			{
				rotation = Quaternion.Euler(0, 270, 0);
				go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
				go.transform.parent = roomArchitecture;
			}
			if (noUpperWallGrid[room.originX - 1, room.originY + 1] != 2 && noUpperWallGrid[room.originX - 1, room.originY + 1] != 6 && !RuntimeServices.EqualityOperator(AuxEntry(room.auxArray[0], 18), 1) && noUpperWallGrid[room.originX - 1, room.originY + 2] != 2 && noUpperWallGrid[room.originX - 1, room.originY + 2] != 6 && noUpperWallGrid[room.originX + 1, room.originY + 3] != 3 && noUpperWallGrid[room.originX + 1, room.originY + 3] != 5 && noUpperWallGrid[room.originX, room.originY + 3] != 3 && noUpperWallGrid[room.originX, room.originY + 3] != 5)
			{
				rotation = Quaternion.identity;
				go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
				go.transform.parent = roomArchitecture;
			}
			if (noUpperWallGrid[room.originX + 1, room.originY + 3] != 3 && noUpperWallGrid[room.originX + 1, room.originY + 3] != 5 && !RuntimeServices.EqualityOperator(AuxEntry(room.auxArray[0], 18), 2) && noUpperWallGrid[room.originX + 2, room.originY + 3] != 3 && noUpperWallGrid[room.originX + 2, room.originY + 3] != 5 && noUpperWallGrid[room.originX + 3, room.originY + 1] != 4 && noUpperWallGrid[room.originX + 3, room.originY + 1] != 6 && noUpperWallGrid[room.originX + 3, room.originY + 2] != 4 && noUpperWallGrid[room.originX + 3, room.originY + 2] != 6)
			{
				rotation = Quaternion.Euler(0, 90, 0);
				go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
				go.transform.parent = roomArchitecture;
			}
			if (noUpperWallGrid[room.originX + 1, room.originY - 1] != 1 && noUpperWallGrid[room.originX + 1, room.originY - 1] != 5 && !RuntimeServices.EqualityOperator(AuxEntry(room.auxArray[0], 18), 3) && noUpperWallGrid[room.originX + 2, room.originY - 1] != 1 && noUpperWallGrid[room.originX + 2, room.originY - 1] != 5 && noUpperWallGrid[room.originX + 3, room.originY] != 4 && noUpperWallGrid[room.originX + 3, room.originY] != 6 && noUpperWallGrid[room.originX + 3, room.originY + 1] != 4 && noUpperWallGrid[room.originX + 3, room.originY + 1] != 6)
			{
				rotation = Quaternion.Euler(0, 180, 0);
				go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
				go.transform.parent = roomArchitecture;
			}
			// Prefab 11 is placed only when the room has no roof coordinates.
			if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(room.auxArray[1], "length"), 0))
			{
				prefab = room.detailType.additionalPrefabs[11];
				rotation = Quaternion.identity;
				go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
				go.transform.parent = roomArchitecture;
			}
		}
		// Upper-access branches keyed by entry 1 (0 to 3). Entries 3 and 4 give the access cell,
		// and entry 7 gives its yaw in degrees.
		if (RuntimeServices.EqualityOperator(AuxEntry(room.auxArray[0], 1), 0))
		{
			prefab = floor.type.doorPrefabs[5];
			// Sets `mapTilesAux` to -1 at the access cell.
			mapTilesAux[RuntimeServices.UnboxInt32(AuxEntry(room.auxArray[0], 3)), RuntimeServices.UnboxInt32(AuxEntry(room.auxArray[0], 4))] = -1;
			position = P(RuntimeServices.UnboxInt32(AuxEntry(room.auxArray[0], 3)), RuntimeServices.UnboxInt32(AuxEntry(room.auxArray[0], 4)), 1);
			// The door and passage piece face the opposite way to entry 7, hence the added 180.
			rotation = Quaternion.Euler(0, RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", AuxEntry(room.auxArray[0], 7), 180)), 0);
			go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
			go.transform.parent = roomArchitecture;
			if (RuntimeServices.EqualityOperator(AuxEntry(room.auxArray[0], 0), 0))
			{
				prefab = floor.type.secretPassagePrefabs[15];
			}
			else
			{
				prefab = floor.type.secretPassagePrefabs[16];
			}
			rotation = Quaternion.Euler(0, RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", AuxEntry(room.auxArray[0], 7), 180)), 0);
			go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
			go.transform.parent = roomArchitecture;
			prefab = floor.type.floorPlane;
			go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, Quaternion.Euler(270, 180, 0));
			go.transform.parent = roomArchitecture;
			// Lowered by boxSize/2 - 0.1, slightly less than the perimeter planes. For example,
			// with boxSize 2 it drops 0.9 instead of 1.0.
			go.transform.position = new Vector3(go.transform.position.x, RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", go.transform.position.y, RuntimeServices.InvokeBinaryOperator("op_Subtraction", RuntimeServices.InvokeBinaryOperator("op_Division", UnityRuntimeServices.GetProperty(globalGameControls, "boxSize"), 2), 0.1f))), go.transform.position.z);
		}
		// Code 1 uses door prefab 4 in mode 0 and prefab 3 otherwise, and does not write
		// `mapTilesAux`.
		if (RuntimeServices.EqualityOperator(AuxEntry(room.auxArray[0], 1), 1))
		{
			if (RuntimeServices.EqualityOperator(AuxEntry(room.auxArray[0], 0), 0))
			{
				prefab = floor.type.doorPrefabs[4];
			}
			else
			{
				prefab = floor.type.doorPrefabs[3];
			}
			position = P(RuntimeServices.UnboxInt32(AuxEntry(room.auxArray[0], 3)), RuntimeServices.UnboxInt32(AuxEntry(room.auxArray[0], 4)), 1);
			rotation = Quaternion.Euler(0, RuntimeServices.UnboxSingle(AuxEntry(room.auxArray[0], 7)), 0);
			go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
			go.transform.parent = roomArchitecture;
			prefab = floor.type.floorPlane;
			go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, Quaternion.Euler(270, 180, 0));
			go.transform.parent = roomArchitecture;
			go.transform.position = new Vector3(go.transform.position.x, RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", go.transform.position.y, RuntimeServices.InvokeBinaryOperator("op_Subtraction", RuntimeServices.InvokeBinaryOperator("op_Division", UnityRuntimeServices.GetProperty(globalGameControls, "boxSize"), 2), 0.1f))), go.transform.position.z);
			// The passage runs from the access cell (entries 3,4) to the cell in entries 12,13,
			// with yaw entry 7 + 180 and entries 14 and 15 passed as further arguments.
			ConstructUpperPassage(floor, new Vector2(RuntimeServices.UnboxSingle(AuxEntry(room.auxArray[0], 3)), RuntimeServices.UnboxSingle(AuxEntry(room.auxArray[0], 4))), new Vector2(RuntimeServices.UnboxSingle(AuxEntry(room.auxArray[0], 12)), RuntimeServices.UnboxSingle(AuxEntry(room.auxArray[0], 13))), RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Addition", AuxEntry(room.auxArray[0], 7), 180)), RuntimeServices.UnboxInt32(AuxEntry(room.auxArray[0], 14)), RuntimeServices.UnboxInt32(AuxEntry(room.auxArray[0], 15)), 1);
		}
		// Code 2 builds two ends: the access cell, and a far cell two steps along the direction
		// held in entries 5 and 6.
		if (RuntimeServices.EqualityOperator(AuxEntry(room.auxArray[0], 1), 2))
		{
			mapTilesAux[RuntimeServices.UnboxInt32(AuxEntry(room.auxArray[0], 3)), RuntimeServices.UnboxInt32(AuxEntry(room.auxArray[0], 4))] = -1;
			position = P(RuntimeServices.UnboxInt32(AuxEntry(room.auxArray[0], 3)), RuntimeServices.UnboxInt32(AuxEntry(room.auxArray[0], 4)), 1);
			rotation = Quaternion.Euler(0, RuntimeServices.UnboxSingle(AuxEntry(room.auxArray[0], 7)), 0);
			// The near-end door is omitted when the access cell equals `floor.secretEntrance`. Its
			// prefab is 6 in mode 0 and 5 otherwise.
			if (!RuntimeServices.EqualityOperator(AuxEntry(room.auxArray[0], 3), floor.secretEntrance.x) || !RuntimeServices.EqualityOperator(AuxEntry(room.auxArray[0], 4), floor.secretEntrance.y))
			{
				if (RuntimeServices.EqualityOperator(AuxEntry(room.auxArray[0], 0), 0))
				{
					prefab = floor.type.doorPrefabs[6];
				}
				else
				{
					prefab = floor.type.doorPrefabs[5];
				}
				go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
				go.transform.parent = roomArchitecture;
			}
			prefab = floor.type.secretPassagePrefabs[14];
			go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
			go.transform.parent = roomArchitecture;
			prefab = floor.type.floorPlane;
			go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, Quaternion.Euler(270, 180, 0));
			go.transform.parent = roomArchitecture;
			go.transform.position = new Vector3(go.transform.position.x, RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", go.transform.position.y, RuntimeServices.InvokeBinaryOperator("op_Subtraction", RuntimeServices.InvokeBinaryOperator("op_Division", UnityRuntimeServices.GetProperty(globalGameControls, "boxSize"), 2), 0.1f))), go.transform.position.z);
			// Far end: for example, access cell (10,4) with step (1,0) gives (12,4), facing the
			// opposite yaw.
			position = P(RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Addition", AuxEntry(room.auxArray[0], 3), RuntimeServices.InvokeBinaryOperator("op_Multiply", AuxEntry(room.auxArray[0], 5), 2))), RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Addition", AuxEntry(room.auxArray[0], 4), RuntimeServices.InvokeBinaryOperator("op_Multiply", AuxEntry(room.auxArray[0], 6), 2))), 1);
			rotation = Quaternion.Euler(0, RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", AuxEntry(room.auxArray[0], 7), 180)), 0);
			if (!RuntimeServices.EqualityOperator(RuntimeServices.InvokeBinaryOperator("op_Addition", AuxEntry(room.auxArray[0], 3), RuntimeServices.InvokeBinaryOperator("op_Multiply", AuxEntry(room.auxArray[0], 5), 2)), floor.secretEntrance.x) || !RuntimeServices.EqualityOperator(RuntimeServices.InvokeBinaryOperator("op_Addition", AuxEntry(room.auxArray[0], 4), RuntimeServices.InvokeBinaryOperator("op_Multiply", AuxEntry(room.auxArray[0], 6), 2)), floor.secretEntrance.y))
			{
				// The far door's prefab depends on the mode of the room three steps along, (13,4)
				// in that example, looked up through `floor.indexGrid` into `floor.rooms`.
				if (RuntimeServices.EqualityOperator(AuxEntry(floor.rooms[floor.indexGrid[RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Addition", AuxEntry(room.auxArray[0], 3), RuntimeServices.InvokeBinaryOperator("op_Multiply", AuxEntry(room.auxArray[0], 5), 3))), RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Addition", AuxEntry(room.auxArray[0], 4), RuntimeServices.InvokeBinaryOperator("op_Multiply", AuxEntry(room.auxArray[0], 6), 3)))]].auxArray[0], 0), 0))
				{
					prefab = floor.type.doorPrefabs[6];
				}
				else
				{
					prefab = floor.type.doorPrefabs[5];
				}
				go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
				go.transform.parent = roomArchitecture;
			}
			prefab = floor.type.floorPlane;
			go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, Quaternion.Euler(270, 180, 0));
			go.transform.parent = roomArchitecture;
			go.transform.position = new Vector3(go.transform.position.x, RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", go.transform.position.y, RuntimeServices.InvokeBinaryOperator("op_Subtraction", RuntimeServices.InvokeBinaryOperator("op_Division", UnityRuntimeServices.GetProperty(globalGameControls, "boxSize"), 2), 0.1f))), go.transform.position.z);
		}
		// Code 3 uses only the access cell. Unless it is the secret entrance, a passage piece (15
		// for mode 0, 16 otherwise) is placed together with a door whose prefab depends on the
		// mode of the room one step along entries 5 and 6.
		if (RuntimeServices.EqualityOperator(AuxEntry(room.auxArray[0], 1), 3))
		{
			mapTilesAux[RuntimeServices.UnboxInt32(AuxEntry(room.auxArray[0], 3)), RuntimeServices.UnboxInt32(AuxEntry(room.auxArray[0], 4))] = -1;
			position = P(RuntimeServices.UnboxInt32(AuxEntry(room.auxArray[0], 3)), RuntimeServices.UnboxInt32(AuxEntry(room.auxArray[0], 4)), 1);
			if (!RuntimeServices.EqualityOperator(AuxEntry(room.auxArray[0], 3), floor.secretEntrance.x) || !RuntimeServices.EqualityOperator(AuxEntry(room.auxArray[0], 4), floor.secretEntrance.y))
			{
				if (RuntimeServices.EqualityOperator(AuxEntry(room.auxArray[0], 0), 0))
				{
					prefab = floor.type.secretPassagePrefabs[15];
				}
				else
				{
					prefab = floor.type.secretPassagePrefabs[16];
				}
				rotation = Quaternion.Euler(0, RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", AuxEntry(room.auxArray[0], 7), 180)), 0);
				go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
				go.transform.parent = roomArchitecture;
				if (RuntimeServices.EqualityOperator(AuxEntry(floor.rooms[floor.indexGrid[RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Addition", AuxEntry(room.auxArray[0], 3), AuxEntry(room.auxArray[0], 5))), RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Addition", AuxEntry(room.auxArray[0], 4), AuxEntry(room.auxArray[0], 6)))]].auxArray[0], 0), 0))
				{
					prefab = floor.type.doorPrefabs[6];
				}
				else
				{
					prefab = floor.type.doorPrefabs[5];
				}
				go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
				go.transform.parent = roomArchitecture;
			}
			// A floor plane goes under the access cell in every code-3 case, lowered the same way
			// as the other access cells.
			prefab = floor.type.floorPlane;
			go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, Quaternion.Euler(270, 180, 0));
			go.transform.parent = roomArchitecture;
			go.transform.position = new Vector3(go.transform.position.x, RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Subtraction", go.transform.position.y, RuntimeServices.InvokeBinaryOperator("op_Subtraction", RuntimeServices.InvokeBinaryOperator("op_Division", UnityRuntimeServices.GetProperty(globalGameControls, "boxSize"), 2), 0.1f))), go.transform.position.z);
		}
	}
}

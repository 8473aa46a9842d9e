/*
 * Places a secret book trap in one library room, then picks where the secret code will be shown
 * and draws the code. SetSecretBookPosition gathers candidate tiles into
 * currentSecretBookPositions as Vector4s of grid x, grid y, room index and yaw, then picks one at
 * random. It places the book, records it in floor.secretSwitch and adds a minimap icon. It then
 * sorts code-display spots into ranked groups and copies a random entry of the first non-empty
 * group into currentCodeScrollPosition, ending in either SetSecretCode or a reroll request.
 * NumberOf and GetItem read members and items of loosely typed values.
 */
using UnityEngine;

public partial class WorldFunctions : MonoBehaviour
{
	/// <summary>
	/// Only library rooms with exitWalkerThrough set add candidates, and AuxValue(room, 0, 0)
	/// chooses the layout: 0 gives open interior tiles, 1 gives edge tiles, and any other value
	/// gives facings around one tile. The list is appended to and never cleared here. With no
	/// candidate at all the method places nothing and sets no code.
	/// </summary>
	public virtual void SetSecretBookPosition(Floor floor)
	{
		int m_scan = default(int);
		int m_scan2 = default(int);
		int m_bonus = default(int);
		int m_i = default(int);
		Room m_r = null;
		int m_i2 = 0;
		for (; m_i2 < floor.rooms.Length; m_i2++)
		{
			m_i = m_i2;
			m_r = floor.rooms[m_i2];
			if (m_r.detailType.architectureType == ArchitectureType.Library)
			{
				if (!m_r.exitWalkerThrough)
				{
					continue;
				}
				// Layout 0 skips the outer ring and accepts tiles whose miniMaze entry is false,
				// all facing 180. For a 5 by 4 room at origin (10, 20), x runs 11..13 and y runs
				// 21..22.
				if (AuxValue(m_r, 0, 0) == 0)
				{
					m_scan = m_r.originX + 1;
					for (; m_scan < m_r.originX + m_r.sizeX - 1; m_scan++)
					{
						m_scan2 = m_r.originY + 1;
						for (; m_scan2 < m_r.originY + m_r.sizeY - 1; m_scan2++)
							if (!m_r.miniMaze[m_scan - m_r.originX, m_scan2 - m_r.originY])
								currentSecretBookPositions.Push(new Vector4(m_scan, m_scan2, m_i, 180));
					}
				}
				else if (AuxValue(m_r, 0, 0) == 1)
					if (NumberOf(m_r.auxArray[1], "length") > 0)
						if (AuxValue(m_r, 3, 0) == 90 || AuxValue(m_r, 3, 0) == 270)
						{
							// With a non-empty auxArray[1], every second tile along one pair of
							// opposite edges is tried: top and bottom rows when AuxValue(room, 3,
							// 0) is 90 or 270, left and right columns otherwise. A tile needs
							// auxGrid 2, and the noUpperWallGrid value just outside its edge must
							// be neither 5 nor 1 on the low side or 3 on the high side.
							m_scan = m_r.originX + 1;
							for (; m_scan < m_r.originX + m_r.sizeX - 1; m_scan += 2)
							{
								m_scan2 = m_r.originY;
								if (noUpperWallGrid[m_scan, m_scan2 - 1] != 1 && noUpperWallGrid[m_scan, m_scan2 - 1] != 5 && auxGrid[m_scan, m_scan2] == 2)
									currentSecretBookPositions.Push(new Vector4(m_scan, m_scan2, m_i, 180));
								// The originY row faces 180 and the last row faces 0, so each yaw
								// follows its edge.
								m_scan2 = m_r.originY + m_r.sizeY - 1;
								if (noUpperWallGrid[m_scan, m_scan2 + 1] != 3 && noUpperWallGrid[m_scan, m_scan2 + 1] != 5 && auxGrid[m_scan, m_scan2] == 2)
									currentSecretBookPositions.Push(new Vector4(m_scan, m_scan2, m_i, 0));
							}
						}
						else
						{
							// The column scan includes the corner rows, which the row scan skips;
							// the left column faces 270 and the right 90.
							m_scan2 = m_r.originY;
							for (; m_scan2 < m_r.originY + m_r.sizeY; m_scan2 += 2)
							{
								m_scan = m_r.originX;
								if (noUpperWallGrid[m_scan - 1, m_scan2] != 1 && noUpperWallGrid[m_scan - 1, m_scan2] != 5 && auxGrid[m_scan, m_scan2] == 2)
									currentSecretBookPositions.Push(new Vector4(m_scan, m_scan2, m_i, 270));
								m_scan = m_r.originX + m_r.sizeX - 1;
								if (noUpperWallGrid[m_scan + 1, m_scan2] != 3 && noUpperWallGrid[m_scan + 1, m_scan2] != 5 && auxGrid[m_scan, m_scan2] == 2)
									currentSecretBookPositions.Push(new Vector4(m_scan, m_scan2, m_i, 90));
							}
						}
					else
					{
						// With auxArray[1] empty, all four edges are tried at every tile instead
						// of every second one, with the same tests and yaws.
						m_scan = m_r.originX + 1;
						for (; m_scan < m_r.originX + m_r.sizeX - 1; m_scan++)
						{
							m_scan2 = m_r.originY;
							if (noUpperWallGrid[m_scan, m_scan2 - 1] != 1 && noUpperWallGrid[m_scan, m_scan2 - 1] != 5 && auxGrid[m_scan, m_scan2] == 2)
								currentSecretBookPositions.Push(new Vector4(m_scan, m_scan2, m_i, 180));
							m_scan2 = m_r.originY + m_r.sizeY - 1;
							if (noUpperWallGrid[m_scan, m_scan2 + 1] != 3 && noUpperWallGrid[m_scan, m_scan2 + 1] != 5 && auxGrid[m_scan, m_scan2] == 2)
								currentSecretBookPositions.Push(new Vector4(m_scan, m_scan2, m_i, 0));
						}
						m_scan2 = m_r.originY;
						for (; m_scan2 < m_r.originY + m_r.sizeY; m_scan2++)
						{
							m_scan = m_r.originX;
							if (noUpperWallGrid[m_scan - 1, m_scan2] != 1 && noUpperWallGrid[m_scan - 1, m_scan2] != 5 && auxGrid[m_scan, m_scan2] == 2)
								currentSecretBookPositions.Push(new Vector4(m_scan, m_scan2, m_i, 270));
							m_scan = m_r.originX + m_r.sizeX - 1;
							if (noUpperWallGrid[m_scan + 1, m_scan2] != 3 && noUpperWallGrid[m_scan + 1, m_scan2] != 5 && auxGrid[m_scan, m_scan2] == 2)
								currentSecretBookPositions.Push(new Vector4(m_scan, m_scan2, m_i, 90));
						}
					}
				else
				{
					// Other layouts use the single tile one step in from the origin and offer yaws
					// 270, 0, 90 and 180; AuxValue(room, 0, 18) names one of them by position 0..3
					// and that one is skipped. Each remaining yaw also needs two nearby
					// noUpperWallGrid entries to avoid particular codes.
					m_scan = m_r.originX + 1;
					m_scan2 = m_r.originY + 1;
					m_bonus = 1;
					if (AuxValue(m_r, 0, 18) != 0 && (noUpperWallGrid[m_scan - 2, m_scan2 - 1] != 2 && noUpperWallGrid[m_scan - 2, m_scan2 - 1] != 6 && noUpperWallGrid[m_scan - 1, m_scan2 - 2] != 1 && noUpperWallGrid[m_scan - 1, m_scan2 - 2] != 5))
						currentSecretBookPositions.Push(new Vector4(m_scan, m_scan2, m_i, 270));
					if (AuxValue(m_r, 0, 18) != 1 && (noUpperWallGrid[m_scan - 2, m_scan2 + 1] != 2 && noUpperWallGrid[m_scan - 2, m_scan2 + 1] != 6 && noUpperWallGrid[m_scan - 1, m_scan2 + 2] != 3 && noUpperWallGrid[m_scan - 1, m_scan2 + 2] != 5))
						currentSecretBookPositions.Push(new Vector4(m_scan, m_scan2, m_i, 0));
					if (AuxValue(m_r, 0, 18) != 2 && (noUpperWallGrid[m_scan + 2, m_scan2 + 1] != 4 && noUpperWallGrid[m_scan + 2, m_scan2 + 1] != 6 && noUpperWallGrid[m_scan + 1, m_scan2 + 2] != 3 && noUpperWallGrid[m_scan + 1, m_scan2 + 2] != 5))
						currentSecretBookPositions.Push(new Vector4(m_scan, m_scan2, m_i, 90));
					if (AuxValue(m_r, 0, 18) != 3 && (noUpperWallGrid[m_scan + 2, m_scan2 - 1] != 4 && noUpperWallGrid[m_scan + 2, m_scan2 - 1] != 6 && noUpperWallGrid[m_scan + 1, m_scan2 - 2] != 1 && noUpperWallGrid[m_scan + 1, m_scan2 - 2] != 5))
						currentSecretBookPositions.Push(new Vector4(m_scan, m_scan2, m_i, 180));
				}
			}
		}
		if (currentSecretBookPositions.length > 0)
		{
			int m_i3 = UnityEngine.Random.Range(0, currentSecretBookPositions.length);
			secretBookPosition = (Vector4)(currentSecretBookPositions[m_i3]);
			// The trap slot is 14, or 11 for layout 2 libraries; m_bonus goes to P as its third
			// argument, 1 for layouts 1 and 2 and 0 otherwise.
			int m_secretBookWorldObjectIndex = 14;
			m_r = floor.rooms[(int)(secretBookPosition.z)];
			m_bonus = 0;
			if (AuxValue(m_r, 0, 0) == 2)
			{
				m_secretBookWorldObjectIndex = 11;
				m_bonus = 1;
			}
			else if (AuxValue(m_r, 0, 0) == 1)
			{
				m_bonus = 1;
			}
			WorldObject m_secretBook = floor.type.traps[m_secretBookWorldObjectIndex];
			Vector3 m_secretBookPosition = new Vector3();
			m_secretBookPosition = P((int)secretBookPosition.x, (int)secretBookPosition.y, m_bonus);
			AddWorldObjectInstance(m_r, m_secretBookPosition, Quaternion.Euler(0, secretBookPosition.w, 0), m_secretBook, m_secretBookWorldObjectIndex, true, new Vector2(secretBookPosition.x, secretBookPosition.y), null);
			// secretSwitch pairs the room's arrayIndex with the index of the last entry of its
			// worldObjectInstances, read right after the add.
			floor.secretSwitch = new Vector2((float)(m_r.arrayIndex), (float)(m_r.worldObjectInstances.length - 1));
			UnityScript.Lang.UnityRuntimeServices.Invoke(minimap, "AddSecretSwitchIcon", new object[] { secretBookPosition.x, secretBookPosition.y }, typeof(MonoBehaviour));
			// Code-display spots are Vector4s of grid x, grid y, yaw and a kind tag in w: 0
			// doorway, 1 table top, 2 key holder, 3 code scroll, 4 artwork, 10 wall tile.
			UnityScript.Lang.Array m_codeScrollPositions = new UnityScript.Lang.Array();
			UnityScript.Lang.Array m_doorWays = new UnityScript.Lang.Array();
			UnityScript.Lang.Array m_tableTopPositions = new UnityScript.Lang.Array();
			UnityScript.Lang.Array m_keyHolderPositions = new UnityScript.Lang.Array();
			UnityScript.Lang.Array m_artworkPositions = new UnityScript.Lang.Array();
			UnityScript.Lang.Array m_generalWallPositions = new UnityScript.Lang.Array();
			Vector2 m_shift = new Vector2();
			Vector4 m_beam = new Vector4();
			m_i = 0;
			for (; m_i < roofBeamsToConstruct.length; m_i++)
			{
				m_beam = (Vector4)(roofBeamsToConstruct[m_i]);
				// A beam runs from (x, y) to (z, w); m_shift is the unit step along the changing
				// axis. If the room under (z, w) is exitWalkerThrough, the doorway lies one room
				// size back from that end, facing against the beam: a beam from (3, 7) to (9, 7)
				// ending in a room 4 wide gives m_shift (1, 0) and doorway (5, 7).
				if (m_beam.x != m_beam.z)
					m_shift = new Vector2(Mathf.Sign(m_beam.z - m_beam.x), 0);
				else
					m_shift = new Vector2(0, Mathf.Sign(m_beam.w - m_beam.y));
				m_r = floor.rooms[floor.indexGrid[(int)(m_beam.z), (int)(m_beam.w)]];
				if (m_r.exitWalkerThrough)
					m_doorWays.Push(new Vector4(m_beam.z - m_r.sizeX * m_shift.x, m_beam.w - m_r.sizeY * m_shift.y, IncsToOrientation((int)(-m_shift.x), (int)(-m_shift.y)), 0));
			}
			m_i = 0;
			for (; m_i < floor.rooms.Length; m_i++)
			{
				m_r = floor.rooms[m_i];
				if (m_r.exitWalkerThrough)
				{
					if (m_r.detailType.architectureType == ArchitectureType.Study)
					{
						// AuxValue(room, 0, 0) picks one entry from each of the three tables
						// below: a starting tile, an inward step and a yaw pair.
						if (AuxValue(m_r, 0, 0) >= 0 && AuxValue(m_r, 0, 11) == 0)
						{
							Vector2[] m_soPos = {
					new Vector2(m_r.originX, m_r.originY),
					new Vector2(m_r.originX, m_r.originY + m_r.sizeY - 1),
					new Vector2(m_r.originX + m_r.sizeX - 1, m_r.originY + m_r.sizeY - 1),
					new Vector2(m_r.originX + m_r.sizeX - 1, m_r.originY),
					new Vector2(m_r.originX + 1, m_r.originY + 1)
				};
							Vector2[] m_shiftPos = {
					new Vector2(1, 1),
					new Vector2(1, -1),
					new Vector2(-1, -1),
					new Vector2(-1, 1),
					new Vector2(1, 1)
				};
							Vector2[] m_tableAngle = {
					new Vector2(0, 90),
					new Vector2(180, 90),
					new Vector2(180, 270),
					new Vector2(0, 270),
					new Vector2(0, 90)
				};
							// A run of AuxValue(room, 0, 1) tiles along x, then a run of
							// AuxValue(room, 0, 2) tiles along y. With corner 0 at (4, 6) and
							// lengths 3 and 2: (4,7), (5,7), (6,7) at yaw 0, then (6,6), (6,7) at
							// yaw 90.
							int m_sidePicked = AuxValue(m_r, 0, 0);
							m_scan = 0;
							for (; m_scan < AuxValue(m_r, 0, 1); m_scan++)
								m_tableTopPositions.Push(new Vector4(m_soPos[m_sidePicked].x + m_scan * m_shiftPos[m_sidePicked].x, m_soPos[m_sidePicked].y + (AuxValue(m_r, 0, 2) - 1) * m_shiftPos[m_sidePicked].y, m_tableAngle[m_sidePicked].x, 1));
							m_scan2 = 0;
							for (; m_scan2 < AuxValue(m_r, 0, 2); m_scan2++)
								m_tableTopPositions.Push(new Vector4(m_soPos[m_sidePicked].x + (AuxValue(m_r, 0, 1) - 1) * m_shiftPos[m_sidePicked].x, m_soPos[m_sidePicked].y + m_scan2 * m_shiftPos[m_sidePicked].y, m_tableAngle[m_sidePicked].y, 1));
							// Value 4 adds the two opposite sides along the starting row and
							// column with entry 2's yaws, 180 and 270.
							if (AuxValue(m_r, 0, 0) == 4)
							{
								m_scan = 0;
								for (; m_scan < AuxValue(m_r, 0, 1); m_scan++)
									m_tableTopPositions.Push(new Vector4(m_soPos[m_sidePicked].x + m_scan * m_shiftPos[m_sidePicked].x, m_soPos[m_sidePicked].y, m_tableAngle[2].x, 1));
								m_scan2 = 0;
								for (; m_scan2 < AuxValue(m_r, 0, 2); m_scan2++)
									m_tableTopPositions.Push(new Vector4(m_soPos[m_sidePicked].x, m_soPos[m_sidePicked].y + m_scan2 * m_shiftPos[m_sidePicked].y, m_tableAngle[2].y, 1));
							}
						}
						else
							m_generalWallPositions.Push(GetAllWallTiles(m_r));
						// Every study room also offers key-holder spots: instances with
						// sizeBracket 3 and worldObjectIndex 0 that keep their own yaw, unless
						// their gridPos is listed in tilesToClearInTheEnd.
						bool m_isFound = false;
						int m_scan3 = 0;
						for (; m_scan3 < m_r.worldObjectInstances.length; m_scan3++)
							if (NumberOf(m_r.worldObjectInstances[m_scan3], "sizeBracket") == 3 && NumberOf(m_r.worldObjectInstances[m_scan3], "worldObjectIndex") == 0)
							{
								m_isFound = false;
								int m_scan4 = 0;
								for (; m_scan4 < tilesToClearInTheEnd.length; m_scan4++)
									if (NumberOf(GetMember(m_r.worldObjectInstances[m_scan3], "gridPos"), "x") == NumberOf(tilesToClearInTheEnd[m_scan4], "x") && NumberOf(GetMember(m_r.worldObjectInstances[m_scan3], "gridPos"), "y") == NumberOf(tilesToClearInTheEnd[m_scan4], "y"))
									{
										m_isFound = true;
										break;
									}
								if (!m_isFound)
									m_keyHolderPositions.Push(new Vector4(NumberOf(GetMember(m_r.worldObjectInstances[m_scan3], "gridPos"), "x"), NumberOf(GetMember(m_r.worldObjectInstances[m_scan3], "gridPos"), "y"), NumberOf(GetMember(GetMember(m_r.worldObjectInstances[m_scan3], "rotation"), "eulerAngles"), "y"), 2));
							}
					}
					else if (m_r.detailType.architectureType == ArchitectureType.Library)
						if (AuxValue(m_r, 0, 0) == 1)
							m_codeScrollPositions.Push(new Vector4(m_r.originX, m_r.originY, 0, 3));
						else if (AuxValue(m_r, 0, 0) == 2)
						{
							// Layout 1 libraries offer their origin as a scroll spot. Layout 2
							// offers one artwork spot facing the first side index 0..3 that
							// differs from AuxValue(room, 0, 18), at yaw (270 + index * 90) % 360;
							// setting m_scan to 10 ends the loop. Excluding side 0 gives index 1
							// and yaw 0.
							m_scan = 0;
							for (; m_scan < 4; m_scan++)
								if (m_scan != AuxValue(m_r, 0, 18))
								{
									m_artworkPositions.Push(new Vector4(m_r.originX, m_r.originY, ((270 + m_scan * 90) % 360), 4));
									m_scan = 10;
								}
						}
						else
							m_generalWallPositions.Push(GetAllWallTiles(m_r));
					else if (m_r.detailType.architectureType == ArchitectureType.Cave)
						m_generalWallPositions.Push(GetAllWallTiles(m_r));
				}
			}
			// The groups are tried in this order and the first non-empty one wins, so wall tiles
			// serve only when no other kind of spot exists.
			UnityScript.Lang.Array m_possibleSecretCodePositions = new UnityScript.Lang.Array();
			m_possibleSecretCodePositions.Push(m_doorWays);
			m_possibleSecretCodePositions.Push(m_keyHolderPositions);
			m_possibleSecretCodePositions.Push(m_tableTopPositions);
			m_possibleSecretCodePositions.Push(m_codeScrollPositions);
			m_possibleSecretCodePositions.Push(m_artworkPositions);
			m_possibleSecretCodePositions.Push(new UnityScript.Lang.Array());
			m_i = 0;
			for (; m_i < m_generalWallPositions.length; m_i++)
			{
				int m_scan5 = 0;
				// Each GetAllWallTiles result is flattened here into the last group, keeping each
				// item's x, y and z and tagging it 10.
				for (; m_scan5 < NumberOf(m_generalWallPositions[m_i], "length"); m_scan5++)
					((UnityScript.Lang.Array)m_possibleSecretCodePositions[m_possibleSecretCodePositions.length - 1]).Push(new Vector4(NumberOf(GetItem(m_generalWallPositions[m_i], m_scan5), "x"), NumberOf(GetItem(m_generalWallPositions[m_i], m_scan5), "y"), NumberOf(GetItem(m_generalWallPositions[m_i], m_scan5), "z"), 10));
			}
			m_i = 0;
			for (; m_i < m_possibleSecretCodePositions.length; m_i++)
				if (((UnityScript.Lang.Array)m_possibleSecretCodePositions[m_i]).length > 0)
				{
					m_i3 = UnityEngine.Random.Range(0, ((UnityScript.Lang.Array)m_possibleSecretCodePositions[m_i]).length);
					currentCodeScrollPosition = (Vector4)(((UnityScript.Lang.Array)m_possibleSecretCodePositions[m_i])[m_i3]);
					break;
				}
			MonoBehaviour.print("currentCodeScrollPosition = " + currentCodeScrollPosition);
			// With every group empty, currentCodeScrollPosition keeps its value from before this
			// call, so the reroll flag depends on that earlier value.
			if (!(currentCodeScrollPosition.x >= 0))
			{
				MonoBehaviour.print("No codeScrollPosition availible. Rerolling...");
				rerollFloorGlobal = true;
			}
			else
				SetSecretCode();
		}
	}

	/// <summary>
	/// Draws three different digits from 1 to 9 by removing each pick from the pool; after 4 is
	/// taken, the next draw uses the eight values left.
	/// </summary>
	public virtual void SetSecretCode()
	{
		UnityScript.Lang.Array m_possibleCodes = new UnityScript.Lang.Array();
		int m_choice = default(int);
		int m_scan = 1;
		for (; m_scan < 10; m_scan++)
			m_possibleCodes.Push(m_scan);
		currentSecretCode = new int[3];
		m_scan = 0;
		for (; m_scan < currentSecretCode.Length; m_scan++)
		{
			m_choice = UnityEngine.Random.Range(0, m_possibleCodes.length);
			currentSecretCode[m_scan] = (int)(m_possibleCodes[m_choice]);
			m_possibleCodes.RemoveAt(m_choice);
		}
	}


	/// <summary>
	/// Reads a named member through GetMember and converts it to float, so fields and collection
	/// lengths compare directly with numbers.
	/// </summary>
	private static float NumberOf(object target, string name)
	{
		return System.Convert.ToSingle(GetMember(target, name));
	}

	/// <summary>
	/// Reads the item at index from a loosely typed collection through the Boo runtime slice call.
	/// </summary>
	private static object GetItem(object target, int index)
	{
		return Boo.Lang.Runtime.RuntimeServices.GetSlice(target, string.Empty, new object[] { index });
	}

}

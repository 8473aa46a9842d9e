/*
 * Tears down, saves and rebuilds the level's scene objects for the active floor. ClearOutGOs
 * destroys every spawned child under the level containers; the Write*Positions methods copy live
 * transforms back into the floor's save records; LoadWorld and MakeNewFloorBecauseError regenerate
 * a floor when needed and then load it. ConstructFloorBoxesAndPits merges groundLevelGrid cells
 * into rectangles of floor boxes or walled chasm pits, and SetNoRailGrid randomly flags
 * railing-free cell edges in noRailGrid. Members of globalGameControls, characterData and stored
 * records are reached by name through small reflection helpers.
 */
using System;

public partial class WorldFunctions : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Looks up a public property first, then a public field, by exact name; returns null for a
	/// null target or when neither exists.
	/// </summary>
	private static object GetMember(object target, string name)
	{
		if (target == null)
		{
			return null;
		}
		System.Type type = target.GetType();
		System.Reflection.PropertyInfo property = type.GetProperty(name);
		if (property != null)
		{
			return property.GetValue(target, null);
		}
		System.Reflection.FieldInfo field = type.GetField(name);
		return field != null ? field.GetValue(target) : null;
	}
	
	/// <summary>
	/// Writes a public property if one exists, else a public field; if neither exists it does
	/// nothing and reports no error.
	/// </summary>
	private static void SetMember(object target, string name, object value)
	{
		System.Type type = target.GetType();
		System.Reflection.PropertyInfo property = type.GetProperty(name);
		if (property != null)
		{
			property.SetValue(target, value, null);
			return;
		}
		System.Reflection.FieldInfo field = type.GetField(name);
		if (field != null)
		{
			field.SetValue(target, value);
		}
	}
	
	/// <summary>
	/// Truth test for values read by reflection: a Unity object counts as true only while Unity's
	/// overloaded comparison says it is not null or destroyed, a boxed bool counts as its own
	/// value, and anything else counts as true when non-null.
	/// </summary>
	private static bool IsTrue(object value)
	{
		if (value is UnityEngine.Object)
		{
			return (UnityEngine.Object)value != null;
		}
		if (value is bool)
		{
			return (bool)value;
		}
		return value != null;
	}
	
	private int GetActiveCharacterFloor()
	{
		// A missing character or floor member yields null, which Convert.ToInt32 turns into 0.
		return Convert.ToInt32(GetMember(GetMember(characterData, "activeCharacter"), "floor"));
	}
	
	/// <summary>
	/// Object.Destroy is deferred to the end of the frame, so destroying children while enumerating
	/// their parent's transform does not disturb the loop; the objects still exist until then.
	/// </summary>
	public virtual void  ClearOutGOs()
	{
		foreach (UnityEngine.Transform t in perimeterBoxes.transform)
		{
			UnityEngine.Object.Destroy(t.gameObject);
		}
		foreach (UnityEngine.Transform t in floorBoxes.transform)
		{
			UnityEngine.Object.Destroy(t.gameObject);
		}
		foreach (UnityEngine.Transform t in corridorColliders)
		{
			UnityEngine.Object.Destroy(t.gameObject);
		}
		foreach (UnityEngine.Transform t in roomColliders)
		{
			UnityEngine.Object.Destroy(t.gameObject);
		}
		foreach (UnityEngine.Transform t in roomArchitecture)
		{
			UnityEngine.Object.Destroy(t.gameObject);
		}
		foreach (UnityEngine.Transform t in corridorLights)
		{
			UnityEngine.Object.Destroy(t.gameObject);
		}
		foreach (UnityEngine.Transform t in worldLights.transform)
		{
			UnityEngine.Object.Destroy(t.gameObject);
		}
		foreach (UnityEngine.Transform t in rooms)
		{
			UnityEngine.Object.Destroy(t.gameObject);
		}
		foreach (UnityEngine.Transform t in worldItemObjects)
		{
			UnityEngine.Object.Destroy(t.gameObject);
		}
		foreach (UnityEngine.Transform t in corridors)
		{
			UnityEngine.Object.Destroy(t.gameObject);
		}
		foreach (UnityEngine.Transform t in worldEnemies.transform)
		{
			UnityEngine.Object.Destroy(t.gameObject);
		}
		foreach (UnityEngine.Transform t in additionalLightCullingColls)
		{
			UnityEngine.Object.Destroy(t.gameObject);
		}
	}
	
	/// <summary>
	/// Copies each world object's current scene position and rotation into its record so the floor
	/// can be saved; records whose object is missing or destroyed keep their previous values.
	/// </summary>
	public virtual void  WriteWOIPositions()
	{
		for (int i = 0; i < activeFloor.rooms.Length; i++)
		{
			for (int j = 0; j < activeFloor.rooms[i].worldObjectInstances.length; j++)
			{
				object instance = activeFloor.rooms[i].worldObjectInstances[j];
				if (IsTrue(GetMember(instance, "gameObject")))
				{
					object instanceTransform = GetMember(GetMember(instance, "gameObject"), "transform");
					SetMember(instance, "position", GetMember(instanceTransform, "position"));
					SetMember(instance, "rotation", GetMember(instanceTransform, "rotation"));
				}
			}
		}
		for (int i = 0; i < activeFloor.corridors.Length; i++)
		{
			for (int j = 0; j < activeFloor.corridors[i].worldObjectInstances.length; j++)
			{
				object instance = activeFloor.corridors[i].worldObjectInstances[j];
				if (IsTrue(GetMember(instance, "gameObject")))
				{
					object instanceTransform = GetMember(GetMember(instance, "gameObject"), "transform");
					SetMember(instance, "position", GetMember(instanceTransform, "position"));
					SetMember(instance, "rotation", GetMember(instanceTransform, "rotation"));
				}
			}
		}
	}
	
	/// <summary>
	/// Same pass for enemies: dead markers and markers without a live instance keep their stored
	/// position, and the facing is saved as euler angles rather than a quaternion.
	/// </summary>
	public virtual void  WriteNMEPositions()
	{
		for (int i = 0; i < activeFloor.rooms.Length; i++)
		{
			for (int j = 0; j < activeFloor.rooms[i].worldNMEMarkers.length; j++)
			{
				object marker = activeFloor.rooms[i].worldNMEMarkers[j];
				if (!IsTrue(GetMember(marker, "dead")) && IsTrue(GetMember(marker, "nMEInstance")) && IsTrue(GetMember(GetMember(marker, "nMEInstance"), "gameObject")))
				{
					object enemyTransform = GetMember(GetMember(GetMember(marker, "nMEInstance"), "gameObject"), "transform");
					SetMember(marker, "position", GetMember(enemyTransform, "position"));
					SetMember(marker, "eulerAngles", GetMember(enemyTransform, "eulerAngles"));
				}
			}
		}
		for (int i = 0; i < activeFloor.corridors.Length; i++)
		{
			for (int j = 0; j < activeFloor.corridors[i].worldNMEMarkers.length; j++)
			{
				object marker = activeFloor.corridors[i].worldNMEMarkers[j];
				if (!IsTrue(GetMember(marker, "dead")) && IsTrue(GetMember(marker, "nMEInstance")) && IsTrue(GetMember(GetMember(marker, "nMEInstance"), "gameObject")))
				{
					object enemyTransform = GetMember(GetMember(GetMember(marker, "nMEInstance"), "gameObject"), "transform");
					SetMember(marker, "position", GetMember(enemyTransform, "position"));
					SetMember(marker, "eulerAngles", GetMember(enemyTransform, "eulerAngles"));
				}
			}
		}
	}
	
	public virtual System.Collections.IEnumerator  LoadWorld(World world)
	{
		activeWorld = world;
		// Older saves carry no usable floor data, so the character's current floor is rebuilt from
		// the world parameters before loading.
		if (IsTrue(GetMember(globalGameControls, "mustMakeNewFloorForOldSavegame")))
		{
			UnityEngine.MonoBehaviour.print("~~Generating new floor for old savegame~~");
			GenerateNewFloor(activeWorld.parameters, GetActiveCharacterFloor(), 0);
			// The result is read from generatedFloor after the call and replaces the saved floor
			// in the same slot.
			activeWorld.floors[UnityEngine.Mathf.Max(GetActiveCharacterFloor(), 0)] = generatedFloor;
			// Waits one frame so objects created or destroyed by generation settle before loading
			// starts.
			yield return new UnityEngine.WaitForEndOfFrame();
		}
		yield return StartCoroutine(LoadActiveFloor(true));
	}
	
	public virtual System.Collections.IEnumerator  MakeNewFloorBecauseError()
	{
		UnityEngine.MonoBehaviour.print(">>Generating new floor because error<<");
		int flAct = GetActiveCharacterFloor();
		// The generation index is one past the current floor only when that floor is above 0:
		// floor 3 generates with 4, floor 0 with 0, floor -1 with -1.
		if (flAct > 0) 
		{
			flAct++;
		}
		GenerateNewFloor(activeWorld.parameters, flAct, 0);
		// The storage slot is the current floor clamped at 0, so floor 3 stores into floors[3] and
		// floor -1 into floors[0].
		activeWorld.floors[UnityEngine.Mathf.Max(GetActiveCharacterFloor(), 0)] = generatedFloor;
		yield return new UnityEngine.WaitForEndOfFrame();
		yield return StartCoroutine(LoadActiveFloor(true));
	}
	
	/// <summary>
	/// Starts the regeneration coroutine on this behaviour and returns at once, for callers that
	/// need a plain void method.
	/// </summary>
	public virtual void  MakeNewFloorBecauseErrorExtra()
	{
		StartCoroutine(MakeNewFloorBecauseError());
	}
	
	public virtual void  ConstructFloorBoxesAndPits(Floor floor)
	{
		int gr;
		int gc;
		int n;
		int m;
		int r;
		int s;
		// Marks cells already covered by a merged box or pit so each cell is built exactly once.
		bool[,] gridDone = (bool[,])System.Array.CreateInstance(typeof(bool), new int[]{groundLevelGrid.GetLength(0), groundLevelGrid.GetLength(1)});
		bool hadRoomDone;
		UnityEngine.Vector3 posn;
		UnityEngine.GameObject piece = null;
		UnityEngine.GameObject tempGO = null;
		UnityEngine.GameObject parentGO = new UnityEngine.GameObject();
		parentGO.transform.parent = (UnityEngine.Transform)roomArchitecture;
		parentGO.transform.localScale = UnityEngine.Vector3.one;
		parentGO.name = "FloorBoxes_and_Pits";
		UnityEngine.GameObject chasmGO = null;
		UnityEngine.MaterialPropertyBlock[] chasmRepMatBlocks = null;
				// Five property blocks tile the chasm wall texture 1 to 5 times along x; they are
				// copied from a throwaway instance, which is then destroyed.
				chasmRepMatBlocks = new UnityEngine.MaterialPropertyBlock[5];
				tempGO = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(floor.type.specialFloorPlane[(int)FloorSection.ChasmRepeatWall], UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity);
				for (int z = 0; z < 5; z++)
				{
					chasmRepMatBlocks[z] = new UnityEngine.MaterialPropertyBlock();
					tempGO.renderer.GetPropertyBlock(chasmRepMatBlocks[z]);
					chasmRepMatBlocks[z].SetVector("_MainTex_ST", new UnityEngine.Vector4((float)(1 + z), 1, 1, 1));
					chasmRepMatBlocks[z].SetVector("_Bump_ST", new UnityEngine.Vector4((float)(1 + z), 1, 1, 1));
				}
		UnityEngine.Object.Destroy(tempGO);
		float boxSize;
		bool xDone;
		for (gr = 0; gr < groundLevelGrid.GetLength(0); gr++)
		{
			for (gc = 0; gc < groundLevelGrid.GetLength(1); gc++)
			{
				if (gridDone[gr, gc])
				{
					continue;
				}
				// Cells with a value of 0 or more get a floor box; negative cells become pit
				// cells.
				if (groundLevelGrid[gr, gc] >= 0)
				{
					piece = floor.type.specialFloorPlane[(int)FloorSection.BoxFloor];
					hadRoomDone = false;
					m = groundLevelGrid.GetLength(0);
					n = groundLevelGrid.GetLength(1);
					xDone = false;
					// Greedy rectangle scan from the current cell: the first blocked or already
					// covered cell found in a row sets the width n, and a later row blocked within
					// that width ends the height m at that row.
					for (r = gr; (r < m) && !xDone; r++)
					{
						for (s = gc; s < n; s++)
						{
							if ((groundLevelGrid[r, s] < 0) || gridDone[r, s])
							{
								if (hadRoomDone) m = r;else
								{
									n = s;
									hadRoomDone = true;
									if (n == gc)
									{
										m = r;
										xDone = true;
									}
								}
								break;
							}
						}
					}
					// Converts the end indices to a size of at least one cell that stays inside
					// the grid.
					m = UnityEngine.Mathf.Clamp(m - gr, 1, groundLevelGrid.GetLength(0) - gr);
					n = UnityEngine.Mathf.Clamp(n - gc, 1, groundLevelGrid.GetLength(1) - gc);
					boxSize = Convert.ToSingle(GetMember(globalGameControls, "boxSize"));
					// Centres the box on its merged block: gr=2 with m=3 gives x=(2+1)*boxSize,
					// and the box sits one boxSize below the origin.
					posn = (new UnityEngine.Vector3((float)gr + (float)(m - 1) / 2f, -1, (float)gc + (float)(n - 1) / 2f) * boxSize) + dungeonOrigin.position;
					tempGO = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(piece, posn, UnityEngine.Quaternion.identity);
					UnityEngine.Vector3 colliderSize = ((UnityEngine.BoxCollider)tempGO.GetComponent(typeof(UnityEngine.BoxCollider))).size;
					// The collider grows by 100 units per merged cell in x and z, so a 3 by 2
					// block gets 300 by 200.
					colliderSize.x = (float)(100 * m);
					((UnityEngine.BoxCollider)tempGO.GetComponent(typeof(UnityEngine.BoxCollider))).size = colliderSize;
					colliderSize = ((UnityEngine.BoxCollider)tempGO.GetComponent(typeof(UnityEngine.BoxCollider))).size;
					colliderSize.z = (float)(100 * n);
					((UnityEngine.BoxCollider)tempGO.GetComponent(typeof(UnityEngine.BoxCollider))).size = colliderSize;
					tempGO.name = ((("floorBox_" + gr) + ",") + gc);
					tempGO.transform.parent = parentGO.transform;
				}else
				{
					chasmGO = new UnityEngine.GameObject();
					chasmGO.transform.parent = parentGO.transform;
					chasmGO.name = ((("pit_" + gr) + ",") + gc);
					piece = floor.type.specialFloorPlane[(int)FloorSection.ChasmPit];
					hadRoomDone = false;
					m = groundLevelGrid.GetLength(0);
					n = groundLevelGrid.GetLength(1);
					xDone = false;
					for (r = gr; (r < m) && !xDone; r++)
					{
						for (s = gc; s < n; s++)
						{
							// Same scan as for boxes, with the test reversed so only pit cells
							// merge.
							if ((groundLevelGrid[r, s] >= 0) || gridDone[r, s])
							{
								if (hadRoomDone) m = r;else
								{
									n = s;
									hadRoomDone = true;
									if (n == gc)
									{
										m = r;
										xDone = true;
									}
								}
								break;
							}
						}
					}
					m = UnityEngine.Mathf.Clamp(m - gr, 1, groundLevelGrid.GetLength(0) - gr);
					n = UnityEngine.Mathf.Clamp(n - gc, 1, groundLevelGrid.GetLength(1) - gc);
					boxSize = Convert.ToSingle(GetMember(globalGameControls, "boxSize"));
					posn = (new UnityEngine.Vector3((float)gr + (float)(m - 1) / 2f, 0, (float)gc + (float)(n - 1) / 2f) * boxSize) + dungeonOrigin.position;
					tempGO = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(piece, posn, UnityEngine.Quaternion.identity);
					// The pit plane is stretched to cover all m by n cells at ground height.
					tempGO.transform.localScale = new UnityEngine.Vector3(m, 1, n);
					tempGO.transform.parent = chasmGO.transform;
					piece = floor.type.specialFloorPlane[(int)FloorSection.ChasmRepeatWall];
					// Four walls frame the pit: at the last column facing 0 degrees, the last row
					// at 90, the first column at 180 and the first row at 270, each scaled to the
					// length of its side.
					posn = (new UnityEngine.Vector3((float)gr + (float)(m - 1) / 2f, 0, (gc + n) - 1) * Convert.ToSingle(GetMember(globalGameControls, "boxSize"))) + dungeonOrigin.position;
					tempGO = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(piece, posn, UnityEngine.Quaternion.identity);
					tempGO.transform.localScale = new UnityEngine.Vector3(m, 1, 1);
					tempGO.transform.parent = chasmGO.transform;
					// Texture tiling follows wall length so the pattern repeats once per cell;
					// lengths above five cells all use the 5x block, e.g. m=7 picks index 4.
					tempGO.renderer.SetPropertyBlock(chasmRepMatBlocks[UnityEngine.Mathf.Min(m - 1, chasmRepMatBlocks.Length - 1)]);
					posn = (new UnityEngine.Vector3((float)(gr + m) - 1, 0, gc + (float)(n - 1) / 2f) * Convert.ToSingle(GetMember(globalGameControls, "boxSize"))) + dungeonOrigin.position;
					tempGO = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(piece, posn, UnityEngine.Quaternion.Euler(0, 90, 0));
					tempGO.transform.localScale = new UnityEngine.Vector3(n, 1, 1);
					tempGO.transform.parent = chasmGO.transform;
					tempGO.renderer.SetPropertyBlock(chasmRepMatBlocks[UnityEngine.Mathf.Min(n - 1, chasmRepMatBlocks.Length - 1)]);
					posn = (new UnityEngine.Vector3((float)gr + (float)(m - 1) / 2f, 0, (float)gc) * Convert.ToSingle(GetMember(globalGameControls, "boxSize"))) + dungeonOrigin.position;
					tempGO = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(piece, posn, UnityEngine.Quaternion.Euler(0, 180, 0));
					tempGO.transform.localScale = new UnityEngine.Vector3(m, 1, 1);
					tempGO.transform.parent = chasmGO.transform;
					tempGO.renderer.SetPropertyBlock(chasmRepMatBlocks[UnityEngine.Mathf.Min(m - 1, chasmRepMatBlocks.Length - 1)]);
					posn = (new UnityEngine.Vector3((float)gr, 0, gc + (float)(n - 1) / 2f) * Convert.ToSingle(GetMember(globalGameControls, "boxSize"))) + dungeonOrigin.position;
					tempGO = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(piece, posn, UnityEngine.Quaternion.Euler(0, 270, 0));
					tempGO.transform.localScale = new UnityEngine.Vector3(n, 1, 1);
					tempGO.transform.parent = chasmGO.transform;
					tempGO.renderer.SetPropertyBlock(chasmRepMatBlocks[UnityEngine.Mathf.Min(n - 1, chasmRepMatBlocks.Length - 1)]);
				}
				// Marks the whole m by n block done; the current cell is always included because
				// the clamps keep m and n at least 1.
				for (r = gr; r < (m + gr); r++)
				{
					for (s = gc; s < (n + gc); s++)
					{
						gridDone[r, s] = true;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Each cell stores four direction flags in bits 0 to 3; true means that edge has its no-rail
	/// flag set.
	/// </summary>
	public virtual bool GetNoRailGridAt(int x, int y, int dir)
	{
		return ((noRailGrid[x, y] & (1 << dir)) == 0 ? 0 : 1) != 0;
	}
	
	public virtual void  SetNoRailGridAt(int x, int y, int dir)
	{
		noRailGrid[x, y] = (ushort)(noRailGrid[x, y] | (1 << dir));
	}
	
	public virtual void  ClearNoRailGridAt(int x, int y, int dir)
	{
		noRailGrid[x, y] = (ushort)(noRailGrid[x, y] & ~(1 << dir));
	}
	
	/// <summary>
	/// Only sets flags, never clears them, so bits already in noRailGrid survive this pass.
	/// </summary>
	public virtual void  SetNoRailGrid(Floor floor)
	{
		int r;
		int c;
		int s;
		for (r = 0; r < noRailGrid.GetLength(0); r++)
		{
			for (c = 0; c < noRailGrid.GetLength(1); c++)
			{
				// Only cells whose floor grid entry is Corridor are considered; the architecture
				// type is read from the room at that cell's indexGrid entry.
				if (floor.grid[r, c] == (int)GridPositionType.Corridor)
				{
					// Pit cells use chasmsNoRailRate in Chasms rooms and noRailRate elsewhere;
					// ground cells are flagged only in MasterRoom rooms, using noRailRateMR.
					if (groundLevelGrid[r, c] < 0)
					{
						if (floor.rooms[floor.indexGrid[r, c]].detailType.architectureType == ArchitectureType.Chasms)
						{
							for (s = 0; s < 4; s++)
							{
								// Each of the four edges gets its own draw, so with a rate of 0.25
								// any one edge is freed about a quarter of the time and all four
								// together about 0.4 percent of the time.
								if ((UnityEngine.Random.value < Convert.ToSingle(GetMember(globalGameControls, "chasmsNoRailRate")))) 
								{
									SetNoRailGridAt(r, c, s);
								}
							}
						}else
						{
							for (s = 0; s < 4; s++)
							{
								if ((UnityEngine.Random.value < Convert.ToSingle(GetMember(globalGameControls, "noRailRate")))) 
								{
									SetNoRailGridAt(r, c, s);
								}
							}
						}
					}else
					{
						if (floor.rooms[floor.indexGrid[r, c]].detailType.architectureType == ArchitectureType.MasterRoom)
						{
							for (s = 0; s < 4; s++)
							{
								if ((UnityEngine.Random.value < Convert.ToSingle(GetMember(globalGameControls, "noRailRateMR")))) 
								{
									SetNoRailGridAt(r, c, s);
								}
							}
						}
					}
				}
			}
		}
	}
}

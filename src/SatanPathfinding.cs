/// <summary>
/// Builds a graph of pathfinding waypoint nodes for every room of a dungeon floor, and gives each
/// room a box-collider waypoint area. MakeAllWaypoints creates the shared node parent, picks a
/// builder for each room and finally spawns the pathfinder object pointed at that parent. The
/// builders cover height-grid rooms, caves, ceremonial chambers and libraries, where a library can
/// also get an upper ring. Each builder places node prefabs on a 100-unit tile grid, keeps them in
/// a local scratch array indexed by tile or half-tile, and links neighbours in both directions
/// through AddNeighbor, which is called by name. Tiles are visited with x outer and the second
/// index inner, so every link reaches back to a west or south tile that already holds nodes. All
/// builders read wPParent, so they need MakeAllWaypoints to have set it first.
/// </summary>
[System.Serializable]
public class SatanPathfinding : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Parent transform for the All_Waypoints object and for the spawned pathfinder.
	/// </summary>
	public UnityEngine.Transform roomArchitecture;

	/// <summary>
	/// Cloned once per waypoint; the clone must carry a component named WaypointNode with a
	/// writable position member and an AddNeighbor method, since both are reached by name at run
	/// time.
	/// </summary>
	public UnityEngine.GameObject waypointNodePrefab;

	/// <summary>
	/// Cloned once per area by MakeWaypointArea; a BoxCollider and a WaypointArea component are
	/// both read from the clone.
	/// </summary>
	public UnityEngine.GameObject waypointAreaPrefab;

	/// <summary>
	/// Cloned once at the end of MakeAllWaypoints; its WaypointPathfinder component is handed the
	/// node parent.
	/// </summary>
	public UnityEngine.GameObject waypointPathfinderPrefab;

	/// <summary>
	/// Parent of every node; assigned by MakeAllWaypoints and read by every room builder through
	/// wPParent.transform.
	/// </summary>
	public UnityEngine.GameObject wPParent;

	/// <summary>
	/// Added to the base position in every room builder, so all nodes sit 16.6 units below the
	/// heights the grids alone would give; waypoint areas do not include it.
	/// </summary>
	private float addYForNMEToGround = (float)(-16.6);

	/// <summary>
	/// Indexed by stairs code minus one (codes 1 to 4) in MakeWaypoints to name the sub-corner
	/// raised by 35. Codes 1 and 2 raise corner (1,1) and codes 3 and 4 raise corner (0,0), where 0
	/// is the west or south half of the tile and 1 the east or north half.
	/// </summary>
	private UnityEngine.Vector2[] stairsSubCoords = new UnityEngine.Vector2[] { new UnityEngine.Vector2(1f, 1f), new UnityEngine.Vector2(1f, 1f), new UnityEngine.Vector2(0f, 0f), new UnityEngine.Vector2(0f, 0f) };

	/// <summary>
	/// Indexed by a bridge code's last digit minus one: the offset of the bridge node from its tile
	/// point, 25 units along x or z. For example, digit 3 picks entry 2 and moves the node +25
	/// along x.
	/// </summary>
	private UnityEngine.Vector3[] bridgePosDisp = new UnityEngine.Vector3[] { new UnityEngine.Vector3((float)(-25), 0f, 0f), new UnityEngine.Vector3(0f, 0f, 25f), new UnityEngine.Vector3(25f, 0f, 0f), new UnityEngine.Vector3(0f, 0f, (float)(-25)) };

	/// <summary>
	/// Indexed the same way: the sub-node of the west tile (even digits) or the south tile (odd
	/// digits) that a bridge node links to, given as offsets added to that tile's doubled
	/// coordinates.
	/// </summary>
	private UnityEngine.Vector2[] bridgeConnectSubCoords = new UnityEngine.Vector2[] { new UnityEngine.Vector2(0f, 1f), new UnityEngine.Vector2(1f, 1f), new UnityEngine.Vector2(1f, 1f), new UnityEngine.Vector2(1f, 0f) };

	/// <summary>
	/// Read for a bridge lying south of a floor tile. Only odd digits reach it, so digits 1 and 3
	/// read entries 0 and 2, which name the floor tile's sub-node that joins the bridge.
	/// </summary>
	private UnityEngine.Vector2[] connectBridgeSSubCoords = new UnityEngine.Vector2[] { new UnityEngine.Vector2(0f, 0f), new UnityEngine.Vector2((float)(-1), (float)(-1)), new UnityEngine.Vector2(1f, 0f), new UnityEngine.Vector2((float)(-1), (float)(-1)) };

	/// <summary>
	/// Read for a bridge lying west of a floor tile. Only even digits reach it, so digits 2 and 4
	/// read entries 1 and 3.
	/// </summary>
	private UnityEngine.Vector2[] connectBridgeWSubCoords = new UnityEngine.Vector2[] { new UnityEngine.Vector2((float)(-1), (float)(-1)), new UnityEngine.Vector2(0f, 1f), new UnityEngine.Vector2((float)(-1), (float)(-1)), new UnityEngine.Vector2(0f, 0f) };

	/// <summary>
	/// Rooms of any type without a height grid that are not Cave, CeremonialChamber or Library get
	/// no nodes and no area. Areas use level -1 (full room height), except library areas, which use
	/// 0 for the ground graph and 1 for the upper ring.
	/// </summary>
	public virtual void  MakeAllWaypoints(Floor floor, UnityEngine.Transform dungeonOrigin)
	{
		// A new parent is made on each call and stored in wPParent before the loop, because every
		// builder below parents its nodes to it.
		wPParent = new UnityEngine.GameObject();
		wPParent.transform.parent = roomArchitecture;
		wPParent.name = "All_Waypoints";
		for (int x = 0; x < UnityScript.Lang.Extensions.get_length(floor.rooms); x++){
			// A room with a height grid takes the general builder, whatever its architecture type.
			if (floor.rooms[x].masterGrid != null)
			{
				MakeWaypoints(floor.rooms[x], dungeonOrigin);
				MakeWaypointArea(floor.rooms[x], dungeonOrigin, -1);
			}
			else
			{
				if (floor.rooms[x].detailType.architectureType == ArchitectureType.Cave)
				{
					MakeWaypointsForCave(floor.rooms[x], dungeonOrigin);
					MakeWaypointArea(floor.rooms[x], dungeonOrigin, -1);
				}
				else
				{
					if (floor.rooms[x].detailType.architectureType == ArchitectureType.CeremonialChamber)
					{
						MakeWaypointsForCeremonialChamber(floor.rooms[x], dungeonOrigin);
						MakeWaypointArea(floor.rooms[x], dungeonOrigin, -1);
					}
					else
					{
						if (floor.rooms[x].detailType.architectureType == ArchitectureType.Library)
						{
							// auxArray[0][0] steers libraries. A value of 2 makes neither graph
							// nor area, 1 makes both levels, and any other value makes only the
							// ground level, because the lower builder returns false only on 2 and
							// the upper builder returns false on anything but 1.
							if (MakeWaypointsForLibrary(floor.rooms[x], dungeonOrigin))
							{
								MakeWaypointArea(floor.rooms[x], dungeonOrigin, 0);
								if (MakeWaypointsForLibraryUpper(floor.rooms[x], dungeonOrigin))
								{
									MakeWaypointArea(floor.rooms[x], dungeonOrigin, 1);
								}
							}
						}
					}
				}
			}
		}
		// Spawned only after every room's nodes exist, at the dungeon origin.
		UnityEngine.GameObject wPPathfinder = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(waypointPathfinderPrefab, dungeonOrigin.position, UnityEngine.Quaternion.identity);
		// Assigned by name, so the WaypointPathfinder component must expose a writable wPParent
		// member.
		Boo.Lang.Runtime.RuntimeServices.SetProperty(wPPathfinder.GetComponent("WaypointPathfinder"), "wPParent", wPParent.transform);
		wPPathfinder.name = "WAYPOINT_PATHFINDER";
		wPPathfinder.transform.parent = roomArchitecture.transform;
	}

	/// <summary>
	/// Builds a ring of nodes one level (100 units) above the library floor over the room's border
	/// tiles, each linked to the next along the border. Returns false and builds nothing unless
	/// auxArray[0][0] is 1. For a 4 by 3 room the two rows hold 4 nodes each and the side columns 1
	/// each, 10 nodes in all.
	/// </summary>
	public virtual bool  MakeWaypointsForLibraryUpper(Room room, UnityEngine.Transform dungeonOrigin)
	{
		if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(Boo.Lang.Runtime.RuntimeServices.GetSlice(room.auxArray[0], "", new object[] { 0 }), 1))
		{
			return false;
		}
		UnityEngine.Component[,] scratchpadGrid = null;
		// Full sizeX by sizeY array, but only border cells are filled; inner cells stay null.
		scratchpadGrid = (UnityEngine.Component[,])System.Array.CreateInstance(typeof(UnityEngine.Component), new int[] { room.sizeX, room.sizeY });
		UnityEngine.GameObject scratchpadWaypointGO = null;
		// Room base in world space: 100 units per tile from the dungeon origin, lowered by
		// addYForNMEToGround.
		UnityEngine.Vector3 baseWaypointPos = dungeonOrigin.position + new UnityEngine.Vector3(room.originX * 100, addYForNMEToGround, room.originY * 100);
		UnityEngine.Vector3 finalWaypointPos;
		UnityEngine.Component scratchpadWaypointNode = null;
		int x = 0;
		int x2 = 0;
		// Corners (0,0) and then (0,sizeY-1) are made before the row loop, because that loop
		// starts at x = 1 and links each new node to the one at x - 1.
		finalWaypointPos = baseWaypointPos + new UnityEngine.Vector3(x * 100, 100, x2 * 100);
		scratchpadWaypointGO = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(waypointNodePrefab, finalWaypointPos, UnityEngine.Quaternion.identity);
		scratchpadWaypointGO.transform.parent = wPParent.transform;
		scratchpadWaypointGO.name = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("LibraryUpper WP_[", x + room.originX), ","), x2 + room.originY), "]");
		scratchpadGrid[x, x2] = scratchpadWaypointGO.GetComponent("WaypointNode");
		scratchpadWaypointNode = scratchpadGrid[x, x2];
		Boo.Lang.Runtime.RuntimeServices.SetProperty(scratchpadWaypointNode, "position", finalWaypointPos);
		x2 = room.sizeY - 1;
		finalWaypointPos = baseWaypointPos + new UnityEngine.Vector3(x * 100, 100, x2 * 100);
		scratchpadWaypointGO = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(waypointNodePrefab, finalWaypointPos, UnityEngine.Quaternion.identity);
		scratchpadWaypointGO.transform.parent = wPParent.transform;
		scratchpadWaypointGO.name = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("LibraryUpper WP_[", x + room.originX), ","), x2 + room.originY), "]");
		scratchpadGrid[x, x2] = scratchpadWaypointGO.GetComponent("WaypointNode");
		scratchpadWaypointNode = scratchpadGrid[x, x2];
		Boo.Lang.Runtime.RuntimeServices.SetProperty(scratchpadWaypointNode, "position", finalWaypointPos);
		// Fills the bottom and top rows together, linking each new node both ways to its west
		// neighbour in the same row.
		x = 1;
		while (x < room.sizeX)
		{
			x2 = 0;
			finalWaypointPos = baseWaypointPos + new UnityEngine.Vector3(x * 100, 100, x2 * 100);
			scratchpadWaypointGO = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(waypointNodePrefab, finalWaypointPos, UnityEngine.Quaternion.identity);
			scratchpadWaypointGO.transform.parent = wPParent.transform;
			scratchpadWaypointGO.name = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("LibraryUpper WP_[", x + room.originX), ","), x2 + room.originY), "]");
			scratchpadGrid[x, x2] = scratchpadWaypointGO.GetComponent("WaypointNode");
			scratchpadWaypointNode = scratchpadGrid[x, x2];
			Boo.Lang.Runtime.RuntimeServices.SetProperty(scratchpadWaypointNode, "position", finalWaypointPos);
			// Each link takes two calls, one per direction.
			UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadGrid[x - 1, x2], "AddNeighbor", new object[] { scratchpadWaypointNode }, typeof(UnityEngine.MonoBehaviour));
			UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadWaypointNode, "AddNeighbor", new object[] { scratchpadGrid[x - 1, x2] }, typeof(UnityEngine.MonoBehaviour));
			x2 = room.sizeY - 1;
			finalWaypointPos = baseWaypointPos + new UnityEngine.Vector3(x * 100, 100, x2 * 100);
			scratchpadWaypointGO = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(waypointNodePrefab, finalWaypointPos, UnityEngine.Quaternion.identity);
			scratchpadWaypointGO.transform.parent = wPParent.transform;
			scratchpadWaypointGO.name = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("LibraryUpper WP_[", x + room.originX), ","), x2 + room.originY), "]");
			scratchpadGrid[x, x2] = scratchpadWaypointGO.GetComponent("WaypointNode");
			scratchpadWaypointNode = scratchpadGrid[x, x2];
			Boo.Lang.Runtime.RuntimeServices.SetProperty(scratchpadWaypointNode, "position", finalWaypointPos);
			UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadGrid[x - 1, x2], "AddNeighbor", new object[] { scratchpadWaypointNode }, typeof(UnityEngine.MonoBehaviour));
			UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadWaypointNode, "AddNeighbor", new object[] { scratchpadGrid[x - 1, x2] }, typeof(UnityEngine.MonoBehaviour));
			x += 1;
		}
		// Fills the two side columns between the rows. The first pass links to row 0, which the
		// row loop already filled, and each later pass links to the node just below.
		x2 = 1;
		while (x2 < room.sizeY - 1)
		{
			x = 0;
			finalWaypointPos = baseWaypointPos + new UnityEngine.Vector3(x * 100, 100, x2 * 100);
			scratchpadWaypointGO = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(waypointNodePrefab, finalWaypointPos, UnityEngine.Quaternion.identity);
			scratchpadWaypointGO.transform.parent = wPParent.transform;
			scratchpadWaypointGO.name = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("LibraryUpper WP_[", x + room.originX), ","), x2 + room.originY), "]");
			scratchpadGrid[x, x2] = scratchpadWaypointGO.GetComponent("WaypointNode");
			scratchpadWaypointNode = scratchpadGrid[x, x2];
			Boo.Lang.Runtime.RuntimeServices.SetProperty(scratchpadWaypointNode, "position", finalWaypointPos);
			UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadGrid[x, x2 - 1], "AddNeighbor", new object[] { scratchpadWaypointNode }, typeof(UnityEngine.MonoBehaviour));
			UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadWaypointNode, "AddNeighbor", new object[] { scratchpadGrid[x, x2 - 1] }, typeof(UnityEngine.MonoBehaviour));
			x = room.sizeX - 1;
			finalWaypointPos = baseWaypointPos + new UnityEngine.Vector3(x * 100, 100, x2 * 100);
			scratchpadWaypointGO = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(waypointNodePrefab, finalWaypointPos, UnityEngine.Quaternion.identity);
			scratchpadWaypointGO.transform.parent = wPParent.transform;
			scratchpadWaypointGO.name = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("LibraryUpper WP_[", x + room.originX), ","), x2 + room.originY), "]");
			scratchpadGrid[x, x2] = scratchpadWaypointGO.GetComponent("WaypointNode");
			scratchpadWaypointNode = scratchpadGrid[x, x2];
			Boo.Lang.Runtime.RuntimeServices.SetProperty(scratchpadWaypointNode, "position", finalWaypointPos);
			UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadGrid[x, x2 - 1], "AddNeighbor", new object[] { scratchpadWaypointNode }, typeof(UnityEngine.MonoBehaviour));
			UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadWaypointNode, "AddNeighbor", new object[] { scratchpadGrid[x, x2 - 1] }, typeof(UnityEngine.MonoBehaviour));
			x2 += 1;
		}
		// The column loop stops before the top row, so the last column cells are joined to the top
		// corners here. Needs sizeY of at least 2 for these indices; with sizeY 2 the column loop
		// is skipped and these links join the two rows directly.
		scratchpadWaypointNode = scratchpadGrid[0, room.sizeY - 1];
		UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadGrid[0, room.sizeY - 2], "AddNeighbor", new object[] { scratchpadWaypointNode }, typeof(UnityEngine.MonoBehaviour));
		UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadWaypointNode, "AddNeighbor", new object[] { scratchpadGrid[0, room.sizeY - 2] }, typeof(UnityEngine.MonoBehaviour));
		scratchpadWaypointNode = scratchpadGrid[room.sizeX - 1, room.sizeY - 1];
		UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadGrid[room.sizeX - 1, room.sizeY - 2], "AddNeighbor", new object[] { scratchpadWaypointNode }, typeof(UnityEngine.MonoBehaviour));
		UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadWaypointNode, "AddNeighbor", new object[] { scratchpadGrid[room.sizeX - 1, room.sizeY - 2] }, typeof(UnityEngine.MonoBehaviour));
		return true;
	}

	/// <summary>
	/// Builds a ground-level node on every library tile, joined east-west always and north-south
	/// only where allowed. Returns false without building when auxArray[0][0] is 2.
	/// </summary>
	public virtual bool  MakeWaypointsForLibrary(Room room, UnityEngine.Transform dungeonOrigin)
	{
		if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(Boo.Lang.Runtime.RuntimeServices.GetSlice(room.auxArray[0], "", new object[] { 0 }), 2))
		{
			return false;
		}
		UnityEngine.Component[,] scratchpadGrid = null;
		scratchpadGrid = (UnityEngine.Component[,])System.Array.CreateInstance(typeof(UnityEngine.Component), new int[] { room.sizeX, room.sizeY });
		UnityEngine.GameObject scratchpadWaypointGO = null;
		UnityEngine.Vector3 baseWaypointPos = dungeonOrigin.position + new UnityEngine.Vector3(room.originX * 100, addYForNMEToGround, room.originY * 100);
		UnityEngine.Vector3 finalWaypointPos;
		UnityEngine.Component scratchpadWaypointNode = null;
		int x;
		int x2;
		// Names one tile whose link to the tile north of it is cut. Both branches below overwrite
		// this starting value.
		UnityEngine.Vector2 entrysubCoords = new UnityEngine.Vector2((float)(-1), (float)(-1));
		if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(Boo.Lang.Runtime.RuntimeServices.GetSlice(room.auxArray[0], "", new object[] { 0 }), 0))
		{
			if (room.sizeX == 3)
			{
				entrysubCoords.x = 1;
			}
			else
			{
				// Spreads the cut tile by room index. Example: sizeX 5 and arrayIndex 7 give 1 + 7
				// % 2 = 2. A size of 3 takes the fixed value 1 instead, since 3 - 3 would be a
				// zero divisor.
				entrysubCoords.x = 1 + room.arrayIndex % (room.sizeX - 3);
			}
			if (room.sizeY == 3)
			{
				entrysubCoords.y = 1;
			}
			else
			{
				entrysubCoords.y = 1 + room.arrayIndex % (room.sizeY - 3);
			}
		}
		else
		{
			// Any value other than 0 puts the cut tile at (1,1).
			entrysubCoords = new UnityEngine.Vector2(1f, 1f);
		}
		// Every tile gets exactly one node at the room's base height.
		for (x = 0; x < room.sizeX; x++){
			for (x2 = 0; x2 < room.sizeY; x2++){
				finalWaypointPos = baseWaypointPos + new UnityEngine.Vector3(x * 100, 0, x2 * 100);
				scratchpadWaypointGO = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(waypointNodePrefab, finalWaypointPos, UnityEngine.Quaternion.identity);
				scratchpadWaypointGO.transform.parent = wPParent.transform;
				scratchpadWaypointGO.name = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("Library WP_[", x + room.originX), ","), x2 + room.originY), "]");
				scratchpadGrid[x, x2] = scratchpadWaypointGO.GetComponent("WaypointNode");
				scratchpadWaypointNode = scratchpadGrid[x, x2];
				Boo.Lang.Runtime.RuntimeServices.SetProperty(scratchpadWaypointNode, "position", finalWaypointPos);
				// Every pair of east-west neighbours is linked, with no condition.
				if (x > 0)
				{
					UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadGrid[x - 1, x2], "AddNeighbor", new object[] { scratchpadWaypointNode }, typeof(UnityEngine.MonoBehaviour));
					UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadWaypointNode, "AddNeighbor", new object[] { scratchpadGrid[x - 1, x2] }, typeof(UnityEngine.MonoBehaviour));
				}
				if (x2 > 0)
				{
					// A north-south pair (x, x2-1) and (x, x2) links when miniMaze is true for the
					// south tile. When auxArray[0][0] is 1 it also links for any pair in the outer
					// columns, any pair ending on the top row, and the pair between rows 0 and 1.
					if (room.miniMaze[x, x2 - 1] || (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(Boo.Lang.Runtime.RuntimeServices.GetSlice(room.auxArray[0], "", new object[] { 0 }), 1) && (x == 0 || x == room.sizeX - 1 || x2 == 1 || x2 == room.sizeY - 1)))
					{
						// Skips the link when the south tile of the pair is the cut tile, so that
						// tile's north edge stays closed.
						if (x != entrysubCoords.x || x2 - 1 != entrysubCoords.y)
						{
							UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadGrid[x, x2 - 1], "AddNeighbor", new object[] { scratchpadWaypointNode }, typeof(UnityEngine.MonoBehaviour));
							UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadWaypointNode, "AddNeighbor", new object[] { scratchpadGrid[x, x2 - 1] }, typeof(UnityEngine.MonoBehaviour));
						}
					}
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Builds the chamber graph with two kinds of tile. An occupied tile gets four nodes 35 units
	/// from its point, one each to the south, west, north and east, joined in a ring; a free tile
	/// gets one node at its point. A tile links only to its west and south neighbours, which were
	/// built first; the east and north links are made when those neighbours' turn comes.
	/// </summary>
	public virtual void  MakeWaypointsForCeremonialChamber(Room room, UnityEngine.Transform dungeonOrigin)
	{
		UnityEngine.Component[,] scratchpadGrid = null;
		// Each tile owns a 2 by 2 block of cells: south at [2x,2y], west at [2x,2y+1], north at
		// [2x+1,2y+1] and east at [2x+1,2y]. A free tile uses only [2x,2y].
		scratchpadGrid = (UnityEngine.Component[,])System.Array.CreateInstance(typeof(UnityEngine.Component), new int[] { room.sizeX * 2, room.sizeY * 2 });
		UnityEngine.GameObject scratchpadWaypointGO = null;
		UnityEngine.Vector3 baseWaypointPos = dungeonOrigin.position + new UnityEngine.Vector3(room.originX * 100, addYForNMEToGround, room.originY * 100);
		UnityEngine.Vector3 finalWaypointPos;
		UnityEngine.Component scratchpadWaypointNode = null;
		int x;
		int x2;
		// Marks which tiles get the four-node ring. It is set only for the size sums handled
		// below, so any other size leaves every tile free.
		bool[,] roomSquareOccupied = (bool[,])System.Array.CreateInstance(typeof(bool), new int[] { room.sizeX, room.sizeY });
		bool northDoorPresent = false;
		bool singleTileLeft = false;
		int roomSizeSum = room.sizeX + room.sizeY;
		// Sum 6: only tile (1,1) is marked, and only when miniMaze[0,0] is false.
		if (roomSizeSum == 6)
		{
			roomSquareOccupied[1, 1] = !room.miniMaze[0, 0];
		}
		else
		{
			// Sum 8: three tiles in a line from (1,1), along x if sizeX is larger, else along the
			// second index. Example: a 5 by 3 room marks (1,1), (2,1) and (3,1) from
			// miniMaze[0,0], [0,1] and [0,2].
			if (roomSizeSum == 8)
			{
				if (room.sizeX > room.sizeY)
				{
					x2 = 1;
					x = 1;
					while (x < 4)
					{
						roomSquareOccupied[x, x2] = room.miniMaze[0, x - 1];
						x += 1;
					}
				}
				else
				{
					x = 1;
					x2 = 1;
					while (x2 < 4)
					{
						roomSquareOccupied[x, x2] = room.miniMaze[0, x2 - 1];
						x2 += 1;
					}
				}
			}
			else
			{
				// Sum 10: tile (2,2) is marked and singleTileLeft is set. That tile then gets no
				// nodes at all, and its neighbours do not link into it.
				if (roomSizeSum == 10)
				{
					roomSquareOccupied[2, 2] = true;
					northDoorPresent = room.miniMaze[1, 2];
					singleTileLeft = true;
				}
			}
		}
		x = 0;
		while (x < roomSquareOccupied.GetLength(0))
		{
			x2 = 0;
			while (x2 < roomSquareOccupied.GetLength(1))
			{
				if (roomSquareOccupied[x, x2])
				{
					// The index advances here because continue skips the increment at the end of
					// the loop.
					if (singleTileLeft)
					{
						x2 += 1;
						continue;
					}
					// South node, 35 back along the second axis.
					finalWaypointPos = baseWaypointPos + new UnityEngine.Vector3(x * 100, 0, x2 * 100 - 35);
					scratchpadWaypointGO = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(waypointNodePrefab, finalWaypointPos, UnityEngine.Quaternion.identity);
					scratchpadWaypointGO.transform.parent = wPParent.transform;
					scratchpadWaypointGO.name = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("Ceremonial WP_[", x + room.originX), ","), x2 + room.originY), "] Multiple S");
					scratchpadGrid[x * 2, x2 * 2] = scratchpadWaypointGO.GetComponent("WaypointNode");
					scratchpadWaypointNode = scratchpadGrid[x * 2, x2 * 2];
					Boo.Lang.Runtime.RuntimeServices.SetProperty(scratchpadWaypointNode, "position", finalWaypointPos);
					// The south node links to the south tile's north node if that tile is
					// occupied, otherwise to its single node.
					if (x2 > 0)
					{
						if (roomSquareOccupied[x, x2 - 1])
						{
							UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadGrid[x * 2 + 1, (x2 - 1) * 2 + 1], "AddNeighbor", new object[] { scratchpadWaypointNode }, typeof(UnityEngine.MonoBehaviour));
							UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadWaypointNode, "AddNeighbor", new object[] { scratchpadGrid[x * 2 + 1, (x2 - 1) * 2 + 1] }, typeof(UnityEngine.MonoBehaviour));
						}
						else
						{
							UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadGrid[x * 2, (x2 - 1) * 2], "AddNeighbor", new object[] { scratchpadWaypointNode }, typeof(UnityEngine.MonoBehaviour));
							UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadWaypointNode, "AddNeighbor", new object[] { scratchpadGrid[x * 2, (x2 - 1) * 2] }, typeof(UnityEngine.MonoBehaviour));
						}
					}
					// West node, 35 back along x.
					finalWaypointPos = baseWaypointPos + new UnityEngine.Vector3(x * 100 - 35, 0, x2 * 100);
					scratchpadWaypointGO = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(waypointNodePrefab, finalWaypointPos, UnityEngine.Quaternion.identity);
					scratchpadWaypointGO.transform.parent = wPParent.transform;
					scratchpadWaypointGO.name = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("Ceremonial WP_[", x + room.originX), ","), x2 + room.originY), "] Multiple W");
					scratchpadGrid[x * 2, x2 * 2 + 1] = scratchpadWaypointGO.GetComponent("WaypointNode");
					scratchpadWaypointNode = scratchpadGrid[x * 2, x2 * 2 + 1];
					Boo.Lang.Runtime.RuntimeServices.SetProperty(scratchpadWaypointNode, "position", finalWaypointPos);
					// Same rule westward: the west tile's east node, or its single node.
					if (x > 0)
					{
						if (roomSquareOccupied[x - 1, x2])
						{
							UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadGrid[(x - 1) * 2 + 1, x2 * 2], "AddNeighbor", new object[] { scratchpadWaypointNode }, typeof(UnityEngine.MonoBehaviour));
							UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadWaypointNode, "AddNeighbor", new object[] { scratchpadGrid[(x - 1) * 2 + 1, x2 * 2] }, typeof(UnityEngine.MonoBehaviour));
						}
						else
						{
							UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadGrid[(x - 1) * 2, x2 * 2], "AddNeighbor", new object[] { scratchpadWaypointNode }, typeof(UnityEngine.MonoBehaviour));
							UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadWaypointNode, "AddNeighbor", new object[] { scratchpadGrid[(x - 1) * 2, x2 * 2] }, typeof(UnityEngine.MonoBehaviour));
						}
					}
					// The north and east nodes get no outward links here; tiles to the north and
					// east link to them when they are built.
					finalWaypointPos = baseWaypointPos + new UnityEngine.Vector3(x * 100, 0, x2 * 100 + 35);
					scratchpadWaypointGO = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(waypointNodePrefab, finalWaypointPos, UnityEngine.Quaternion.identity);
					scratchpadWaypointGO.transform.parent = wPParent.transform;
					scratchpadWaypointGO.name = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("Ceremonial WP_[", x + room.originX), ","), x2 + room.originY), "] Multiple N");
					scratchpadGrid[x * 2 + 1, x2 * 2 + 1] = scratchpadWaypointGO.GetComponent("WaypointNode");
					scratchpadWaypointNode = scratchpadGrid[x * 2 + 1, x2 * 2 + 1];
					Boo.Lang.Runtime.RuntimeServices.SetProperty(scratchpadWaypointNode, "position", finalWaypointPos);
					finalWaypointPos = baseWaypointPos + new UnityEngine.Vector3(x * 100 + 35, 0, x2 * 100);
					scratchpadWaypointGO = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(waypointNodePrefab, finalWaypointPos, UnityEngine.Quaternion.identity);
					scratchpadWaypointGO.transform.parent = wPParent.transform;
					scratchpadWaypointGO.name = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("Ceremonial WP_[", x + room.originX), ","), x2 + room.originY), "] Multiple E");
					scratchpadGrid[x * 2 + 1, x2 * 2] = scratchpadWaypointGO.GetComponent("WaypointNode");
					scratchpadWaypointNode = scratchpadGrid[x * 2 + 1, x2 * 2];
					Boo.Lang.Runtime.RuntimeServices.SetProperty(scratchpadWaypointNode, "position", finalWaypointPos);
					// Ring links join south to west and east, and north to west and east. South
					// and north are not joined directly, nor are west and east.
					scratchpadWaypointNode = scratchpadGrid[x * 2, x2 * 2];
					UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadGrid[x * 2, x2 * 2 + 1], "AddNeighbor", new object[] { scratchpadWaypointNode }, typeof(UnityEngine.MonoBehaviour));
					UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadWaypointNode, "AddNeighbor", new object[] { scratchpadGrid[x * 2, x2 * 2 + 1] }, typeof(UnityEngine.MonoBehaviour));
					UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadGrid[x * 2 + 1, x2 * 2], "AddNeighbor", new object[] { scratchpadWaypointNode }, typeof(UnityEngine.MonoBehaviour));
					UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadWaypointNode, "AddNeighbor", new object[] { scratchpadGrid[x * 2 + 1, x2 * 2] }, typeof(UnityEngine.MonoBehaviour));
					scratchpadWaypointNode = scratchpadGrid[x * 2 + 1, x2 * 2 + 1];
					UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadGrid[x * 2, x2 * 2 + 1], "AddNeighbor", new object[] { scratchpadWaypointNode }, typeof(UnityEngine.MonoBehaviour));
					UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadWaypointNode, "AddNeighbor", new object[] { scratchpadGrid[x * 2, x2 * 2 + 1] }, typeof(UnityEngine.MonoBehaviour));
					UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadGrid[x * 2 + 1, x2 * 2], "AddNeighbor", new object[] { scratchpadWaypointNode }, typeof(UnityEngine.MonoBehaviour));
					UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadWaypointNode, "AddNeighbor", new object[] { scratchpadGrid[x * 2 + 1, x2 * 2] }, typeof(UnityEngine.MonoBehaviour));
				}
				else
				{
					// Free tile: one node at the tile point, stored in the block's south cell,
					// where the neighbour lookups expect it.
					finalWaypointPos = baseWaypointPos + new UnityEngine.Vector3(x * 100, 0, x2 * 100);
					scratchpadWaypointGO = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(waypointNodePrefab, finalWaypointPos, UnityEngine.Quaternion.identity);
					scratchpadWaypointGO.transform.parent = wPParent.transform;
					scratchpadWaypointGO.name = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("Ceremonial WP_[", x + room.originX), ","), x2 + room.originY), "] Single");
					scratchpadGrid[x * 2, x2 * 2] = scratchpadWaypointGO.GetComponent("WaypointNode");
					scratchpadWaypointNode = scratchpadGrid[x * 2, x2 * 2];
					Boo.Lang.Runtime.RuntimeServices.SetProperty(scratchpadWaypointNode, "position", finalWaypointPos);
					// Links west to an occupied tile's facing east node, or to a free tile's
					// single node. With singleTileLeft set, the occupied tile has no nodes, so
					// that link is left out.
					if (x > 0)
					{
						if (roomSquareOccupied[x - 1, x2])
						{
							if (!singleTileLeft)
							{
								UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadGrid[(x - 1) * 2 + 1, x2 * 2], "AddNeighbor", new object[] { scratchpadWaypointNode }, typeof(UnityEngine.MonoBehaviour));
								UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadWaypointNode, "AddNeighbor", new object[] { scratchpadGrid[(x - 1) * 2 + 1, x2 * 2] }, typeof(UnityEngine.MonoBehaviour));
							}
						}
						else
						{
							UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadGrid[(x - 1) * 2, x2 * 2], "AddNeighbor", new object[] { scratchpadWaypointNode }, typeof(UnityEngine.MonoBehaviour));
							UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadWaypointNode, "AddNeighbor", new object[] { scratchpadGrid[(x - 1) * 2, x2 * 2] }, typeof(UnityEngine.MonoBehaviour));
						}
					}
					// Same rule southward, facing an occupied tile's north node.
					if (x2 > 0)
					{
						if (roomSquareOccupied[x, x2 - 1])
						{
							if (!singleTileLeft)
							{
								UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadGrid[x * 2 + 1, (x2 - 1) * 2 + 1], "AddNeighbor", new object[] { scratchpadWaypointNode }, typeof(UnityEngine.MonoBehaviour));
								UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadWaypointNode, "AddNeighbor", new object[] { scratchpadGrid[x * 2 + 1, (x2 - 1) * 2 + 1] }, typeof(UnityEngine.MonoBehaviour));
							}
						}
						else
						{
							UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadGrid[x * 2, (x2 - 1) * 2], "AddNeighbor", new object[] { scratchpadWaypointNode }, typeof(UnityEngine.MonoBehaviour));
							UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadWaypointNode, "AddNeighbor", new object[] { scratchpadGrid[x * 2, (x2 - 1) * 2] }, typeof(UnityEngine.MonoBehaviour));
						}
					}
				}
				x2 += 1;
			}
			x += 1;
		}
	}

	/// <summary>
	/// Builds four nodes on each open tile of miniMaze (false entries), 25 units from the tile
	/// point on both axes. The four are linked to one another, and each edge pair is linked to the
	/// matching pair of an open west or south neighbour. Blocked tiles get no nodes.
	/// </summary>
	public virtual void  MakeWaypointsForCave(Room room, UnityEngine.Transform dungeonOrigin)
	{
		UnityEngine.Component[,] scratchpadGrid = (UnityEngine.Component[,])System.Array.CreateInstance(typeof(UnityEngine.Component), new int[] { room.miniMaze.GetLength(0) * 2, room.miniMaze.GetLength(1) * 2 });
		UnityEngine.GameObject scratchpadWaypointGO = null;
		UnityEngine.Vector3 baseWaypointPos = dungeonOrigin.position + new UnityEngine.Vector3(room.originX * 100, addYForNMEToGround, room.originY * 100);
		UnityEngine.Vector3 finalWaypointPos;
		UnityEngine.Component scratchpadWaypointNode = null;
		int x;
		int x2;
		int x3;
		int x4;
		int x5;
		int x6;
		bool[,] roomSquareOccupied = room.miniMaze;
		x = 0;
		while (x < roomSquareOccupied.GetLength(0))
		{
			x2 = 0;
			while (x2 < roomSquareOccupied.GetLength(1))
			{
				// A true miniMaze entry means no nodes here; neighbours check the same flag before
				// linking.
				if (!room.miniMaze[x, x2])
				{
					x3 = -1;
					while (x3 <= 1)
					{
						x5 = -1;
						while (x5 <= 1)
						{
							// x3 and x5 take only -1 and 1 (step 2). Tile (2,3) with x3 = 1 and x5
							// = -1 lands at (225, 0, 275) from the room base.
							finalWaypointPos = baseWaypointPos + new UnityEngine.Vector3(x * 100 + 25 * x3, 0, x2 * 100 + 25 * x5);
							scratchpadWaypointGO = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(waypointNodePrefab, finalWaypointPos, UnityEngine.Quaternion.identity);
							scratchpadWaypointGO.transform.parent = wPParent.transform;
							scratchpadWaypointGO.name = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("Cave WP_[", x + room.originX), ","), x2 + room.originY), "]-subCoords:["), x3), ","), x5), "]");
							// Clamp01(1 + d) turns -1 into 0 and 1 into 1 (2 is clamped), so the
							// four nodes fill cells [2x..2x+1, 2y..2y+1].
							scratchpadGrid[(int)(x * 2 + UnityEngine.Mathf.Clamp01(1 + x3)), (int)(x2 * 2 + UnityEngine.Mathf.Clamp01(1 + x5))] = scratchpadWaypointGO.GetComponent("WaypointNode");
							scratchpadWaypointNode = scratchpadGrid[(int)(x * 2 + UnityEngine.Mathf.Clamp01(1 + x3)), (int)(x2 * 2 + UnityEngine.Mathf.Clamp01(1 + x5))];
							Boo.Lang.Runtime.RuntimeServices.SetProperty(scratchpadWaypointNode, "position", finalWaypointPos);
							// A west-side node (x3 = -1) links to cell 2x-1, the east column of
							// the west tile, in the same row, but only when the west tile is open.
							if (x3 < 0 && (x > 0 && !room.miniMaze[x - 1, x2]))
							{
								UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadGrid[x * 2 - 1, (int)(x2 * 2 + UnityEngine.Mathf.Clamp01(1 + x5))], "AddNeighbor", new object[] { scratchpadWaypointNode }, typeof(UnityEngine.MonoBehaviour));
								UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadWaypointNode, "AddNeighbor", new object[] { scratchpadGrid[x * 2 - 1, (int)(x2 * 2 + UnityEngine.Mathf.Clamp01(1 + x5))] }, typeof(UnityEngine.MonoBehaviour));
							}
							// In the same way, a south-side node links to the north row of an open
							// south tile.
							if (x5 < 0 && (x2 > 0 && !room.miniMaze[x, x2 - 1]))
							{
								UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadGrid[(int)(x * 2 + UnityEngine.Mathf.Clamp01(1 + x3)), x2 * 2 - 1], "AddNeighbor", new object[] { scratchpadWaypointNode }, typeof(UnityEngine.MonoBehaviour));
								UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadWaypointNode, "AddNeighbor", new object[] { scratchpadGrid[(int)(x * 2 + UnityEngine.Mathf.Clamp01(1 + x3)), x2 * 2 - 1] }, typeof(UnityEngine.MonoBehaviour));
							}
							x5 += 2;
						}
						x3 += 2;
					}
					// Each of the four adds the other three. Since every node does this, every
					// pair is linked both ways, diagonals included.
					x3 = 0;
					while (x3 <= 1)
					{
						x5 = 0;
						while (x5 <= 1)
						{
							scratchpadWaypointNode = scratchpadGrid[x * 2 + x3, x2 * 2 + x5];
							x4 = 0;
							while (x4 <= 1)
							{
								x6 = 0;
								while (x6 <= 1)
								{
									if (x4 != x3 || x6 != x5)
									{
										UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadWaypointNode, "AddNeighbor", new object[] { scratchpadGrid[x * 2 + x4, x2 * 2 + x6] }, typeof(UnityEngine.MonoBehaviour));
									}
									x6 += 1;
								}
								x4 += 1;
							}
							x5 += 1;
						}
						x3 += 1;
					}
				}
				x2 += 1;
			}
			x += 1;
		}
	}

	/// <summary>
	/// Builds nodes from the room's height grid (masterGrid) and connection grid
	/// (masterStairsGrid). Connection code 0 is flat floor, 1 to 4 is a stairs tile, and a negative
	/// code is a bridge whose tens digit sets its level and whose last digit sets its direction.
	/// Floor and stairs tiles get four sub-nodes; a bridge gets one.
	/// </summary>
	public virtual void  MakeWaypoints(Room room, UnityEngine.Transform dungeonOrigin)
	{
		int[,] roomFloorHeightGrid = room.masterGrid;
		int[,] roomConnectionGrid = room.masterStairsGrid;
		// Same 2 by 2 cells per tile as the other builders; a bridge uses only [2x,2y].
		UnityEngine.Component[,] scratchpadGrid = (UnityEngine.Component[,])System.Array.CreateInstance(typeof(UnityEngine.Component), new int[] { roomFloorHeightGrid.GetLength(0) * 2, roomFloorHeightGrid.GetLength(1) * 2 });
		UnityEngine.GameObject scratchpadWaypointGO = null;
		UnityEngine.Vector3 baseWaypointPos = dungeonOrigin.position + new UnityEngine.Vector3(room.originX * 100, addYForNMEToGround, room.originY * 100);
		UnityEngine.Vector3 finalWaypointPos;
		UnityEngine.Component scratchpadWaypointNode = null;
		int x;
		int x2;
		float xSDemoter = 0;
		int x3;
		int x4;
		int x5;
		int x6;
		UnityEngine.Vector2 tempV2_A;
		for (x = 0; x < roomFloorHeightGrid.GetLength(0); x++){
			for (x2 = 0; x2 < roomFloorHeightGrid.GetLength(1); x2++){
				// Tiles with objectGrid 2 get no nodes unless the room is Chasms. Neighbours also
				// decline to link west or south into any tile whose objectGrid is 2.
				if (room.objectGrid[x, x2] == 2 && room.detailType.architectureType != ArchitectureType.Chasms)
				{
					continue;
				}
				else
				{
					// A negative height yields a node only when the connection code is also
					// negative (a bridge); other negative-height tiles are left empty.
					if (roomFloorHeightGrid[x, x2] < 0)
					{
						if (roomConnectionGrid[x, x2] < 0)
						{
							// Example: code -23 gives level floor(23 / 10) = 2, so y is 200 above
							// the base, and digit 3 picks bridgePosDisp[2], shifting the node 25
							// along x.
							finalWaypointPos = baseWaypointPos + new UnityEngine.Vector3(x * 100, UnityEngine.Mathf.FloorToInt(UnityScript.Lang.UnityBuiltins.parseFloat(UnityEngine.Mathf.Abs(roomConnectionGrid[x, x2])) / 10) * 100, x2 * 100) + bridgePosDisp[UnityEngine.Mathf.Abs(roomConnectionGrid[x, x2]) % 10 - 1];
							scratchpadWaypointGO = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(waypointNodePrefab, finalWaypointPos, UnityEngine.Quaternion.identity);
							scratchpadWaypointGO.transform.parent = wPParent.transform;
							scratchpadWaypointGO.name = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("WP_[", x + room.originX), ","), x2 + room.originY), "]-BridgeType:"), roomConnectionGrid[x, x2]);
							// Only the even cell holds the bridge node, so every later lookup for
							// a bridge reads [2x,2y].
							scratchpadGrid[x * 2, x2 * 2] = scratchpadWaypointGO.GetComponent("WaypointNode");
							scratchpadWaypointNode = scratchpadGrid[x * 2, x2 * 2];
							Boo.Lang.Runtime.RuntimeServices.SetProperty(scratchpadWaypointNode, "position", finalWaypointPos);
							// Even digits (2, 4) join the bridge to the west tile, and odd digits
							// to the south tile. bridgeConnectSubCoords picks which of that tile's
							// sub-nodes is used.
							if (UnityEngine.Mathf.Abs(roomConnectionGrid[x, x2]) % 10 % 2 == 0)
							{
								// Logs each west-joined bridge with its table index and grid
								// position.
								UnityEngine.MonoBehaviour.print(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("CONNECTING BRIDGE WEST ", (UnityEngine.Mathf.Abs(roomConnectionGrid[x, x2]) % 10 - 1).ToString()), " grid["), x + room.originX), ","), x2 + room.originY), "]"));
								tempV2_A = bridgeConnectSubCoords[UnityEngine.Mathf.Abs(roomConnectionGrid[x, x2]) % 10 - 1];
								UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadGrid[(int)((x - 1) * 2 + tempV2_A.x), (int)(x2 * 2 + tempV2_A.y)], "AddNeighbor", new object[] { scratchpadWaypointNode }, typeof(UnityEngine.MonoBehaviour));
								UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadWaypointNode, "AddNeighbor", new object[] { scratchpadGrid[(int)((x - 1) * 2 + tempV2_A.x), (int)(x2 * 2 + tempV2_A.y)] }, typeof(UnityEngine.MonoBehaviour));
							}
							else
							{
								// Odd digit: the offset is added to the south tile's doubled
								// coordinates. For -23 this is cell [2x+1, 2(x2-1)+1].
								tempV2_A = bridgeConnectSubCoords[UnityEngine.Mathf.Abs(roomConnectionGrid[x, x2]) % 10 - 1];
								UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadGrid[(int)(x * 2 + tempV2_A.x), (int)((x2 - 1) * 2 + tempV2_A.y)], "AddNeighbor", new object[] { scratchpadWaypointNode }, typeof(UnityEngine.MonoBehaviour));
								UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadWaypointNode, "AddNeighbor", new object[] { scratchpadGrid[(int)(x * 2 + tempV2_A.x), (int)((x2 - 1) * 2 + tempV2_A.y)] }, typeof(UnityEngine.MonoBehaviour));
							}
						}
					}
					else
					{
						// Floor or stairs tile: x3 and x4 each take -1 and 1.
						x3 = -1;
						while (x3 <= 1)
						{
							x4 = -1;
							while (x4 <= 1)
							{
								// Reset for each sub-node. A stairs tile raises only the corner
								// that stairsSubCoords names, by 35. Example: code 1 names (1,1),
								// so only the node with x3 = 1 and x4 = 1 is raised.
								xSDemoter = 0;
								if (roomConnectionGrid[x, x2] > 0)
								{
									if (stairsSubCoords[roomConnectionGrid[x, x2] - 1].x == UnityEngine.Mathf.Clamp01(1 + x3))
									{
										if (stairsSubCoords[roomConnectionGrid[x, x2] - 1].y == UnityEngine.Mathf.Clamp01(1 + x4))
										{
											xSDemoter = 35;
										}
									}
								}
								// Heights step 50 units per grid value, unlike the 100 units per
								// tens digit for bridges.
								finalWaypointPos = baseWaypointPos + new UnityEngine.Vector3(x * 100 + 25 * x3, roomFloorHeightGrid[x, x2] * 50 + xSDemoter, x2 * 100 + 25 * x4);
								scratchpadWaypointGO = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(waypointNodePrefab, finalWaypointPos, UnityEngine.Quaternion.identity);
								scratchpadWaypointGO.transform.parent = wPParent.transform;
								scratchpadWaypointGO.name = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("WP_[", x + room.originX), ","), x2 + room.originY), "]-subCoords:["), x3), ","), x4), "]");
								scratchpadGrid[(int)(x * 2 + UnityEngine.Mathf.Clamp01(1 + x3)), (int)(x2 * 2 + UnityEngine.Mathf.Clamp01(1 + x4))] = scratchpadWaypointGO.GetComponent("WaypointNode");
								scratchpadWaypointNode = scratchpadGrid[(int)(x * 2 + UnityEngine.Mathf.Clamp01(1 + x3)), (int)(x2 * 2 + UnityEngine.Mathf.Clamp01(1 + x4))];
								Boo.Lang.Runtime.RuntimeServices.SetProperty(scratchpadWaypointNode, "position", finalWaypointPos);
								// West link, made only for west-side nodes whose west tile exists,
								// is not a bridge and is not objectGrid 2. It joins the same row
								// when the west tile is code 2 and this is the north node; when
								// heights match, unless the west tile is code 1 and this is the
								// north node; or when this tile is code 4 and this is the south
								// node.
								if (x3 < 0 && (x > 0 && (room.objectGrid[x - 1, x2] != 2 && roomConnectionGrid[x - 1, x2] >= 0)))
								{
									if (roomConnectionGrid[x - 1, x2] == 2 && x4 > 0 || (roomFloorHeightGrid[x - 1, x2] == roomFloorHeightGrid[x, x2] && (roomConnectionGrid[x - 1, x2] != 1 || x4 <= 0) || roomConnectionGrid[x, x2] == 4 && x4 < 0))
									{
										// Code 3 with matching heights leaves the south node
										// without a west link.
										if (roomConnectionGrid[x, x2] == 3 && roomFloorHeightGrid[x - 1, x2] == roomFloorHeightGrid[x, x2] && x4 < 0)
										{
										}
										else
										{
											UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadGrid[x * 2 - 1, (int)(x2 * 2 + UnityEngine.Mathf.Clamp01(1 + x4))], "AddNeighbor", new object[] { scratchpadWaypointNode }, typeof(UnityEngine.MonoBehaviour));
											UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadWaypointNode, "AddNeighbor", new object[] { scratchpadGrid[x * 2 - 1, (int)(x2 * 2 + UnityEngine.Mathf.Clamp01(1 + x4))] }, typeof(UnityEngine.MonoBehaviour));
											// Code 3 with matching heights also joins the north
											// node, the only one that reaches here, to the west
											// tile's south-east cell.
											if (roomConnectionGrid[x, x2] == 3 && roomFloorHeightGrid[x - 1, x2] == roomFloorHeightGrid[x, x2])
											{
												UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadGrid[x * 2 - 1, x2 * 2], "AddNeighbor", new object[] { scratchpadWaypointNode }, typeof(UnityEngine.MonoBehaviour));
												UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadWaypointNode, "AddNeighbor", new object[] { scratchpadGrid[x * 2 - 1, x2 * 2] }, typeof(UnityEngine.MonoBehaviour));
											}
										}
									}
									else
									{
										// Matching heights with a code 1 west tile: the north node
										// links to that tile's south-east cell [2x-1, 2y] rather
										// than its north-east cell, which code 1 raises.
										if (roomFloorHeightGrid[x - 1, x2] == roomFloorHeightGrid[x, x2] && roomConnectionGrid[x - 1, x2] == 1 && x4 > 0)
										{
											UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadGrid[x * 2 - 1, x2 * 2], "AddNeighbor", new object[] { scratchpadWaypointNode }, typeof(UnityEngine.MonoBehaviour));
											UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadWaypointNode, "AddNeighbor", new object[] { scratchpadGrid[x * 2 - 1, x2 * 2] }, typeof(UnityEngine.MonoBehaviour));
										}
									}
								}
								// South link, the same pattern with the roles swapped. It joins
								// the same column when the south tile is code 1 and this is the
								// east node; when heights match, unless the south tile is code 2
								// and this is the east node; or when this tile is code 3 and this
								// is the west node.
								if (x4 < 0 && (x2 > 0 && (room.objectGrid[x, x2 - 1] != 2 && roomConnectionGrid[x, x2 - 1] >= 0)))
								{
									if (roomConnectionGrid[x, x2 - 1] == 1 && x3 > 0 || (roomFloorHeightGrid[x, x2 - 1] == roomFloorHeightGrid[x, x2] && (roomConnectionGrid[x, x2 - 1] != 2 || x3 <= 0) || roomConnectionGrid[x, x2] == 3 && x3 < 0))
									{
										// A code 4 tile never links its west node south.
										if (roomConnectionGrid[x, x2] != 4 || x3 >= 0)
										{
											UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadGrid[(int)(x * 2 + UnityEngine.Mathf.Clamp01(1 + x3)), x2 * 2 - 1], "AddNeighbor", new object[] { scratchpadWaypointNode }, typeof(UnityEngine.MonoBehaviour));
											UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadWaypointNode, "AddNeighbor", new object[] { scratchpadGrid[(int)(x * 2 + UnityEngine.Mathf.Clamp01(1 + x3)), x2 * 2 - 1] }, typeof(UnityEngine.MonoBehaviour));
										}
									}
									else
									{
										// Matching heights with a code 2 south tile: the east node
										// links to that tile's north-west cell [2x, 2x2-1] instead
										// of the raised north-east one.
										if (roomFloorHeightGrid[x, x2 - 1] == roomFloorHeightGrid[x, x2] && roomConnectionGrid[x, x2 - 1] == 2 && x3 > 0)
										{
											UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadGrid[x * 2, x2 * 2 - 1], "AddNeighbor", new object[] { scratchpadWaypointNode }, typeof(UnityEngine.MonoBehaviour));
											UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadWaypointNode, "AddNeighbor", new object[] { scratchpadGrid[x * 2, x2 * 2 - 1] }, typeof(UnityEngine.MonoBehaviour));
										}
									}
								}
								x4 += 2;
							}
							x3 += 2;
						}
						// A bridge in the west tile with an even digit is joined here to the
						// sub-node that connectBridgeWSubCoords picks. Digit 2 gives (0,1), this
						// tile's north-west cell. Together with the bridge's own west link, this
						// carries a path across the bridge.
						if (x > 0 && (roomConnectionGrid[x - 1, x2] < 0 && UnityEngine.Mathf.Abs(roomConnectionGrid[x - 1, x2]) % 10 % 2 == 0))
						{
							tempV2_A = connectBridgeWSubCoords[UnityEngine.Mathf.Abs(roomConnectionGrid[x - 1, x2]) % 10 - 1];
							scratchpadWaypointNode = scratchpadGrid[(int)(x * 2 + tempV2_A.x), (int)(x2 * 2 + tempV2_A.y)];
							UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadGrid[(x - 1) * 2, x2 * 2], "AddNeighbor", new object[] { scratchpadWaypointNode }, typeof(UnityEngine.MonoBehaviour));
							UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadWaypointNode, "AddNeighbor", new object[] { scratchpadGrid[(x - 1) * 2, x2 * 2] }, typeof(UnityEngine.MonoBehaviour));
						}
						// Same for a bridge in the south tile with an odd digit; digit 1 gives
						// (0,0), this tile's south-west cell.
						if (x2 > 0 && (roomConnectionGrid[x, x2 - 1] < 0 && UnityEngine.Mathf.Abs(roomConnectionGrid[x, x2 - 1]) % 10 % 2 == 1))
						{
							tempV2_A = connectBridgeSSubCoords[UnityEngine.Mathf.Abs(roomConnectionGrid[x, x2 - 1]) % 10 - 1];
							scratchpadWaypointNode = scratchpadGrid[(int)(x * 2 + tempV2_A.x), (int)(x2 * 2 + tempV2_A.y)];
							UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadGrid[x * 2, (x2 - 1) * 2], "AddNeighbor", new object[] { scratchpadWaypointNode }, typeof(UnityEngine.MonoBehaviour));
							UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadWaypointNode, "AddNeighbor", new object[] { scratchpadGrid[x * 2, (x2 - 1) * 2] }, typeof(UnityEngine.MonoBehaviour));
						}
						// Flat tile: all four sub-nodes are joined to each other, diagonals
						// included.
						if (roomConnectionGrid[x, x2] == 0)
						{
							x3 = 0;
							while (x3 <= 1)
							{
								x4 = 0;
								while (x4 <= 1)
								{
									scratchpadWaypointNode = scratchpadGrid[x * 2 + x3, x2 * 2 + x4];
									x5 = 0;
									while (x5 <= 1)
									{
										x6 = 0;
										while (x6 <= 1)
										{
											if (x5 != x3 || x6 != x4)
											{
												UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadWaypointNode, "AddNeighbor", new object[] { scratchpadGrid[x * 2 + x5, x2 * 2 + x6] }, typeof(UnityEngine.MonoBehaviour));
											}
											x6 += 1;
										}
										x5 += 1;
									}
									x4 += 1;
								}
								x3 += 1;
							}
						}
						else
						{
							// A negative code on a tile of non-negative height skips the internal
							// links.
							if (roomConnectionGrid[x, x2] < 0)
							{
								continue;
							}
							else
							{
								// Codes 1 and 2 join (0,0) to (0,1) and to (1,0); code 1 adds
								// (1,0)-(1,1) and code 2 adds (0,1)-(1,1). This gives three sides
								// of the square and no diagonals, so the raised corner (1,1) has a
								// single edge.
								if (roomConnectionGrid[x, x2] < 3)
								{
									UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadGrid[x * 2, x2 * 2 + 1], "AddNeighbor", new object[] { scratchpadGrid[x * 2, x2 * 2] }, typeof(UnityEngine.MonoBehaviour));
									UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadGrid[x * 2, x2 * 2], "AddNeighbor", new object[] { scratchpadGrid[x * 2, x2 * 2 + 1] }, typeof(UnityEngine.MonoBehaviour));
									UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadGrid[x * 2 + 1, x2 * 2], "AddNeighbor", new object[] { scratchpadGrid[x * 2, x2 * 2] }, typeof(UnityEngine.MonoBehaviour));
									UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadGrid[x * 2, x2 * 2], "AddNeighbor", new object[] { scratchpadGrid[x * 2 + 1, x2 * 2] }, typeof(UnityEngine.MonoBehaviour));
									if (roomConnectionGrid[x, x2] == 1)
									{
										UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadGrid[x * 2 + 1, x2 * 2 + 1], "AddNeighbor", new object[] { scratchpadGrid[x * 2 + 1, x2 * 2] }, typeof(UnityEngine.MonoBehaviour));
										UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadGrid[x * 2 + 1, x2 * 2], "AddNeighbor", new object[] { scratchpadGrid[x * 2 + 1, x2 * 2 + 1] }, typeof(UnityEngine.MonoBehaviour));
									}
									else
									{
										UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadGrid[x * 2, x2 * 2 + 1], "AddNeighbor", new object[] { scratchpadGrid[x * 2 + 1, x2 * 2 + 1] }, typeof(UnityEngine.MonoBehaviour));
										UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadGrid[x * 2 + 1, x2 * 2 + 1], "AddNeighbor", new object[] { scratchpadGrid[x * 2, x2 * 2 + 1] }, typeof(UnityEngine.MonoBehaviour));
									}
								}
								else
								{
									// Codes 3 and 4 join (1,1) to (0,1) and to (1,0); code 3 adds
									// (0,0)-(0,1) and code 4 adds (0,0)-(1,0). Again the raised
									// corner (0,0) has a single edge.
									UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadGrid[x * 2 + 1, x2 * 2 + 1], "AddNeighbor", new object[] { scratchpadGrid[x * 2, x2 * 2 + 1] }, typeof(UnityEngine.MonoBehaviour));
									UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadGrid[x * 2, x2 * 2 + 1], "AddNeighbor", new object[] { scratchpadGrid[x * 2 + 1, x2 * 2 + 1] }, typeof(UnityEngine.MonoBehaviour));
									UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadGrid[x * 2 + 1, x2 * 2], "AddNeighbor", new object[] { scratchpadGrid[x * 2 + 1, x2 * 2 + 1] }, typeof(UnityEngine.MonoBehaviour));
									UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadGrid[x * 2 + 1, x2 * 2 + 1], "AddNeighbor", new object[] { scratchpadGrid[x * 2 + 1, x2 * 2] }, typeof(UnityEngine.MonoBehaviour));
									if (roomConnectionGrid[x, x2] == 3)
									{
										UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadGrid[x * 2, x2 * 2 + 1], "AddNeighbor", new object[] { scratchpadGrid[x * 2, x2 * 2] }, typeof(UnityEngine.MonoBehaviour));
										UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadGrid[x * 2, x2 * 2], "AddNeighbor", new object[] { scratchpadGrid[x * 2, x2 * 2 + 1] }, typeof(UnityEngine.MonoBehaviour));
									}
									else
									{
										UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadGrid[x * 2 + 1, x2 * 2], "AddNeighbor", new object[] { scratchpadGrid[x * 2, x2 * 2] }, typeof(UnityEngine.MonoBehaviour));
										UnityScript.Lang.UnityRuntimeServices.Invoke(scratchpadGrid[x * 2, x2 * 2], "AddNeighbor", new object[] { scratchpadGrid[x * 2 + 1, x2 * 2] }, typeof(UnityEngine.MonoBehaviour));
									}
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Spawns one box-collider area per room, or per library level, centred on the room in x and z.
	/// An onlyThisLevel of -1 spans the room's full height; 0 or more makes a 50-unit slab at that
	/// level.
	/// </summary>
	public virtual void  MakeWaypointArea(Room room, UnityEngine.Transform dungeonOrigin, int onlyThisLevel)
	{
		UnityEngine.Vector3 wPAreaPos;
		if (onlyThisLevel >= 0)
		{
			// The centre tile is originX + sizeX / 2 with integer division. Example: originX 4 and
			// sizeX 5 give 4 + 2 = 6, so x is 600. Level 1 puts y at 100, the height the library
			// upper ring uses.
			wPAreaPos = new UnityEngine.Vector3(100 * (room.originX + UnityEngine.Mathf.FloorToInt((float)(room.sizeX / 2))), 100 * onlyThisLevel, 100 * (room.originY + UnityEngine.Mathf.FloorToInt((float)(room.sizeY / 2))));
		}
		else
		{
			// Full-height area: y is 100 times height / 2 with integer division, so a height of 3
			// gives 100.
			wPAreaPos = new UnityEngine.Vector3(100 * (room.originX + UnityEngine.Mathf.FloorToInt((float)(room.sizeX / 2))), 100 * UnityEngine.Mathf.FloorToInt((float)(room.height / 2)), 100 * (room.originY + UnityEngine.Mathf.FloorToInt((float)(room.sizeY / 2))));
		}
		// The offsets above are relative until the dungeon origin is added here; unlike the nodes,
		// they carry no ground offset.
		wPAreaPos += dungeonOrigin.position;
		UnityEngine.GameObject wPAreaGO = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(waypointAreaPrefab, wPAreaPos, UnityEngine.Quaternion.identity);
		wPAreaGO.name = Boo.Lang.Runtime.RuntimeServices.op_Addition("Waypoint Area - ", room.detailType.architectureType);
		// Parented under the room's own object, not under the waypoint parent.
		wPAreaGO.transform.parent = room.baseGO.transform;
		UnityEngine.BoxCollider wPAreaBC = (UnityEngine.BoxCollider)wPAreaGO.GetComponent(typeof(UnityEngine.BoxCollider));
		// A level area gets arrayIndex + 1000 + level, so room 12 at level 1 gets 1013 and the two
		// library levels get different values.
		if (onlyThisLevel >= 0)
		{
			((WaypointArea)wPAreaGO.GetComponent(typeof(WaypointArea))).roomIndex = room.arrayIndex + 1000 + onlyThisLevel;
			wPAreaBC.size = new UnityEngine.Vector3(room.sizeX * 100, 50, room.sizeY * 100);
		}
		else
		{
			((WaypointArea)wPAreaGO.GetComponent(typeof(WaypointArea))).roomIndex = room.arrayIndex;
			wPAreaBC.size = new UnityEngine.Vector3(room.sizeX * 100, room.height * 100, room.sizeY * 100);
		}
	}

}

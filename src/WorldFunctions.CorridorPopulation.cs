/*
 * Populates a generated floor: rooms get their structures and then their contents, while corridor
 * tiles each get trap, clutter, decoration, enemy and cockroach rolls. Every placement writes into
 * the same shared grids (slopeGrid, auxGrid, noUpperWallGrid, groundLevelGrid,
 * addEnvFeaturesGrid), so a later roll on one tile can see the marks an earlier tile left. Rates
 * and minimum floors come from worldParameters or are read by name from globalGameControls at run
 * time. Extra cobwebs and cockroaches are not placed here; they are queued into
 * currentExtraCobwebs and currentCockroaches. CheckLibraryRoundCornersStillWork and
 * CanBeChallengeRoom are separate yes/no checks on rooms.
 */
using UnityScript.Lang;
using Boo.Lang.Runtime;

public partial class WorldFunctions : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// For each Library room whose auxArray[0][0] equals 2, tests four corners of the 3x3 block at
	/// the room origin: (0,0), (+2,0), (+2,+2) and (0,+2), in that order. A corner is blocked when
	/// an entrance is near it or when the noUpperWallGrid tile just outside it has one of two
	/// listed values. Returns false as soon as any such room has all four corners blocked, and true
	/// otherwise.
	/// </summary>
	public virtual bool CheckLibraryRoundCornersStillWork(Floor floor)
	{
		Room room = null;
		System.Int32 roomIndex = default(int);
		{
			int roomCounter = 0;
			// get_length is used on floor.rooms because the collection is read through the
			// UnityScript Extensions helper rather than a typed Count.
			int roomCount = Extensions.get_length(floor.rooms);
			while (roomCounter < roomCount)
			{
				roomIndex = roomCounter++;
				room = floor.rooms[roomIndex];
				if (room.detailType.architectureType != ArchitectureType.Library)
				{
					continue;
				}
				// Both calls use the duck-typed indexer, so this reads auxArray[0][0]; only rooms
				// with that value 2 take part in the corner check.
				if (RuntimeServices.EqualityOperator(RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[] { 0 }), 2))
				{
					// Starts at 4 and loses one for each blocked corner, so it reaches 0 only when
					// no corner is usable.
					int unassignedNWCorner = 4;
					bool assigned = false;
					// The corner at the origin is checked against the tile to its west and the
					// tile to its south. Each of the four corners uses its own pair of outside
					// tiles and its own pair of blocking values.
					if (EntranceNear(room.originX, room.originY, floor) || noUpperWallGrid[room.originX - 1, room.originY] == 2 || noUpperWallGrid[room.originX - 1, room.originY] == 6 || noUpperWallGrid[room.originX, room.originY - 1] == 1 || noUpperWallGrid[room.originX, room.originY - 1] == 5)
					{
						unassignedNWCorner--;
					}
					else
					{
						assigned = true;
						// Writes the chosen corner code into auxArray[0][18]. Only the first free
						// corner in check order is written, because the later branches test
						// assigned. Example: if the origin corner is blocked and (+2,0) is free,
						// the value written is 3, and the remaining corners only adjust the count.
						RuntimeServices.SetSlice(room.auxArray[0], string.Empty, new object[] { 18, 0 });
					}
					if (EntranceNear(room.originX + 2, room.originY, floor) || noUpperWallGrid[room.originX + 3, room.originY] == 4 || noUpperWallGrid[room.originX + 3, room.originY] == 6 || noUpperWallGrid[room.originX + 2, room.originY - 1] == 1 || noUpperWallGrid[room.originX + 2, room.originY - 1] == 5)
					{
						unassignedNWCorner--;
					}
					else if (assigned == false)
					{
						assigned = true;
						RuntimeServices.SetSlice(room.auxArray[0], string.Empty, new object[] { 18, 3 });
					}
					if (EntranceNear(room.originX + 2, room.originY + 2, floor) || noUpperWallGrid[room.originX + 3, room.originY + 2] == 4 || noUpperWallGrid[room.originX + 3, room.originY + 2] == 6 || noUpperWallGrid[room.originX + 2, room.originY + 3] == 3 || noUpperWallGrid[room.originX + 2, room.originY + 3] == 5)
					{
						unassignedNWCorner--;
					}
					else if (assigned == false)
					{
						assigned = true;
						RuntimeServices.SetSlice(room.auxArray[0], string.Empty, new object[] { 18, 2 });
					}
					if (EntranceNear(room.originX, room.originY + 2, floor) || noUpperWallGrid[room.originX - 1, room.originY + 2] == 2 || noUpperWallGrid[room.originX - 1, room.originY + 2] == 6 || noUpperWallGrid[room.originX, room.originY + 3] == 3 || noUpperWallGrid[room.originX, room.originY + 3] == 5)
					{
						unassignedNWCorner--;
					}
					else if (assigned == false)
					{
						assigned = true;
						RuntimeServices.SetSlice(room.auxArray[0], string.Empty, new object[] { 18, 1 });
					}
					// If every corner is blocked, nothing is written to slot 18 and the whole
					// check fails for the floor.
					if (unassignedNWCorner <= 0)
					{
						return false;
					}
				}
			}
		}
		// Also reached when the floor has no Library rooms, or when no Library room has the marker
		// value 2.
		return true;
	}
	/// <summary>
	/// Runs in two full passes over the rooms. First every MasterRoom and Chasms room of type Room
	/// gets its structure built. Only afterwards is each Room populated, so every
	/// AddObjectsAndEnemiesToRoom call runs after all the structure steps on the floor.
	/// </summary>
	public virtual void AddObjectsAndEnemiesToAllRooms(Floor floor, WorldParameters worldParameters)
	{
		Room room = null;
		System.Int32 roomIndex = default(int);
		{
			int roomCounter = 0;
			int roomCount = Extensions.get_length(floor.rooms);
			while (roomCounter < roomCount)
			{
				roomIndex = roomCounter++;
				room = floor.rooms[roomIndex];
				if (room.type == RoomType.Room)
				{
					if (room.detailType.architectureType == ArchitectureType.MasterRoom)
					{
						CreateMasterRoom(floor, room);
					}
					else if (room.detailType.architectureType == ArchitectureType.Chasms)
					{
						CreateChasms(floor, room);
					}
				}
			}
		}
		// This reset has no effect on the loop, because the loop reassigns roomIndex from its own
		// counter.
		roomIndex = 0;
		{
			int roomCounter = 0;
			int roomCount = Extensions.get_length(floor.rooms);
			while (roomCounter < roomCount)
			{
				roomIndex = roomCounter++;
				room = floor.rooms[roomIndex];
				if (room.type == RoomType.Room)
				{
					AddObjectsAndEnemiesToRoom(floor, room, worldParameters);
				}
			}
		}
	}
	/// <summary>
	/// Visits every tile that is not on the outer border, so the neighbour lookups at x±1 and y±1
	/// in the helpers stay inside the grid. It calls the per-tile routine only for tiles whose
	/// floor.grid value is 6 and whose slopeGrid value is 0.
	/// </summary>
	public virtual void AddObjectsAndEnemiesToAllCorridors(Floor floor, WorldParameters worldParameters)
	{
		System.Int32 corridorIndex = default(int);
		{
			int tileX = 1;
			for (; tileX < worldParameters.floorSizeX - 1; tileX++)
			{
				for (int tileY = 1; tileY < worldParameters.floorSizeY - 1; tileY++)
				{
					// indexGrid maps the tile to its entry in floor.corridors, so each call gets
					// the corridor that owns that tile.
					if (floor.grid[tileX, tileY] == 6 && slopeGrid[tileX, tileY] == 0)
					{
						corridorIndex = floor.indexGrid[tileX, tileY];
						AddObjectsAndEnemiesToCorridor(floor, floor.corridors[corridorIndex], worldParameters, tileX, tileY);
					}
				}
			}
		}
	}
	/// <summary>
	/// Rolls and places everything for one corridor tile, in a fixed order: traps, cobweb, tar
	/// puddle, corner clutter, wall object, barrel or medium objects, enemy, cockroach. The local
	/// counters availableSpaces and remainingWallWOsInCorridor are set by the first rolls, and
	/// every later trap may zero them.
	/// </summary>
	public virtual void AddObjectsAndEnemiesToCorridor(Floor floor, Corridor corridor, WorldParameters worldParameters, System.Int32 x, System.Int32 y)
	{
		System.Int32 availableSpaces = 0;
		System.Int32 remainingWallWOsInCorridor = 0;
		System.Int32 remainingNMEs = 0;
		WorldObject wOToAdd = null;
		System.Int32 wOIndex = default(int);
		bool wOFromUniversalType = default(bool);
		System.Int32 rotationY = default(int);
		UnityEngine.Vector3 position = default(UnityEngine.Vector3);
		UnityEngine.Quaternion rotation = default(UnityEngine.Quaternion);
		// All objects on this tile are positioned with P at this ground level.
		var groundLevel = groundLevelGrid[x, y];
		// Clutter, wall and enemy budgets are only rolled on tiles with a slopeGrid value of 0 or
		// 10. Any other tile keeps all three at zero.
		if (slopeGrid[x, y] == 0 || slopeGrid[x, y] == 10)
		{
			// Tiles with auxGrid 10 never get medium objects. Rates above 1 allow a second object.
			// Example: with a rate of 1.4 the first roll always passes, and the second passes when
			// a new random value is below 0.4.
			if (auxGrid[x, y] != 10 && (UnityEngine.Random.value < corridor.detailType.wOsMediumPerSquare))
			{
				availableSpaces++;
				if (corridor.detailType.wOsMediumPerSquare > 1 && (UnityEngine.Random.value < corridor.detailType.wOsMediumPerSquare - 1))
				{
					availableSpaces++;
				}
			}
			if (UnityEngine.Random.value < corridor.detailType.wOsWallPerSquare)
			{
				remainingWallWOsInCorridor++;
			}
			// An enemy is only rolled where no medium object was granted, so the two never share a
			// tile from these rolls.
			if (UnityEngine.Random.value < corridor.detailType.nMEsPerSquare && availableSpaces == 0)
			{
				remainingNMEs++;
			}
		}
		// On the quest face floor, the quest face tile never receives a wall object.
		if (currentIsQuestFaceFloor && x == currentQuestFacePosition.x && y == currentQuestFacePosition.y)
		{
			remainingWallWOsInCorridor = 0;
		}
		// Spike traps need floor typeIndex 0 and a floor number at or above spikeTrapMinFloor. The
		// comparison is done through the dynamic operator because the threshold is read from
		// globalGameControls by name.
		var spikeTrapChance = UnityEngine.Random.value < worldParameters.spikeTrapRate;
		if (spikeTrapChance)
		{
			spikeTrapChance = floor.typeIndex == 0;
		}
		// The conditional keeps the false boolean when the first checks failed, so the unboxing
		// below works in both cases.
		object spikeTrapCondition = (spikeTrapChance) ? RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual", floor.number, UnityRuntimeServices.GetProperty(globalGameControls, "spikeTrapMinFloor")) : (object)spikeTrapChance;
		var placeSpikeTrap = RuntimeServices.UnboxBoolean(spikeTrapCondition);
		var orientations = GetSpikeTrapOrientations(floor, x, y);
		// Even when the roll passes, a trap is placed only if the tile has at least one qualifying
		// pair of neighbours.
		if (placeSpikeTrap && orientations.length > 0)
		{
			// The integer Range excludes its upper bound, so any index from 0 to length minus 1
			// can come out.
			Orientation spikeOrientation = (Orientation)orientations[UnityEngine.Random.Range(0, orientations.length)];
			position = P(x, y, groundLevel);
			wOToAdd = floor.type.traps[0];
			rotationY = (int)spikeOrientation - (int)wOToAdd.orientation;
			AddWorldObjectInstanceToCorridor(corridor, position, UnityEngine.Quaternion.Euler(0, rotationY, 0), wOToAdd, 0, true, new UnityEngine.Vector2(x, y));
			var inc = OrientationIncs((int)spikeOrientation);
			// Marks the tile one step against the trap's orientation with -1 in
			// addEnvFeaturesGrid. That mark reserves the tile from later environment features.
			// Placing the trap also removes any medium objects from this tile.
			addEnvFeaturesGrid[(x - inc[0]), (y - inc[1])] = -1;
			availableSpaces = 0;
		}
		UnityEngine.Vector2 shadowShooterOrientationInc;
		// The shadow shooter only needs its rate and minimum floor; unlike the spike trap, it has
		// no floor-type condition.
		var shadowShooterChance = UnityEngine.Random.value < worldParameters.shadowShooterRate;
		object shadowShooterCondition = shadowShooterChance;
		if (shadowShooterChance)
		{
			shadowShooterCondition = RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual", floor.number, UnityRuntimeServices.GetProperty(globalGameControls, "shadowShooterMinFloor"));
		}
		var placeShadowShooter = RuntimeServices.UnboxBoolean(shadowShooterCondition);
		var shadowShooterOrientations = GetShadowShooterOrientations(floor, x, y);
		if (placeShadowShooter && shadowShooterOrientations.length > 0)
		{
			// Rounding a float drawn from -0.499 to length-0.501 gives every index an almost equal
			// share. Example: with length 3 the range is -0.499 to 2.499, which rounds to 0, 1 or
			// 2.
			Orientation shooterOrientation = (Orientation)shadowShooterOrientations[UnityEngine.Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, shadowShooterOrientations.length - 0.501f))];
			position = P(x, y, groundLevel);
			wOToAdd = floor.type.traps[1];
			rotationY = (int)shooterOrientation - (int)wOToAdd.orientation;
			AddWorldObjectInstanceToCorridor(corridor, position, UnityEngine.Quaternion.Euler(0, rotationY, 0), wOToAdd, 1, true, new UnityEngine.Vector2(x, y));
			availableSpaces = 0;
			remainingWallWOsInCorridor = 0;
			// The tile in front of the shooter is reserved with -1, and ClearNearestWindow is
			// called along the same facing. The shooter also cancels this tile's medium and wall
			// objects.
			shadowShooterOrientationInc = OrientationIncsVector2(rotationY % 360);
			addEnvFeaturesGrid[(int)(x + shadowShooterOrientationInc.x), (int)(y + shadowShooterOrientationInc.y)] = -1;
			ClearNearestWindow(x, y, OrientationIncs(rotationY), false);
		}
		// Pendulums need floor typeIndex 1, pendulumMinFloor and a tile with slopeGrid 0. The
		// chance is narrowed by successive checks, so a false at any step stays false.
		var pendulumChance = UnityEngine.Random.value < worldParameters.pendulumRate;
		if (pendulumChance)
		{
			pendulumChance = floor.typeIndex == 1;
		}
		var pendulumCondition = pendulumChance;
		if (pendulumCondition)
		{
			pendulumCondition = RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual", floor.number, UnityRuntimeServices.GetProperty(globalGameControls, "pendulumMinFloor")));
		}
		// This is the last pendulum check; a sloped tile drops the pendulum even after the other
		// checks pass.
		if (pendulumCondition)
		{
			pendulumCondition = slopeGrid[x, y] == 0;
		}
		var placePendulum = pendulumCondition;
		var pendulumOrientations = GetPendulumOrientations(floor, x, y);
		if (placePendulum && pendulumOrientations.length > 0)
		{
			Orientation pendulumOrientation = (Orientation)pendulumOrientations[UnityEngine.Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, pendulumOrientations.length - 0.501f))];
			position = P(x, y, groundLevel);
			wOToAdd = floor.type.traps[0];
			rotationY = (int)pendulumOrientation - (int)wOToAdd.orientation;
			AddWorldObjectInstanceToCorridor(corridor, position, UnityEngine.Quaternion.Euler(0, rotationY, 0), wOToAdd, 0, true, new UnityEngine.Vector2(x, y));
			availableSpaces = 0;
			remainingWallWOsInCorridor = 0;
		}
		// Cobwebs need floor typeIndex 0, a roll against cobwebRateCorridor, a straight segment as
		// found for pendulums, and a flat tile.
		var cobwebCondition = floor.typeIndex == 0;
		if (cobwebCondition)
		{
			cobwebCondition = RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityEngine.Random.value, UnityRuntimeServices.GetProperty(globalGameControls, "cobwebRateCorridor")));
		}
		if (cobwebCondition)
		{
			cobwebCondition = pendulumOrientations.length > 0;
		}
		if (cobwebCondition)
		{
			cobwebCondition = slopeGrid[x, y] == 0;
		}
		// The cobweb uses the straight-segment orientations, so it stretches across the segment.
		if (cobwebCondition)
		{
			Orientation cobwebOrientation = (Orientation)pendulumOrientations[UnityEngine.Random.Range(0, pendulumOrientations.length)];
			position = P(x, y, groundLevel);
			wOToAdd = floor.type.traps[4];
			rotationY = (int)cobwebOrientation - (int)wOToAdd.orientation;
			AddWorldObjectInstanceToCorridor(corridor, position, UnityEngine.Quaternion.Euler(0, rotationY, 0), wOToAdd, 0, true, new UnityEngine.Vector2(x, y));
			availableSpaces = 0;
			shadowShooterOrientationInc = OrientationIncsVector2(rotationY % 360);
			// With x and y swapped, these two writes reserve the tiles on both sides across the
			// segment, not the tile ahead.
			addEnvFeaturesGrid[(int)(x + shadowShooterOrientationInc.y), (int)(y + shadowShooterOrientationInc.x)] = -1;
			addEnvFeaturesGrid[(int)(x - shadowShooterOrientationInc.y), (int)(y - shadowShooterOrientationInc.x)] = -1;
		}
		else if (pendulumOrientations.length > 0 && slopeGrid[x, y] == 0 && floor.typeIndex == 0 && (UnityEngine.Random.value < 0.7f))
		{
			// When no cobweb is placed on a straight, flat, typeIndex 0 tile, 70% of such tiles
			// are queued instead. The entry holds x, y, one straight-segment orientation and a
			// variant 0, 1 or 2, since the integer Range excludes 3.
			currentExtraCobwebs.Push(new UnityEngine.Vector4(x, y, RuntimeServices.UnboxSingle(pendulumOrientations[UnityEngine.Random.Range(0, pendulumOrientations.length)]), UnityEngine.Random.Range(0, 3)));
		}
		// A tar puddle needs tarPuddleRate, tarPuddleMinFloor and a slopeGrid of 0 or 10. It is
		// excluded whenever the spike or shooter roll passed, even if that trap had no valid
		// orientation and was not placed.
		var tarPuddleChance = UnityEngine.Random.value < worldParameters.tarPuddleRate;
		object tarPuddleCondition = tarPuddleChance;
		if (tarPuddleChance)
		{
			tarPuddleCondition = RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual", floor.number, UnityRuntimeServices.GetProperty(globalGameControls, "tarPuddleMinFloor"));
		}
		// ToBool accepts either the boolean or the boxed operator result held by the object
		// variable.
		if (RuntimeServices.ToBool(tarPuddleCondition))
		{
			tarPuddleCondition = !placeSpikeTrap;
		}
		if (RuntimeServices.ToBool(tarPuddleCondition))
		{
			tarPuddleCondition = !placeShadowShooter;
		}
		if (RuntimeServices.ToBool(tarPuddleCondition))
		{
			// The puddle gets a random yaw, so this step has no orientation test.
			tarPuddleCondition = slopeGrid[x, y] == 0 || slopeGrid[x, y] == 10;
		}
		if (RuntimeServices.UnboxBoolean(tarPuddleCondition))
		{
			position = P(x, y, groundLevel);
			wOToAdd = floor.type.traps[2];
			AddWorldObjectInstanceToCorridor(corridor, position, UnityEngine.Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0), wOToAdd, 2, true, new UnityEngine.Vector2(x, y));
		}
		// Corner clutter needs more than one corridor wall object, a roll under dirtyCornerRate
		// and at least one corner orientation.
		var cornerOrientations = GetCornerOrientations(floor, x, y);
		var dirtyCorner = Extensions.get_length(corridor.detailType.objectsWall) > 1;
		if (dirtyCorner)
		{
			dirtyCorner = UnityEngine.Random.value < worldParameters.dirtyCornerRate;
		}
		if (dirtyCorner)
		{
			dirtyCorner = cornerOrientations.length > 0;
		}
		bool placeSecondCornerObject;
		System.Int32 cornerIndex;
		System.Int32 cornerObjectIndex;
		if (dirtyCorner)
		{
			// A second corner object is possible only when two or more corner orientations exist.
			var secondCornerChance = UnityEngine.Random.value < 0.5f;
			if (secondCornerChance)
			{
				secondCornerChance = cornerOrientations.length > 1;
			}
			placeSecondCornerObject = secondCornerChance;
			cornerIndex = UnityEngine.Random.Range(0, cornerOrientations.length);
			// The integer Range excludes its upper bound, so the first corner object is index 0.
			// When a second one is placed, it switches to index 1.
			cornerObjectIndex = UnityEngine.Random.Range(0, 1);
			position = P(x, y, groundLevel);
			wOToAdd = corridor.detailType.objectsWall[cornerObjectIndex];
			AddWorldObjectInstanceToCorridor(corridor, position, UnityEngine.Quaternion.Euler(0, RuntimeServices.UnboxSingle(cornerOrientations[cornerIndex]), 0), wOToAdd, 3, false, new UnityEngine.Vector2(x, y));
			if (placeSecondCornerObject)
			{
				// Removing the used orientation before taking element 0 makes the second object
				// face a different corner. That element holds at least one entry, because a second
				// object needs two corners.
				cornerOrientations.RemoveAt(cornerIndex);
				if (cornerObjectIndex == 0) cornerObjectIndex = 1; else cornerObjectIndex = 0;
				wOToAdd = corridor.detailType.objectsWall[cornerObjectIndex];
				AddWorldObjectInstanceToCorridor(corridor, position, UnityEngine.Quaternion.Euler(0, RuntimeServices.UnboxSingle(cornerOrientations[0]), 0), wOToAdd, 3, false, new UnityEngine.Vector2(x, y));
			}
			// The tile itself is then reserved in addEnvFeaturesGrid, so no later environment
			// feature lands on a clutter corner.
			addEnvFeaturesGrid[x, y] = -1;
		}
		// The wall-object candidates are the sides whose neighbour is valued 4, has no window and
		// has slopeGrid 0 or 10.
		int[] adjacentTiles = null;
		adjacentTiles = AdjacentTiles(floor, x, y);
		var wallWOOrientations = new Array();
		if (adjacentTiles[0] == 4 && WindowHere(x, y + 1) == 0)
		{
			if (slopeGrid[x, y + 1] == 0 || slopeGrid[x, y + 1] == 10)
			{
				// On tiles whose ground level is 1, a side is dropped when that neighbour's
				// noUpperWallGrid value is one of the two values listed for that side.
				if (groundLevelGrid[x, y] == 1)
				{
					if (noUpperWallGrid[x, y + 1] != 3 && noUpperWallGrid[x, y + 1] != 5)
					{
						wallWOOrientations.Push(Orientation.North);
					}
				}
				else
				{
					wallWOOrientations.Push(Orientation.North);
				}
			}
		}
		if (adjacentTiles[1] == 4 && WindowHere(x + 1, y) == 0)
		{
			if (slopeGrid[x + 1, y] == 0 || slopeGrid[x + 1, y] == 10)
			{
				if (groundLevelGrid[x, y] == 1)
				{
					if (noUpperWallGrid[x + 1, y] != 4 && noUpperWallGrid[x + 1, y] != 6)
					{
						wallWOOrientations.Push(Orientation.East);
					}
				}
				else
				{
					wallWOOrientations.Push(Orientation.East);
				}
			}
		}
		if (adjacentTiles[2] == 4 && WindowHere(x, y - 1) == 0)
		{
			if (slopeGrid[x, y - 1] == 0 || slopeGrid[x, y - 1] == 10)
			{
				if (groundLevelGrid[x, y] == 1)
				{
					if (noUpperWallGrid[x, y - 1] != 1 && noUpperWallGrid[x, y - 1] != 5)
					{
						wallWOOrientations.Push(Orientation.South);
					}
				}
				else
				{
					wallWOOrientations.Push(Orientation.South);
				}
			}
		}
		if (adjacentTiles[3] == 4 && WindowHere(x - 1, y) == 0)
		{
			if (slopeGrid[x - 1, y] == 0 || slopeGrid[x - 1, y] == 10)
			{
				if (groundLevelGrid[x, y] == 1)
				{
					if (noUpperWallGrid[x - 1, y] != 2 && noUpperWallGrid[x - 1, y] != 6)
					{
						wallWOOrientations.Push(Orientation.West);
					}
				}
				else
				{
					wallWOOrientations.Push(Orientation.West);
				}
			}
		}
		// The wall roll needs remaining budget and at least one valid side. The shadow shooter,
		// the pendulum and the quest face each zero that budget earlier.
		if (remainingWallWOsInCorridor > 0 && wallWOOrientations.length > 0)
		{
			Orientation wallOrientation = (Orientation)wallWOOrientations[UnityEngine.Random.Range(0, wallWOOrientations.length)];
			// Indices 0 and 1 of objectsWall are used for corner clutter, so corridor-specific
			// wall objects are only drawn when there are more than two. Otherwise only the floor's
			// universal wall objects are used.
			if (Extensions.get_length(corridor.detailType.objectsWall) > 2)
			{
				if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityEngine.Random.value, UnityRuntimeServices.GetProperty(globalGameControls, "universalWOProbability"))))
				{
					wOIndex = UnityEngine.Random.Range(0, Extensions.get_length(floor.type.wallWOsUniversal));
					wOToAdd = floor.type.wallWOsUniversal[wOIndex];
					wOFromUniversalType = true;
				}
				else
				{
					// The lower bound of 2 skips the two corner-clutter entries.
					wOIndex = UnityEngine.Random.Range(2, Extensions.get_length(corridor.detailType.objectsWall));
					wOToAdd = corridor.detailType.objectsWall[wOIndex];
					wOFromUniversalType = false;
				}
			}
			else
			{
				wOIndex = UnityEngine.Random.Range(0, Extensions.get_length(floor.type.wallWOsUniversal));
				wOToAdd = floor.type.wallWOsUniversal[wOIndex];
				wOFromUniversalType = true;
			}
			position = P(x, y, groundLevel);
			rotationY = (int)wallOrientation - (int)wOToAdd.orientation;
			AddWorldObjectInstanceToCorridor(corridor, position, UnityEngine.Quaternion.Euler(0, rotationY, 0), wOToAdd, wOIndex, wOFromUniversalType, new UnityEngine.Vector2(x, y));
			// The tile in front of the wall object is reserved in addEnvFeaturesGrid with -1.
			shadowShooterOrientationInc = OrientationIncsVector2(rotationY % 360);
			addEnvFeaturesGrid[(int)(x + shadowShooterOrientationInc.x), (int)(y + shadowShooterOrientationInc.y)] = -1;
		}
		// A barrel replaces all medium objects on the tile: availableSpaces becomes 0, so the loop
		// below does nothing.
		if (availableSpaces != 0 && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityEngine.Random.value, UnityRuntimeServices.GetProperty(globalGameControls, "explosiveBarrelsInCorridorRate"))))
		{
			position = P(x, y, groundLevel);
			wOToAdd = floor.type.traps[9];
			rotationY = UnityEngine.Random.Range(0, 360);
			AddWorldObjectInstanceToCorridor(corridor, position, UnityEngine.Quaternion.Euler(0, rotationY, 0), wOToAdd, 9, true, new UnityEngine.Vector2(x, y));
			availableSpaces = 0;
		}
		{
			// Runs zero, one or two times, once for each medium slot still left.
			int mediumIndex = 0;
			for (; mediumIndex < availableSpaces; mediumIndex++)
			{
				if (Extensions.get_length(corridor.detailType.objectsMedium) > 0)
				{
					if (UnityEngine.Random.value < corridor.detailType.universalMediumProb)
					{
						// The rounding draw gives each index of the universal list an almost equal
						// share; the next branch draws from the corridor list the same way.
						wOIndex = UnityEngine.Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, Extensions.get_length(floor.type.mediumWOsUniversal) - 0.501f));
						wOToAdd = floor.type.mediumWOsUniversal[wOIndex];
						wOFromUniversalType = true;
					}
					else
					{
						wOIndex = UnityEngine.Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, Extensions.get_length(corridor.detailType.objectsMedium) - 0.501f));
						wOToAdd = corridor.detailType.objectsMedium[wOIndex];
						wOFromUniversalType = false;
					}
				}
				else
				{
					wOIndex = UnityEngine.Mathf.RoundToInt(UnityEngine.Random.Range(-0.499f, Extensions.get_length(floor.type.mediumWOsUniversal) - 0.501f));
					wOToAdd = floor.type.mediumWOsUniversal[wOIndex];
					wOFromUniversalType = true;
				}
				var mediumPosition = P(x, y, groundLevel);
				// Each object is shifted up to 0.3 box size on x and z, so two objects on one tile
				// do not sit at the same spot.
				mediumPosition.x = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", mediumPosition.x, RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityEngine.Random.Range(-0.3f, 0.3f), UnityRuntimeServices.GetProperty(globalGameControls, "boxSize"))));
				mediumPosition.z = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", mediumPosition.z, RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityEngine.Random.Range(-0.3f, 0.3f), UnityRuntimeServices.GetProperty(globalGameControls, "boxSize"))));
				// Height is between 1 and the corridor height minus 0.5, in box-size units above
				// ground. Example: a corridor height of 3 gives 1 to 2.5 box sizes.
				mediumPosition.y = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", mediumPosition.y, RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityEngine.Random.Range(1, corridor.height - 0.5f), UnityRuntimeServices.GetProperty(globalGameControls, "boxSize"))));
				position = mediumPosition;
				rotationY = UnityEngine.Random.Range(0, 360);
				rotation = UnityEngine.Quaternion.Euler(0, rotationY, 0);
				AddWorldObjectInstanceToCorridor(corridor, position, rotation, wOToAdd, wOIndex, wOFromUniversalType, new UnityEngine.Vector2(x, y));
			}
		}
		// The enemy marker is placed within 0.3 box size of the tile centre, facing a random yaw,
		// on the tile's ground level.
		if (remainingNMEs > 0)
		{
			rotationY = UnityEngine.Random.Range(0, 360);
			position = P(x, y, groundLevel);
			position.x = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", position.x, UnityRuntimeServices.Invoke(typeof(UnityEngine.Random), "Range", new object[] { RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.InvokeUnaryOperator("op_UnaryNegation", UnityRuntimeServices.GetProperty(globalGameControls, "boxSize")), 0.3f), RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.GetProperty(globalGameControls, "boxSize"), 0.3f) }, typeof(UnityEngine.MonoBehaviour))));
			position.z = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Addition", position.z, UnityRuntimeServices.Invoke(typeof(UnityEngine.Random), "Range", new object[] { RuntimeServices.InvokeBinaryOperator("op_Multiply", RuntimeServices.InvokeUnaryOperator("op_UnaryNegation", UnityRuntimeServices.GetProperty(globalGameControls, "boxSize")), 0.3f), RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.GetProperty(globalGameControls, "boxSize"), 0.3f) }, typeof(UnityEngine.MonoBehaviour))));
			System.Int32 nMEType = default(int);
			if (auxGrid[x, y] == 10)
			{
				nMEType = GetRandomSpecificNMEType(floor, true, false);
			}
			else if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityEngine.Random.value, UnityRuntimeServices.GetProperty(globalGameControls, "chargerCorridorRate"))) && floor.typeIndex == 1)
			{
				// Tiles with auxGrid 10 take a type from GetRandomSpecificNMEType first.
				// Otherwise, on typeIndex 1 floors, a roll under chargerCorridorRate fixes the
				// type to 7, and every other tile uses GetRandomNMEType.
				nMEType = 7;
			}
			else
			{
				nMEType = GetRandomNMEType(floor);
			}
			AddNMEMarkerToCorridor(corridor, position, new UnityEngine.Vector3(0, rotationY, 0), true, null, nMEType, groundLevel);
		}
		// The cockroach roll is independent of every other roll, so it can hit tiles that already
		// carry traps or objects. The tile is only queued here.
		if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityEngine.Random.value, UnityRuntimeServices.GetProperty(globalGameControls, "corridorCockroachRate"))))
		{
			currentCockroaches.Push(new UnityEngine.Vector4(x, y, 92, 92));
		}
	}
	/// <summary>
	/// For each pair of perpendicular neighbours that are both valued 4, adds one yaw: y+1 with x+1
	/// gives North, y+1 with x-1 gives West, y-1 with x+1 gives East, y-1 with x-1 gives South. If
	/// all four neighbours are 4, the result holds four entries.
	/// </summary>
	public virtual Array GetCornerOrientations(Floor floor, System.Int32 x, System.Int32 y)
	{
		Array result = new Array();
		if (floor.grid[x, y + 1] == 4)
		{
			if (floor.grid[x + 1, y] == 4)
			{
				result.Push(Orientation.North);
			}
			if (floor.grid[x - 1, y] == 4)
			{
				result.Push(Orientation.West);
			}
		}
		if (floor.grid[x, y - 1] == 4)
		{
			if (floor.grid[x + 1, y] == 4)
			{
				result.Push(Orientation.East);
			}
			if (floor.grid[x - 1, y] == 4)
			{
				result.Push(Orientation.South);
			}
		}
		return result;
	}
	/// <summary>
	/// For each pair of perpendicular neighbours valued 6 with a slopeGrid of 0 or 10, adds one
	/// orientation. x-1 pairs with y-1 for North and y+1 for East; x+1 pairs with y+1 for South and
	/// y-1 for West.
	/// </summary>
	public virtual Array GetSpikeTrapOrientations(Floor floor, System.Int32 x, System.Int32 y)
	{
		Array result = new Array();
		if (floor.grid[x - 1, y] == 6 && (slopeGrid[x - 1, y] == 0 || slopeGrid[x - 1, y] == 10))
		{
			if (floor.grid[x, y - 1] == 6 && (slopeGrid[x, y - 1] == 0 || slopeGrid[x, y - 1] == 10))
			{
				result.Push(Orientation.North);
			}
			if (floor.grid[x, y + 1] == 6 && (slopeGrid[x, y + 1] == 0 || slopeGrid[x, y + 1] == 10))
			{
				result.Push(Orientation.East);
			}
		}
		if (floor.grid[x + 1, y] == 6 && (slopeGrid[x + 1, y] == 0 || slopeGrid[x + 1, y] == 10))
		{
			if (floor.grid[x, y + 1] == 6 && (slopeGrid[x, y + 1] == 0 || slopeGrid[x, y + 1] == 10))
			{
				result.Push(Orientation.South);
			}
			if (floor.grid[x, y - 1] == 6 && (slopeGrid[x, y - 1] == 0 || slopeGrid[x, y - 1] == 10))
			{
				result.Push(Orientation.West);
			}
		}
		return result;
	}
	/// <summary>
	/// Finds straight segments: both neighbours on one axis valued 6 and both on the other valued
	/// 4. An x-axis run gives East and a y-axis run gives North, so the result has at most two
	/// entries.
	/// </summary>
	public virtual Array GetPendulumOrientations(Floor floor, System.Int32 x, System.Int32 y)
	{
		Array result = new Array();
		if (floor.grid[x - 1, y] == 6 && floor.grid[x + 1, y] == 6 && floor.grid[x, y + 1] == 4 && floor.grid[x, y - 1] == 4)
		{
			result.Push(Orientation.East);
		}
		if (floor.grid[x, y - 1] == 6 && floor.grid[x, y + 1] == 6 && floor.grid[x + 1, y] == 4 && floor.grid[x - 1, y] == 4)
		{
			result.Push(Orientation.North);
		}
		return result;
	}
	/// <summary>
	/// A facing qualifies when the neighbour behind it is valued 4 and every tile in front of it is
	/// valued 6 without slope 11, out to shadowShooterMinCorridorLength. Example: with length 3 and
	/// y+1 valued 4, tiles y-1, y-2 and y-3 are checked for North.
	/// </summary>
	public virtual Array GetShadowShooterOrientations(Floor floor, System.Int32 x, System.Int32 y)
	{
		Array result = new Array();
		System.Int32 shadowShooterShootingSquareIndex = default(int);
		bool mayBePlaced = default(bool);
		if (floor.grid[x, y + 1] == 4)
		{
			mayBePlaced = true;
			shadowShooterShootingSquareIndex = 1;
			// The limit is read from globalGameControls on each loop step, so the comparison uses
			// the dynamic operator.
			while (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", shadowShooterShootingSquareIndex, UnityRuntimeServices.GetProperty(globalGameControls, "shadowShooterMinCorridorLength"))))
			{
				if (floor.grid[x, y - shadowShooterShootingSquareIndex] != 6 || slopeGrid[x, y - shadowShooterShootingSquareIndex] == 11)
				{
					mayBePlaced = false;
					break;
				}
				shadowShooterShootingSquareIndex++;
			}
			if (mayBePlaced) result.Push(Orientation.North);
		}
		// The same scan runs for the other three facings, each looking away from its own neighbour
		// valued 4.
		if (floor.grid[x + 1, y] == 4)
		{
			mayBePlaced = true;
			shadowShooterShootingSquareIndex = 1;
			while (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", shadowShooterShootingSquareIndex, UnityRuntimeServices.GetProperty(globalGameControls, "shadowShooterMinCorridorLength"))))
			{
				if (floor.grid[x - shadowShooterShootingSquareIndex, y] != 6 || slopeGrid[x - shadowShooterShootingSquareIndex, y] == 11)
				{
					mayBePlaced = false;
					break;
				}
				shadowShooterShootingSquareIndex++;
			}
			if (mayBePlaced) result.Push(Orientation.East);
		}
		if (floor.grid[x, y - 1] == 4)
		{
			mayBePlaced = true;
			shadowShooterShootingSquareIndex = 1;
			while (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", shadowShooterShootingSquareIndex, UnityRuntimeServices.GetProperty(globalGameControls, "shadowShooterMinCorridorLength"))))
			{
				if (floor.grid[x, y + shadowShooterShootingSquareIndex] != 6 || slopeGrid[x, y + shadowShooterShootingSquareIndex] == 11)
				{
					mayBePlaced = false;
					break;
				}
				shadowShooterShootingSquareIndex++;
			}
			if (mayBePlaced) result.Push(Orientation.South);
		}
		if (floor.grid[x - 1, y] == 4)
		{
			mayBePlaced = true;
			shadowShooterShootingSquareIndex = 1;
			while (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", shadowShooterShootingSquareIndex, UnityRuntimeServices.GetProperty(globalGameControls, "shadowShooterMinCorridorLength"))))
			{
				if (floor.grid[x + shadowShooterShootingSquareIndex, y] != 6 || slopeGrid[x + shadowShooterShootingSquareIndex, y] == 11)
				{
					mayBePlaced = false;
					break;
				}
				shadowShooterShootingSquareIndex++;
			}
			if (mayBePlaced) result.Push(Orientation.West);
		}
		return result;
	}
	/// <summary>
	/// SpikesRoom rooms are never allowed. Chasms rooms are rejected for five listed variants, and
	/// Arcade rooms with SkullsOnly or MageAndSkulls are allowed only when extraGrid is null. Every
	/// other case is allowed.
	/// </summary>
	public virtual bool CanBeChallengeRoom(Room room)
	{
		if (room.detailType.architectureType == ArchitectureType.SpikesRoom)
		{
			return false;
		}
		if (room.detailType.architectureType == ArchitectureType.Chasms)
		{
			if (room.gameplayVariant == Variant.RangedOnly)
			{
				return false;
			}
			if (room.gameplayVariant == Variant.MageAndRanged)
			{
				return false;
			}
			if (room.gameplayVariant == Variant.SentryAndRanged)
			{
				return false;
			}
			if (room.gameplayVariant == Variant.RangedAndSkulls)
			{
				return false;
			}
			if (room.gameplayVariant == Variant.MageAndMixed)
			{
				return false;
			}
		}
		if (room.detailType.architectureType == ArchitectureType.Arcade)
		{
			if (room.gameplayVariant == Variant.SkullsOnly || room.gameplayVariant == Variant.MageAndSkulls)
			{
				// For those two Arcade variants, the result rests only on extraGrid: null allows
				// the room and any grid rejects it.
				if (room.extraGrid == null)
				{
					return true;
				}
				return false;
			}
		}
		// Reached by every architecture type and variant that no earlier rule rejected.
		return true;
	}
}

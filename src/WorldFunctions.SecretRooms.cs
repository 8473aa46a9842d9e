/*
 * Decides, while a floor is being built, whether to seal off a room behind a secret entrance, and
 * either furnishes the sealed room or adds a chest to the floor's sealed room.
 * PossiblyCreateSecretRoom and PossiblyCreateEnclave both find entrance tiles with
 * GetEntrancesActual, set the chosen tile to grid value 4, and call SetSecretEntrance and
 * SetSecretSwitch. A sealed room is marked with targetWalkerThrough true and exitWalkerThrough
 * false, and SetExtraChest later searches for that pair of flags. SetExtraChest relies on
 * GetOccupiedRoomTiles to avoid furnished tiles. The component-level grids groundLevelGrid,
 * floorPlaneGrid and noUpperWallGrid and the nMEMarkersAdded counter are shared state read or
 * changed here.
 */
using UnityEngine;

public partial class WorldFunctions : MonoBehaviour  {

	/// <summary>
	/// Picks the first Room-type room, in floor.rooms order and after the exclusions below, that
	/// has exactly one entrance tile. It then rolls against artificialSecretRoomRate. The return is
	/// true when the roll fails. When the roll passes, the return is false if no room qualified or
	/// SetSecretEntrance failed, and otherwise it is the result of SetSecretSwitch.
	/// </summary>
	public virtual bool PossiblyCreateSecretRoom(Floor floor)
	{
		int i;
		var artificialSecretCreated = false;
		var regularSecretCreated = false;
		Room randomRoom = null;
		global::UnityScript.Lang.Array candidateRooms = null;
		int offsetX;
		int offsetY;
		foreach (Room room in floor.rooms)
		{
			if (room.type == RoomType.Room)
			{
				if (room.detailType.architectureType == ArchitectureType.Library)
				{
					continue;
				}
				// A Study is skipped when element 3 of auxArray[0] equals 0. Unlike the MasterRoom
				// and CellBlock checks below, this test has no auxArray null guard.
				if (room.detailType.architectureType == ArchitectureType.Study && global::Boo.Lang.Runtime.RuntimeServices.EqualityOperator(global::Boo.Lang.Runtime.RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[]{3}), 0))
				{
					print ("SKIPPING STUDY BECAUSE ROOF ENTRY.");
					continue;
				}
				// A MasterRoom is skipped only when auxArray exists, auxArray[0] is truthy and its
				// element 0 is non-zero.
				if (room.detailType.architectureType == ArchitectureType.MasterRoom && room.auxArray != null && global::Boo.Lang.Runtime.RuntimeServices.ToBool(room.auxArray[0]) && !global::Boo.Lang.Runtime.RuntimeServices.EqualityOperator(global::Boo.Lang.Runtime.RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[]{0}), 0))
				{
					continue;
				}
				if (room.detailType.architectureType == ArchitectureType.CellBlock && room.auxArray != null && global::Boo.Lang.Runtime.RuntimeServices.EqualityOperator(global::Boo.Lang.Runtime.RuntimeServices.GetSlice(room.auxArray[0], string.Empty, new object[]{0}), 12))
				{
					continue;
				}
				if (candidateRooms != null)
				{
					((System.Collections.CollectionBase)candidateRooms).Clear();
				}
				candidateRooms = GetEntrancesActual(floor,room);
				// Exactly one entrance tile is required, so candidateRooms[0] is that entrance for
				// the rest of the method. The loop stops at the first match, so later rooms are
				// never checked.
				if (candidateRooms.length==1)
				{
					artificialSecretCreated = true;
					randomRoom = room;
					break;
				}
			}
		}
		// The roll is made even when no room qualified, because the return value at the end
		// depends on it either way.
		var passesSecretRoomRate = global::Boo.Lang.Runtime.RuntimeServices.UnboxBoolean(global::Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityEngine.Random.value, global::UnityScript.Lang.UnityRuntimeServices.GetProperty(globalGameControls,"artificialSecretRoomRate")));
		if (artificialSecretCreated)
		{
			if (passesSecretRoomRate)
			{
				print ("Creating secret room (artificial enclave, single room).");
				randomRoom.exitWalkerThrough = false;
				randomRoom.targetWalkerThrough = true;
				((System.Collections.CollectionBase)randomRoom.entrances).RemoveAt(0);
				floor.grid[(int)((Vector3)candidateRooms[0]).x,(int)((Vector3)candidateRooms[0]).y]=4;
				if (!SetSecretEntrance(floor, (Vector3)candidateRooms[0]))
				{
					return false;
				}
				// regularSecretCreated carries SetSecretSwitch's result out as the method's return
				// value when the roll passed.
				regularSecretCreated = SetSecretSwitch(floor, (Vector3)candidateRooms[0]);
				var possiblyEmptyRoom = false;
				// Only floors with typeIndex 0 and rooms whose sides sum to 6 qualify, for example
				// 3x3 or 2x4. A 3x3 room makes the origin+1 placements below land on the centre
				// tile.
				if (floor.typeIndex==0 && randomRoom.sizeX+randomRoom.sizeY==6)
				{
					if (randomRoom.detailType.architectureType == ArchitectureType.Arcade)
					{
						// An Arcade room qualifies only when auxArray is present and element 0 of
						// auxArray[0] is 0.
						if (randomRoom.auxArray != null && global::Boo.Lang.Runtime.RuntimeServices.EqualityOperator(global::Boo.Lang.Runtime.RuntimeServices.GetSlice(randomRoom.auxArray[0], string.Empty, new object[]{0}), 0))
						{
							possiblyEmptyRoom = true;
						}
					}
					else
					{
						// Any other room qualifies when it has no combo partners and no tile with
						// grid value 7 in the ring just outside its walls. Each break leaves only
						// its own loop, so the second loop still runs, but it can only clear the
						// flag further.
						if (randomRoom.comboPartners.length==0)
						{
							possiblyEmptyRoom = true;
							offsetX = randomRoom.originX;
							for (;offsetX<randomRoom.originX+randomRoom.sizeX; offsetX++)
							{
								offsetY = randomRoom.originY-1;
								if (floor.grid[offsetX,offsetY]==7)
								{
									possiblyEmptyRoom = false;
									break;
								}
								offsetY = randomRoom.originY+randomRoom.sizeY;
								if (floor.grid[offsetX,offsetY]==7)
								{
									possiblyEmptyRoom = false;
									break;
								}
							}
							offsetY = randomRoom.originY;
							for (;offsetY<randomRoom.originY+randomRoom.sizeY; offsetY++)
							{
								offsetX = randomRoom.originX-1;
								if (floor.grid[offsetX,offsetY]==7)
								{
									possiblyEmptyRoom = false;
									break;
								}
								offsetX = randomRoom.originX+randomRoom.sizeX;
								if (floor.grid[offsetX,offsetY]==7)
								{
									possiblyEmptyRoom = false;
									break;
								}
							}
						}
					}
				}
				if (possiblyEmptyRoom)
				{
					// The room is refurnished from scratch: the detail type comes from
					// artSecRoomDetailTypes by floor type, the object list is emptied, and a chest
					// is placed at the origin tile.
					randomRoom.detailType = artSecRoomDetailTypes[floor.typeIndex];
					((System.Collections.CollectionBase)randomRoom.worldObjectInstances).Clear();
					AddWorldObjectInstance(randomRoom, this.P(randomRoom.originX,randomRoom.originY,0), Quaternion.identity, floor.type.standardChest, 0, true, new Vector2(randomRoom.originX,randomRoom.originY), null);
					var artSecEntranceOrientation = GetArtSecRoomOrientation(randomRoom,(Vector3)candidateRooms[0]);
					WorldObjectInstance wOI = null;
					// Shrine 16 is placed at origin+1 and turned toward the entrance. For each of
					// its marker slots there is a 50% chance of a sub-object, and the slot index
					// is stored in position.x rather than a world position.
					AddWorldObjectInstance(randomRoom, this.P(randomRoom.originX+1,randomRoom.originY+1,0), Quaternion.Euler(0,artSecEntranceOrientation,0), floor.type.shrines[16], 16, true, new Vector2(randomRoom.originX,randomRoom.originY), null);
					i = 0;
					for (;i<floor.type.shrines[16].sOMarkerAmount; i++)
					{
						if (!(UnityEngine.Random.value<=0.5f))
						{
							continue;
						}
						wOI = new WorldObjectInstance();
						wOI.sizeBracket=1;
						wOI.rotation=Quaternion.identity;
						wOI.position=new Vector3(i,0,0);
						wOI.worldObject=floor.type.mediumWOsUniversal[2];
						wOI.worldObjectIndex=2;
						// The sub-object is pushed onto the last entry of worldObjectInstances,
						// meaning the object most recently added to the room.
						global::UnityScript.Lang.UnityRuntimeServices.Invoke(global::UnityScript.Lang.UnityRuntimeServices.GetProperty(randomRoom.worldObjectInstances[randomRoom.worldObjectInstances.length-1],"subObjects"),"Push",new object[]{wOI},typeof(MonoBehaviour));
					}
					// Shrine 17 is placed on the same tile with the same facing, and each of its
					// marker slots has a 75% chance of receiving item shrines[14].
					AddWorldObjectInstance(randomRoom, this.P(randomRoom.originX+1,randomRoom.originY+1,0), Quaternion.Euler(0,artSecEntranceOrientation,0), floor.type.shrines[17], 17, true, new Vector2(randomRoom.originX,randomRoom.originY), null);
					i = 0;
					for (;i<floor.type.shrines[17].sOMarkerAmount; i++)
					{
						if (!(UnityEngine.Random.value<=0.75f))
						{
							continue;
						}
						wOI = new WorldObjectInstance();
						wOI.sizeBracket=1;
						// Random.Range with integer bounds excludes the maximum, so each item gets
						// a yaw from -10 to 10 degrees.
						wOI.rotation=Quaternion.Euler(0,UnityEngine.Random.Range(-10,11),0);
						wOI.position=new Vector3(i,0,0);
						wOI.worldObject=floor.type.shrines[14];
						wOI.worldObjectIndex=14;
						global::UnityScript.Lang.UnityRuntimeServices.Invoke(global::UnityScript.Lang.UnityRuntimeServices.GetProperty(randomRoom.worldObjectInstances[randomRoom.worldObjectInstances.length-1],"subObjects"),"Push",new object[]{wOI},typeof(MonoBehaviour));
					}
					Vector3 freeTile = GetArtSecRoomFreeTile(randomRoom,(Vector3)candidateRooms[0]);
					var foundKeyMarker = false;
					i = 0;
					// Once a marker with keyHolder above 0 is found, that marker and every later
					// one move to the free tile. For example, with keyHolder values [0,2,0],
					// markers 1 and 2 move and marker 0 stays where it was.
					for (;i<randomRoom.worldNMEMarkers.length; i++)
					{
						if (global::Boo.Lang.Runtime.RuntimeServices.ToBool(global::Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_GreaterThan", global::UnityScript.Lang.UnityRuntimeServices.GetProperty(randomRoom.worldNMEMarkers[i],"keyHolder"), 0))||foundKeyMarker)
						{
							foundKeyMarker = true;
							global::Boo.Lang.Runtime.RuntimeServices.SetProperty(randomRoom.worldNMEMarkers[i],"position",this.P(((int)freeTile.x),((int)freeTile.y),0));
						}
					}
					// With no key holder, every marker is dropped. The removed count is subtracted
					// from nMEMarkersAdded first so the running total still matches the markers
					// that exist.
					if (!foundKeyMarker)
					{
						nMEMarkersAdded=nMEMarkersAdded-randomRoom.worldNMEMarkers.length;
						((System.Collections.CollectionBase)randomRoom.worldNMEMarkers).Clear();
					}
					// The first existing light is reused when there is one, and otherwise a new
					// light is added. In both cases it faces away from the entrance: with an
					// orientation of 270, (270+180)%360 gives 90.
					if (randomRoom.lightWOIs.length>0)
					{
						global::Boo.Lang.Runtime.RuntimeServices.SetProperty(randomRoom.lightWOIs[0],"position",freeTile);
						global::Boo.Lang.Runtime.RuntimeServices.SetProperty(randomRoom.lightWOIs[0],"gridPos",new Vector2(freeTile.x,freeTile.y));
						global::Boo.Lang.Runtime.RuntimeServices.SetProperty(randomRoom.lightWOIs[0],"rotation",Quaternion.Euler(0,(artSecEntranceOrientation+180)%360,0));
					}
					else
					{
						AddLightWOI(randomRoom, freeTile, Quaternion.Euler(0,(artSecEntranceOrientation+180)%360,0), floor.type.lightWorldObjects[0], 0);
						global::Boo.Lang.Runtime.RuntimeServices.SetProperty(randomRoom.lightWOIs[0],"gridPos",new Vector2(freeTile.x,freeTile.y));
					}
					print ("Made bespoke artificial secret room.");
					// Every tile of the room has its groundLevelGrid value set to 0 and its
					// floorPlaneGrid entry cleared, so the bespoke furnishing sits on a flat,
					// plain floor.
					offsetX = randomRoom.originX;
					for (;offsetX<randomRoom.originX+randomRoom.sizeX; offsetX++)
					{
						offsetY = randomRoom.originY;
						for (;offsetY<randomRoom.originY+randomRoom.sizeY; offsetY++)
						{
							groundLevelGrid[offsetX,offsetY]=0;
							floorPlaneGrid[offsetX,offsetY]=false;
						}
					}
					if (randomRoom.masterGrid != null)
					{
						randomRoom.masterGrid=null;
						randomRoom.masterStairsGrid=null;
					}
				}
				else
				{
					// A sealed room that does not get the bespoke layout gets a chest instead,
					// through SetExtraChest.
					SetExtraChest(floor);
				}
			}
		}
		return (passesSecretRoomRate ? regularSecretCreated : true);
	}
	/// <summary>
	/// Maps an entrance tile to a yaw in degrees. Checks on x come first and cover tiles in the
	/// first or last column of the room. For a 3x3 room at (10,10), entrance (10,9) gives 90, and
	/// entrance (9,11) fails the x checks and gives 180 because its y is not 10.
	/// </summary>
	public virtual int GetArtSecRoomOrientation(Room room, Vector3 entrance)
	{
		if (!(entrance.x<room.originX))
		{
			if (entrance.x==room.originX)
			{
				return 90;
			}
			if (entrance.x==room.originX+room.sizeX-1)
			{
				return 270;
			}
		}
		if (!(entrance.y<room.originY))
		{
			if (entrance.y==room.originY)
			{
				return 0;
			}
			return 180;
		}
		// When neither check applies, for example an entrance below the room, the method logs a
		// message and returns 12.
		print ("Artificial Secret Room Orientation failed.");
		return 12;
	}
	/// <summary>
	/// Follows the same branch order as GetArtSecRoomOrientation and returns a tile inside the
	/// room. For a 3x3 room at (10,10), entrance (9,11) gives (11,12). When no branch applies, the
	/// fallback is (originX+1, originY+1).
	/// </summary>
	public virtual Vector3 GetArtSecRoomFreeTile(Room room, Vector3 entrance)
	{
		if (!(entrance.x<room.originX))
		{
			if (entrance.x==room.originX)
			{
				return new Vector3(room.originX, room.originY+1, 0);
			}
			if (entrance.x==room.originX+room.sizeX-1)
			{
				return new Vector3(room.originX+room.sizeX-1, room.originY+1, 0);
			}
		}
		if (!(entrance.y<room.originY))
		{
			if (entrance.y==room.originY)
			{
				return new Vector3(room.originX+1, room.originY, 0);
			}
			return new Vector3(room.originX+1, room.originY+room.sizeY-1, 0);
		}
		print ("Artificial Secret Room free tile failed.");
		return new Vector3(room.originX+1, room.originY+1, 0);
	}
	/// <summary>
	/// Scans the tiles just outside each side of the room, leaving out diagonal corners, and
	/// collects the ones that count as entrances. Each result's z holds a facing angle: 180 above,
	/// 0 below, 270 left and 90 right. The room must not touch the edge of the grid, because
	/// originX-1 and originY-1 are used as indices.
	/// </summary>
	public virtual global::UnityScript.Lang.Array GetEntrancesActual(Floor floor, Room room)
	{
		var entranceTiles = new global::UnityScript.Lang.Array();
		int offset;
		offset = room.originX;
		for (;offset<room.originX+room.sizeX; offset++)
		{
			// A tile counts when floor.grid holds 5 there. When the room's detail type allows
			// casual upper access, a noUpperWallGrid value also counts: 5 on the top and bottom
			// sides and 6 on the left and right.
			if (floor.grid[offset,room.originY-1]==5 || ((noUpperWallGrid[offset,room.originY-1]==5 && room.detailType.canHaveCasualUpperAccess)))
			{
				entranceTiles.Push(new Vector3(offset, room.originY-1, 180));
			}
			if (floor.grid[offset,room.originY+room.sizeY]==5 || ((noUpperWallGrid[offset,room.originY+room.sizeY]==5 && room.detailType.canHaveCasualUpperAccess)))
			{
				entranceTiles.Push(new Vector3(offset, room.originY+room.sizeY, 0));
			}
		}
		offset = room.originY;
		for (;offset<room.originY+room.sizeY; offset++)
		{
			if (floor.grid[room.originX-1,offset]==5 || ((noUpperWallGrid[room.originX-1,offset]==6 && room.detailType.canHaveCasualUpperAccess)))
			{
				entranceTiles.Push(new Vector3(room.originX-1, offset, 270));
			}
			if (floor.grid[room.originX+room.sizeX,offset]==5 || ((noUpperWallGrid[room.originX+room.sizeX,offset]==6 && room.detailType.canHaveCasualUpperAccess)))
			{
				entranceTiles.Push(new Vector3(room.originX+room.sizeX, offset, 90));
			}
		}
		return entranceTiles;
	}
	/// <summary>
	/// Seals the only neighbour of rooms[1], but only if that neighbour has exactly two entrance
	/// tiles and the artificialSecretExitRate roll passes. The return value comes from
	/// SetSecretSwitch alone, and it is false whenever a precondition fails.
	/// </summary>
	public virtual bool PossiblyCreateEnclave(Floor floor)
	{
		var regularSecretCreated = false;
		Room randomRoom;
		global::UnityScript.Lang.Array candidateRooms;
		object room;
		if ((floor.rooms[1].adjacentRooms.length==1 && global::Boo.Lang.Runtime.RuntimeServices.ToBool(global::Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityEngine.Random.value, global::UnityScript.Lang.UnityRuntimeServices.GetProperty(globalGameControls,"artificialSecretExitRate")))))
		{
			room = floor.rooms[1].adjacentRooms[0];
			if (!(room is Room)) room = global::Boo.Lang.Runtime.RuntimeServices.Coerce(room, typeof(Room));
			randomRoom = (Room)room;
			candidateRooms = GetEntrancesActual(floor,randomRoom);
			if (candidateRooms.length==2)
			{
				print ("Creating artificial enclave (Closing off last room before stairsUp).");
				var firstEntrance = (Vector3)candidateRooms[0];
				// Only the first entrance is tested. If any of its four orthogonal neighbours has
				// grid value 10, that entrance is dropped and the second one is sealed. Otherwise
				// the first one is sealed.
				if (floor.grid[(int)firstEntrance.x-1,(int)firstEntrance.y]==10 || floor.grid[(int)firstEntrance.x,(int)firstEntrance.y+1]==10 || floor.grid[(int)firstEntrance.x+1,(int)firstEntrance.y]==10 || floor.grid[(int)firstEntrance.x,(int)firstEntrance.y-1]==10)
				{
					((System.Collections.CollectionBase)candidateRooms).RemoveAt(0);
				}
				else
				{
					((System.Collections.CollectionBase)candidateRooms).RemoveAt(1);
				}
				Vector3 eLoc = (Vector3)candidateRooms[0];
				int i;
				i = 0;
				// The room's entrance list is matched on x and y only, and only the first matching
				// entry is removed.
				for (;i<randomRoom.entrances.length; i++)
				{
					if (global::Boo.Lang.Runtime.RuntimeServices.EqualityOperator(global::UnityScript.Lang.UnityRuntimeServices.GetProperty(randomRoom.entrances[i],"x"),eLoc.x) && global::Boo.Lang.Runtime.RuntimeServices.EqualityOperator(global::UnityScript.Lang.UnityRuntimeServices.GetProperty(randomRoom.entrances[i],"y"),eLoc.y))
					{
						((System.Collections.CollectionBase)randomRoom.entrances).RemoveAt(i);
						break;
					}
				}
				floor.grid[((int)eLoc.x),((int)eLoc.y)]=4;
				randomRoom.exitWalkerThrough = false;
				randomRoom.targetWalkerThrough = true;
				SetSecretEntrance(floor, eLoc);
				regularSecretCreated = SetSecretSwitch(floor, eLoc);
			}
			else
			{
				return false;
			}
		}
		else
		{
			return false;
		}
		return regularSecretCreated;
	}
	/// <summary>
	/// Returns true when rooms[1] has not had targetWalkerThrough set.
	/// </summary>
	public virtual bool ExitNotInEnclave(Floor floor)
	{
		return !floor.rooms[1].targetWalkerThrough;
	}
	/// <summary>
	/// Searches rooms from index 1 up and keeps the last Room-type room that is flagged
	/// targetWalkerThrough without exitWalkerThrough, which is how the secret-room code marks a
	/// sealed room. It places a chest there with a random yaw from 0 to 359.
	/// </summary>
	public virtual void SetExtraChest(Floor floor)
	{
		Room roomWithChestless = null;
		int i;
		i = 1;
		for (;i<floor.rooms.Length; i++)
		{
			if (floor.rooms[i].type == RoomType.Room && floor.rooms[i].targetWalkerThrough && !floor.rooms[i].exitWalkerThrough)
			{
				roomWithChestless = floor.rooms[i];
			}
		}
		if (roomWithChestless == null)
		{
			print ("Could not find extra chest room.");
		}
		else
		{
			var viableTiles = new global::UnityScript.Lang.Array();
			bool[,] occupiedTiles = GetOccupiedRoomTiles(roomWithChestless);
			int x;
			int y;
			for (x = 0; x<occupiedTiles.GetLength(0); x++)
			{
				y = 0;
				for (;y<occupiedTiles.GetLength(1); y++)
				{
					if (!occupiedTiles[x,y])
					{
						viableTiles.Push(new Vector2(roomWithChestless.originX + x, roomWithChestless.originY + y));
					}
				}
			}
			Vector2 rTile;
			// A free tile is chosen at random when there is one. When every tile is occupied, a
			// random tile inside the room is cleared of objects first, since integer Random.Range
			// excludes the maximum.
			if (viableTiles.length>0)
			{
				rTile = (Vector2)viableTiles[UnityEngine.Random.Range(0,viableTiles.length)];
			}
			else
			{
				rTile = new Vector2(UnityEngine.Random.Range(roomWithChestless.originX,roomWithChestless.originX+roomWithChestless.sizeX), UnityEngine.Random.Range(roomWithChestless.originY,roomWithChestless.originY+roomWithChestless.sizeY));
				ClearWOIsFromRoomTile(roomWithChestless, rTile, false);
			}
			var position = this.P(((int)rTile.x),((int)rTile.y),0);
			AddWorldObjectInstance(roomWithChestless, position, Quaternion.Euler(0,UnityEngine.Random.Range(0,360),0), floor.type.standardChest, 0, true, rTile, null);
		}
	}
	/// <summary>
	/// Builds a room-local grid, sizeX by sizeY, in which true marks a tile that is blocked.
	/// </summary>
	public virtual bool[,] GetOccupiedRoomTiles(Room room)
	{
		bool[,] occupiedTiles = new bool[room.sizeX, room.sizeY];
		int i;
		for (i = 0; i<room.worldObjectInstances.length; i++)
		{
			// Only objects in size bracket 2 or 3 block a tile. Objects whose gridPos lies left of
			// or above the room origin are skipped, and their name is logged. For example, with
			// the origin at (5,7), gridPos (6,9) marks local cell [1,2].
			if (global::Boo.Lang.Runtime.RuntimeServices.EqualityOperator(global::UnityScript.Lang.UnityRuntimeServices.GetProperty(room.worldObjectInstances[i],"sizeBracket"),2) || global::Boo.Lang.Runtime.RuntimeServices.EqualityOperator(global::UnityScript.Lang.UnityRuntimeServices.GetProperty(room.worldObjectInstances[i],"sizeBracket"),3))
			{
				if (global::Boo.Lang.Runtime.RuntimeServices.ToBool(global::Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThan", global::UnityScript.Lang.UnityRuntimeServices.GetProperty(global::UnityScript.Lang.UnityRuntimeServices.GetProperty(room.worldObjectInstances[i],"gridPos"),"x"), 0)))
				{
					continue;
				}
				if (global::Boo.Lang.Runtime.RuntimeServices.ToBool(global::Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThan", global::Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", global::UnityScript.Lang.UnityRuntimeServices.GetProperty(global::UnityScript.Lang.UnityRuntimeServices.GetProperty(room.worldObjectInstances[i],"gridPos"),"x"), room.originX), 0)) || global::Boo.Lang.Runtime.RuntimeServices.ToBool(global::Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThan", global::Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", global::UnityScript.Lang.UnityRuntimeServices.GetProperty(global::UnityScript.Lang.UnityRuntimeServices.GetProperty(room.worldObjectInstances[i],"gridPos"),"y"), room.originY), 0)))
				{
					print (global::Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", "worldObject.name = ", global::UnityScript.Lang.UnityRuntimeServices.GetProperty(global::UnityScript.Lang.UnityRuntimeServices.GetProperty(room.worldObjectInstances[i],"worldObject"),"name")));
					continue;
				}
				occupiedTiles[global::Boo.Lang.Runtime.RuntimeServices.UnboxInt32(global::Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", global::UnityScript.Lang.UnityRuntimeServices.GetProperty(global::UnityScript.Lang.UnityRuntimeServices.GetProperty(room.worldObjectInstances[i],"gridPos"),"x"), room.originX)),global::Boo.Lang.Runtime.RuntimeServices.UnboxInt32(global::Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", global::UnityScript.Lang.UnityRuntimeServices.GetProperty(global::UnityScript.Lang.UnityRuntimeServices.GetProperty(room.worldObjectInstances[i],"gridPos"),"y"), room.originY))]=true;
			}
		}
		int offsetX;
		int offsetY;
		// In a Cave, every true cell of miniMaze is blocked, using the same local coordinates.
		if (room.detailType.architectureType == ArchitectureType.Cave)
		{
			offsetX = 0;
			for (;offsetX<room.miniMaze.GetLength(0); offsetX++)
			{
				offsetY = 0;
				for (;offsetY<room.miniMaze.GetLength(1); offsetY++)
				{
					if (room.miniMaze[offsetX,offsetY])
					{
						occupiedTiles[offsetX,offsetY]=true;
					}
				}
			}
		}
		else
		{
			// In a CeremonialChamber three tiles wide, a 3x3 room blocks its centre when
			// miniMaze[0,0] is false. Otherwise, when miniMaze[0,3] is false, column 1, rows 1 to
			// 3, copies miniMaze[0,0..2].
			if (room.detailType.architectureType == ArchitectureType.CeremonialChamber && room.sizeX==3)
			{
				if (room.sizeY==3)
				{
					if (!room.miniMaze[0,0])
					{
						occupiedTiles[1,1]=true;
					}
				}
				else
				{
					if (!room.miniMaze[0,3])
					{
						var size = 3;
						offsetX = 0;
						for (;offsetX<size; offsetX++)
						{
							occupiedTiles[1,1+offsetX]=room.miniMaze[0,offsetX];
						}
					}
				}
			}
		}
		// Last, any tile whose groundLevelGrid value is below 0 is marked as blocked.
		offsetX = 0;
		for (;offsetX<room.sizeX; offsetX++)
		{
			offsetY = 0;
			for (;offsetY<room.sizeY; offsetY++)
			{
				if (groundLevelGrid[room.originX+offsetX,room.originY+offsetY]<0)
				{
					occupiedTiles[offsetX,offsetY]=true;
				}
			}
		}
		return occupiedTiles;
	}
}

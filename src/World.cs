/*
 * Holds a world's floors and their seeds and makes a copy that can be played on its own. Clone
 * hands each floor to CloneFloor, which copies the floor field by field through MemberwiseClone,
 * then gives the copy its own grids and its own item, light, enemy, room and corridor lists. Enemy
 * instances are copied before rooms and corridors, so that CloneMarkers can tie each copied marker
 * to the copied instance by index. Last, Relink swaps adjacency references to original rooms and
 * corridors for the copies at the same array position.
 */
using UnityEngine;
using UnityScript.Lang;
using System;
using System.Reflection;

[Serializable]
public class World
{
	public WorldParameters parameters;
	// Floor per floor number; a floor that is not kept in full is null.
	public UnityScript.Lang.Array floors;
	// The seed of each floor by number, kept as the player leaves it, to build it again the same way on the way back.
	public int[] floorSeeds = new int[0];

	// A copy whose floors can be played without changing this world: what the play changes (grids,
	// world objects, enemy markers and instances, items, flags) is copied, the inspector data
	// (types, prefabs) is shared. The enemies' types are taken anew from the arrays.
	public virtual World Clone(EnemyType[] enemyTypesPremade, EnemyArrays enemyArrays)
	{
		World copy = new World();
		// The parameters object is shared by reference with the copy.
		copy.parameters = parameters;
		// Array Clone gives the copy its own seed array, so writing seeds on one world leaves the
		// other unchanged.
		copy.floorSeeds = (int[])floorSeeds.Clone();
		copy.floors = new UnityScript.Lang.Array();
		if (floors != null)
		{
			for (int i = 0; i < floors.length; i++)
			{
				// Null floors keep their slot, so floor numbers stay aligned with the original
				// list.
				copy.floors.Push(floors[i] == null ? null : CloneFloor((Floor)floors[i], enemyTypesPremade, enemyArrays));
			}
		}
		return copy;
	}

	/// <summary>
	/// Looked up once per type; MemberwiseClone is protected on object, so it is reached through
	/// reflection to copy any class field by field.
	/// </summary>
	static MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

	static T ShallowCopy<T>(T original) where T : class
	{
		// Null gives null; otherwise every field is copied, and reference fields still point at
		// the same objects as in the original.
		return original == null ? null : (T)memberwiseClone.Invoke(original, null);
	}

	static EnemyType EnemyTypeOf(int typeIndex, bool isRareMob, EnemyType[] enemyTypesPremade, EnemyArrays enemyArrays)
	{
		// A rare mob takes the gold blob type whatever its index; any other index outside
		// enemyTypesPremade gives null. Example: index 3 with five premade types gives the fourth
		// type, and index 5 gives null.
		if (isRareMob) return enemyArrays.goldBlob;
		return typeIndex >= 0 && typeIndex < enemyTypesPremade.Length ? enemyTypesPremade[typeIndex] : null;
	}

	Floor CloneFloor(Floor floor, EnemyType[] enemyTypesPremade, EnemyArrays enemyArrays)
	{
		Floor copy = ShallowCopy(floor);
		// Each grid that exists gets its own cells, so play on the copy does not write into the
		// original's grids.
		if (floor.grid != null) copy.grid = (int[,])floor.grid.Clone();
		if (floor.indexGrid != null) copy.indexGrid = (int[,])floor.indexGrid.Clone();
		if (floor.cLightGrid != null) copy.cLightGrid = (int[,])floor.cLightGrid.Clone();
		if (floor.secretPassageGrid != null) copy.secretPassageGrid = (int[,])floor.secretPassageGrid.Clone();
		if (floor.mapGrid != null) copy.mapGrid = (bool[,])floor.mapGrid.Clone();
		if (floor.doorOpenGrid != null) copy.doorOpenGrid = (bool[,])floor.doorOpenGrid.Clone();
		if (floor.nMESpawnRates != null) copy.nMESpawnRates = (Vector2[])floor.nMESpawnRates.Clone();
		// Dead ends and locked doors get new lists that hold the same elements.
		copy.deadEnds = CopyArray(floor.deadEnds);
		copy.lockedDoors = CopyArray(floor.lockedDoors);
		copy.corridorLights = CloneWOIs(floor.corridorLights);
		copy.worldItems = CloneItems(floor.worldItems);
		copy.shopItems = CloneItems(floor.shopItems);
		// Enemies are copied before rooms and corridors because CloneMarkers looks instances up in
		// copy.worldEnemies by index.
		if (floor.worldEnemies != null)
		{
			copy.worldEnemies = new UnityScript.Lang.Array();
			for (int i = 0; i < floor.worldEnemies.length; i++)
			{
				EnemyInstance enemy = ShallowCopy((EnemyInstance)floor.worldEnemies[i]);
				if (enemy != null)
				{
					// The type is taken again from the given arrays; the scene links are cleared,
					// and the marker link is set again later by CloneMarkers for born markers.
					enemy.enemyType = EnemyTypeOf(enemy.typeIndex, enemy.isRareMob, enemyTypesPremade, enemyArrays);
					enemy.worldNMEMarker = null;
					enemy.gameObject = null;
					enemy.transform = null;
				}
				copy.worldEnemies.Push(enemy);
			}
		}
		if (floor.rooms != null)
		{
			copy.rooms = new Room[floor.rooms.Length];
			for (int r = 0; r < floor.rooms.Length; r++)
			{
				Room room = ShallowCopy(floor.rooms[r]);
				if (room != null)
				{
					// The room's contents, entrances and object grid are copied, and baseGO is
					// cleared so the copy starts with no scene object; the adjacency arrays still
					// point at original objects until they are relinked below.
					room.worldObjectInstances = CloneWOIs(room.worldObjectInstances);
					room.lightWOIs = CloneWOIs(room.lightWOIs);
					room.worldNMEMarkers = CloneMarkers(room.worldNMEMarkers, copy, enemyTypesPremade, enemyArrays);
					room.entrances = CopyArray(room.entrances);
					if (room.objectGrid != null) room.objectGrid = (int[,])room.objectGrid.Clone();
					room.baseGO = null;
				}
				copy.rooms[r] = room;
			}
		}
		if (floor.corridors != null)
		{
			copy.corridors = new Corridor[floor.corridors.Length];
			for (int c = 0; c < floor.corridors.Length; c++)
			{
				Corridor corridor = ShallowCopy(floor.corridors[c]);
				if (corridor != null)
				{
					// Corridors are copied the same way as rooms, but without entrances or an
					// object grid.
					corridor.worldObjectInstances = CloneWOIs(corridor.worldObjectInstances);
					corridor.lightWOIs = CloneWOIs(corridor.lightWOIs);
					corridor.worldNMEMarkers = CloneMarkers(corridor.worldNMEMarkers, copy, enemyTypesPremade, enemyArrays);
					corridor.baseGO = null;
				}
				copy.corridors[c] = corridor;
			}
		}
		// the links between rooms and corridors point into the copy
		if (copy.rooms != null)
		{
			foreach (Room room in copy.rooms)
			{
				if (room == null) continue;
				// Relink depends on each copy sitting at its original's index in copy.rooms and
				// copy.corridors, which the loops above keep.
				room.adjacentRooms = Relink(room.adjacentRooms, floor.rooms, copy.rooms);
				room.adjacentCorridors = Relink(room.adjacentCorridors, floor.corridors, copy.corridors);
			}
		}
		if (copy.corridors != null)
		{
			foreach (Corridor corridor in copy.corridors)
			{
				if (corridor == null) continue;
				corridor.adjacentRooms = Relink(corridor.adjacentRooms, floor.rooms, copy.rooms);
				corridor.adjacentCorridors = Relink(corridor.adjacentCorridors, floor.corridors, copy.corridors);
			}
		}
		return copy;
	}

	static UnityScript.Lang.Array CopyArray(UnityScript.Lang.Array original)
	{
		// Null stays null; the list is new, but its elements are the same objects.
		if (original == null) return null;
		UnityScript.Lang.Array copy = new UnityScript.Lang.Array();
		for (int i = 0; i < original.length; i++) copy.Push(original[i]);
		return copy;
	}

	static UnityScript.Lang.Array CloneItems(UnityScript.Lang.Array items)
	{
		if (items == null) return null;
		UnityScript.Lang.Array copy = new UnityScript.Lang.Array();
		// Each item is copied through ItemInstance.Clone, and null slots stay null.
		for (int i = 0; i < items.length; i++) copy.Push(items[i] == null ? null : ((ItemInstance)items[i]).Clone());
		return copy;
	}

	static UnityScript.Lang.Array CloneWOIs(UnityScript.Lang.Array wOIs)
	{
		if (wOIs == null) return null;
		UnityScript.Lang.Array copy = new UnityScript.Lang.Array();
		for (int i = 0; i < wOIs.length; i++)
		{
			// After the field-by-field copy the scene object is cleared and subObjects is copied
			// by recursion, so nested world objects are copied at any depth.
			WorldObjectInstance wOI = ShallowCopy((WorldObjectInstance)wOIs[i]);
			if (wOI != null)
			{
				wOI.gameObject = null;
				wOI.subObjects = CloneWOIs(wOI.subObjects);
			}
			copy.Push(wOI);
		}
		return copy;
	}

	static UnityScript.Lang.Array CloneMarkers(UnityScript.Lang.Array markers, Floor floorCopy, EnemyType[] enemyTypesPremade, EnemyArrays enemyArrays)
	{
		if (markers == null) return null;
		UnityScript.Lang.Array copy = new UnityScript.Lang.Array();
		for (int i = 0; i < markers.length; i++)
		{
			WorldNMEMarker marker = ShallowCopy((WorldNMEMarker)markers[i]);
			if (marker != null)
			{
				marker.enemyType = EnemyTypeOf(marker.typeIndex, marker.isRareMob, enemyTypesPremade, enemyArrays);
				marker.boundsObject = null;
				marker.nMEInstance = null;
				// A marker is tied to an instance only when it is born and its index lies inside
				// the copied enemy list, and the link is then set both ways. Example: index 2 with
				// three copied enemies links the third, while index 3 leaves nMEInstance null.
				if (marker.born && floorCopy.worldEnemies != null && marker.nMEInstanceIndex >= 0 && marker.nMEInstanceIndex < floorCopy.worldEnemies.length)
				{
					marker.nMEInstance = (EnemyInstance)floorCopy.worldEnemies[marker.nMEInstanceIndex];
					if (marker.nMEInstance != null) marker.nMEInstance.worldNMEMarker = marker;
				}
			}
			copy.Push(marker);
		}
		return copy;
	}

	static UnityScript.Lang.Array Relink(UnityScript.Lang.Array links, object[] original, object[] copy)
	{
		// With any null argument the links come back unchanged, still pointing at the original
		// objects.
		if (links == null || original == null || copy == null) return links;
		UnityScript.Lang.Array relinked = new UnityScript.Lang.Array();
		for (int i = 0; i < links.length; i++)
		{
			// IndexOf finds the linked object's position in the original array, so a link to
			// original rooms[4] becomes copy[4]; a link not found there is kept as it is.
			int index = System.Array.IndexOf(original, links[i]);
			relinked.Push(index >= 0 ? copy[index] : links[i]);
		}
		return relinked;
	}
}

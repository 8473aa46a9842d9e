/*
 * Clears the previous floor and builds the player's current floor over several frames, and sets up
 * a fresh world before handing it to LoadWorld. The floor loader's MoveNext runs one numbered
 * state per call, yields, and resumes at the next state, so the scene is built in stages. Stages
 * share work fields such as floor (the floor being built) and startPosition (the start point), and each stage
 * relies on the geometry built before it. The new-world enumerator creates floor 0 and then starts
 * LoadWorld as its own coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

public partial class WorldFunctions : MonoBehaviour
{
	[System.Serializable]
	internal sealed partial class LoadActiveFloorGenerator : GenericGenerator<YieldInstruction>
	{
		internal bool up;

		internal WorldFunctions owner;

		public LoadActiveFloorGenerator(bool up, WorldFunctions self_)
		{
			this.up = up;
			owner = self_;
		}

		public override IEnumerator<YieldInstruction> GetEnumerator()
		{
			return new LoadActiveFloorEnumerator(up, owner);
		}

		[System.Serializable]
		internal sealed partial class LoadActiveFloorEnumerator : GenericGeneratorEnumerator<YieldInstruction>, IEnumerator
		{
			internal Floor floor;

			internal Vector3 startPosition;

			internal int roomIndex;

			internal int corridorIndex;

			internal int spikeRowIndex;

			internal float newX;

			internal Vector3 positionForX;

			internal float newZ;

			internal Vector3 positionForZ;

			internal float newY;

			internal Vector3 positionForY;

			internal bool up;

			internal WorldFunctions owner;

			public LoadActiveFloorEnumerator(bool up, WorldFunctions self_)
			{
				this.up = up;
				owner = self_;
			}

			/// <summary>
			/// Each call runs the block for the current state, queues a yield that names the next
			/// state, and returns true, until the final stage ends the sequence.
			/// </summary>
			public override bool MoveNext()
			{
				bool result;
				switch (_state)
				{
				// The first call resets the per-load fields, so a reused enumerator does not keep
				// the last floor or start point.
				default:
					floor = null;
					startPosition = default(Vector3);
					bossroomCollapseStage = 0;
					activeChallengeRoomIndex = -1;
					// Positions are written back only when a floor was active, so on the first
					// load there is nothing to save.
					if (activeFloor != null && !object.ReferenceEquals(activeFloor, null))
					{
						owner.WriteWOIPositions();
						owner.WriteNMEPositions();
					}
					owner.ClearOutGOs();
					owner.ClearOutWorldEnemies();
					// When up is set and the character's floor is above 0, the entry one below is
					// dropped from the world. For example, at floor 3, floors[2] becomes null and
					// activeFloor is cleared.
					if (up && global::Boo.Lang.Runtime.RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", (global::UnityScript.Lang.UnityRuntimeServices.GetProperty(global::UnityScript.Lang.UnityRuntimeServices.GetProperty(owner.characterData, "activeCharacter"), "floor")), (0))))
					{
						activeWorld.floors[global::Boo.Lang.Runtime.RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Subtraction", (global::UnityScript.Lang.UnityRuntimeServices.GetProperty(global::UnityScript.Lang.UnityRuntimeServices.GetProperty(owner.characterData, "activeCharacter"), "floor")), (1)))] = null;
						activeFloor = null;
					}
					GC.Collect();
					// Unused assets are unloaded after the collection, and loading resumes in
					// state 2 once that finishes.
					result = Yield(2, (YieldInstruction)Resources.UnloadUnusedAssets());
					break;
				case 2:
					GC.Collect();
					result = Yield(3, (YieldInstruction)new WaitForEndOfFrame());
					break;
				case 3:
					global::UnityScript.Lang.UnityRuntimeServices.Invoke(owner.globalGameControls, "IncLoadingDots", new object[0], typeof(MonoBehaviour));
					owner.unspawnedMarkers = new global::UnityScript.Lang.Array();
					// The floor index is read from the character through late-bound property
					// lookups, and the value is coerced if the array holds something other than a
					// Floor.
					object floorValue = activeWorld.floors[Mathf.Max(RuntimeServices.UnboxInt32(global::UnityScript.Lang.UnityRuntimeServices.GetProperty(global::UnityScript.Lang.UnityRuntimeServices.GetProperty(owner.characterData, "activeCharacter"), "floor")), 0)];
					if (!(floorValue is Floor))
					{
						floorValue = RuntimeServices.Coerce(floorValue, typeof(Floor));
					}
					floor = (Floor)floorValue;
					// The floor is built from the generator's grids and lists, so a floor kept from an
					// earlier visit or a save has them made again from its seed.
					if (floor != owner.generatedFloor) owner.GenerateNewFloor(activeWorld.parameters, floor.number, floor.seed);
					owner.mapSpawnedThisFloor = false;
					activeFloor = floor;
					owner.ConstructFloorBoxesAndPits(floor);
					owner.floorMaker.Set(floor, 10);
					// The height grid matches the floor grid's dimensions, so a 64 by 48 grid
					// gives a 64 by 48 height grid.
					owner.heightGrid = (int[,])System.Array.CreateInstance(typeof(int), new int[2]
					{
						floor.grid.GetLength(0),
						floor.grid.GetLength(1)
					});
					owner.ConstructPerimeters(floor, activeWorld.parameters);
					result = Yield(4, (YieldInstruction)new WaitForEndOfFrame());
					break;
				case 4:
					global::UnityScript.Lang.UnityRuntimeServices.Invoke(owner.globalGameControls, "IncLoadingDots", new object[0], typeof(MonoBehaviour));
					// The array holds one slot per room and is allocated before the loop that
					// builds the rooms.
					owner.skullReloadStationsByRoom = new GameObject[global::UnityScript.Lang.Extensions.get_length(floor.rooms)];
					for (roomIndex = 0; roomIndex < global::UnityScript.Lang.Extensions.get_length(floor.rooms); roomIndex++)
					{
						owner.ConstructRoom(floor, floor.rooms[roomIndex]);
					}
					// typeIndex selects the extras. Type 0 gets mosses and cobwebs but no upper
					// walls. Type 1 gets upper walls only. Type 2 gets upper walls, paintings,
					// mosses and cobwebs.
					if (floor.typeIndex > 0)
					{
						owner.ConstructUpperWalls(floor);
						if (floor.typeIndex == 2)
						{
							owner.ConstructAllPaintings(floor);
						}
					}
					if (floor.typeIndex != 1)
					{
						owner.ConstructAllMosses();
						owner.ConstructAllExtraCobwebs(floor);
					}
					owner.ConstructAllCockroaches();
					result = Yield(5, (YieldInstruction)new WaitForEndOfFrame());
					break;
				case 5:
					global::UnityScript.Lang.UnityRuntimeServices.Invoke(owner.globalGameControls, "IncLoadingDots", new object[0], typeof(MonoBehaviour));
					owner.ConstructAllRoofBeams(floor);
					owner.ConstructCodeScroll(floor);
					owner.ConstructRoomWalls(floor);
					owner.ConstructOuterWalls(floor);
					result = Yield(6, (YieldInstruction)new WaitForEndOfFrame());
					break;
				case 6:
					global::UnityScript.Lang.UnityRuntimeServices.Invoke(owner.globalGameControls, "IncLoadingDots", new object[0], typeof(MonoBehaviour));
					for (corridorIndex = 0; corridorIndex < global::UnityScript.Lang.Extensions.get_length(floor.corridors); corridorIndex++)
					{
						owner.ConstructCorridor(floor, floor.corridors[corridorIndex]);
					}
					// Each stored spike row is unboxed as a Vector4 from the untyped array.
					for (spikeRowIndex = 0; spikeRowIndex < owner.spikesTileRows.length; spikeRowIndex++)
					{
						owner.ConstructSpikesTileRow((Vector4)owner.spikesTileRows[spikeRowIndex]);
					}
					owner.ConstructSavegameConsole(floor);
					owner.ConstructItemHatch(floor);
					result = Yield(7, (YieldInstruction)new WaitForEndOfFrame());
					break;
				case 7:
					global::UnityScript.Lang.UnityRuntimeServices.Invoke(owner.globalGameControls, "IncLoadingDots", new object[0], typeof(MonoBehaviour));
					// up selects which start point is used, playerStart or playerStartDown, and
					// its ground level comes from groundLevelGrid at that cell.
					if (up)
					{
						startPosition = owner.P(floor.playerStartX, floor.playerStartY, owner.groundLevelGrid[floor.playerStartX, floor.playerStartY]);
					}
					else
					{
						startPosition = owner.P(floor.playerStartDownX, floor.playerStartDownY, owner.groundLevelGrid[floor.playerStartDownX, floor.playerStartDownY]);
					}
					// Unity's transform.position returns a copy, so each axis is changed on a copy
					// and then assigned back. The height is raised by a fixed offset above the
					// ground point.
					newX = startPosition.x;
					positionForX = owner.player.transform.position;
					positionForX.x = newX;
					owner.player.transform.position = positionForX;
					newZ = startPosition.z;
					positionForZ = owner.player.transform.position;
					positionForZ.z = newZ;
					owner.player.transform.position = positionForZ;
					newY = startPosition.y + 6.9405f;
					positionForY = owner.player.transform.position;
					positionForY.y = newY;
					owner.player.transform.position = positionForY;
					owner.ConstructCorridorLights(floor);
					owner.SelectivelyDoCLights();
					owner.SelectivelyDoRoomLights();
					owner.LoadWorldItems();
					// Waypoints and the minimap are built last, after all floor geometry exists.
					owner.satanPathfinding.MakeAllWaypoints(floor, owner.dungeonOrigin);
					global::UnityScript.Lang.UnityRuntimeServices.Invoke(owner.minimap, "BuildMap", new object[1]
					{
						activeFloor
					}, typeof(MonoBehaviour));
					// The skybox is hidden only on floor number 0.
					owner.skyboxGO.SetActive(activeFloor.number != 0);
					owner.floorLoaded = true;
					// This marks the sequence finished, so later calls land in state 1 and return
					// false.
					YieldDefault(1);
					result = false;
					break;
				case 1:
					result = false;
					break;
				}
				return result;
			}
		}
	}

	/// <summary>
	/// Holds the parameters and owner for a new world, and hands out a fresh enumerator on each
	/// GetEnumerator call.
	/// </summary>
	[System.Serializable]
	internal sealed class NewWorldGenerator : GenericGenerator<WaitForEndOfFrame>
	{
		internal WorldParameters worldParameters;

		internal WorldFunctions owner;

		public NewWorldGenerator(WorldParameters worldParameters, WorldFunctions self_)
		{
			this.worldParameters = worldParameters;
			owner = self_;
		}

		public override IEnumerator<WaitForEndOfFrame> GetEnumerator()
		{
			return new NewWorldEnumerator(worldParameters, owner);
		}

		[System.Serializable]
		internal sealed class NewWorldEnumerator : GenericGeneratorEnumerator<WaitForEndOfFrame>, IEnumerator
		{
			internal World world;

			internal WorldParameters worldParameters;

			internal WorldFunctions owner;

			public NewWorldEnumerator(WorldParameters worldParameters, WorldFunctions self_)
			{
				this.worldParameters = worldParameters;
				owner = self_;
			}

			public override bool MoveNext()
			{
				switch (_state)
				{
				// Clears floorLoaded, builds a world with an empty floor list, and pushes whatever
				// owner.generatedFloor holds after generating floor 0.
				default:
					owner.floorLoaded = false;
					world = new World();
					world.parameters = worldParameters;
					world.floors = new global::UnityScript.Lang.Array();
					owner.GenerateNewFloor(worldParameters, 0, 0);
					world.floors.Push(owner.generatedFloor);
					return Yield(2, new WaitForEndOfFrame());
				case 2:
					// After waiting one frame, loading the new world continues as a separate
					// coroutine on the owner.
					owner.StartCoroutine_Auto(owner.LoadWorld(world));
					YieldDefault(1);
					return false;
				case 1:
					return false;
				}
			}
		}
	}
}

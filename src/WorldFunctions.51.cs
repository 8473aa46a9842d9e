/*
 * Clears the previous floor and builds the player's current floor over several frames, and sets up
 * a fresh world before handing it to LoadWorld. The floor loader's MoveNext runs one numbered
 * state per call, yields, and resumes at the next state, so the scene is built in stages. Stages
 * share work fields such as cno (the floor being built) and cnp (the start point), and each stage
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
	internal sealed partial class uz : GenericGenerator<YieldInstruction>
	{
		internal bool cnz;

		internal WorldFunctions coa;

		public uz(bool up, WorldFunctions self_)
		{
			cnz = up;
			coa = self_;
		}

		public override IEnumerator<YieldInstruction> GetEnumerator()
		{
			return new va(cnz, coa);
		}

		[System.Serializable]
		internal sealed partial class va : GenericGeneratorEnumerator<YieldInstruction>, IEnumerator
		{
			internal Floor cno;

			internal Vector3 cnp;

			internal int cnq;

			internal int cnr;

			internal int cns;

			internal float cnt;

			internal Vector3 cnu;

			internal float cnv;

			internal Vector3 cnw;

			internal float cnx;

			internal Vector3 cny;

			internal bool cnz;

			internal WorldFunctions coa;

			public va(bool up, WorldFunctions self_)
			{
				cnz = up;
				coa = self_;
			}

			/// <summary>
			/// Each call runs the block for the current state, queues a yield that names the next
			/// state, and returns true, until the final stage ends the sequence.
			/// </summary>
			public override bool MoveNext()
			{
				bool up;
				switch (_state)
				{
				// The first call resets the per-load fields, so a reused enumerator does not keep
				// the last floor or start point.
				default:
					cno = null;
					cnp = default(Vector3);
					bossroomCollapseStage = 0;
					activeChallengeRoomIndex = -1;
					// Positions are written back only when a floor was active, so on the first
					// load there is nothing to save.
					if (activeFloor != null && !object.ReferenceEquals(activeFloor, null))
					{
						coa.WriteWOIPositions();
						coa.WriteNMEPositions();
					}
					coa.ClearOutGOs();
					coa.ClearOutWorldEnemies();
					// When cnz is set and the character's floor is above 0, the entry one below is
					// dropped from the world. For example, at floor 3, floors[2] becomes null and
					// activeFloor is cleared.
					if (cnz && global::Boo.Lang.Runtime.RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", (global::UnityScript.Lang.UnityRuntimeServices.GetProperty(global::UnityScript.Lang.UnityRuntimeServices.GetProperty(coa.characterData, "activeCharacter"), "floor")), (0))))
					{
						activeWorld.floors[global::Boo.Lang.Runtime.RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Subtraction", (global::UnityScript.Lang.UnityRuntimeServices.GetProperty(global::UnityScript.Lang.UnityRuntimeServices.GetProperty(coa.characterData, "activeCharacter"), "floor")), (1)))] = null;
						activeFloor = null;
					}
					GC.Collect();
					// Unused assets are unloaded after the collection, and loading resumes in
					// state 2 once that finishes.
					up = Yield(2, (YieldInstruction)Resources.UnloadUnusedAssets());
					break;
				case 2:
					GC.Collect();
					up = Yield(3, (YieldInstruction)new WaitForEndOfFrame());
					break;
				case 3:
					global::UnityScript.Lang.UnityRuntimeServices.Invoke(coa.globalGameControls, "IncLoadingDots", new object[0], typeof(MonoBehaviour));
					coa.unspawnedMarkers = new global::UnityScript.Lang.Array();
					// The floor index is read from the character through late-bound property
					// lookups, and the value is coerced if the array holds something other than a
					// Floor.
					object floorValue = activeWorld.floors[Mathf.Max(RuntimeServices.UnboxInt32(global::UnityScript.Lang.UnityRuntimeServices.GetProperty(global::UnityScript.Lang.UnityRuntimeServices.GetProperty(coa.characterData, "activeCharacter"), "floor")), 0)];
					if (!(floorValue is Floor))
					{
						floorValue = RuntimeServices.Coerce(floorValue, typeof(Floor));
					}
					cno = (Floor)floorValue;
					// The floor is built from the generator's grids and lists, so a floor kept from an
					// earlier visit or a save has them made again from its seed.
					if (cno != coa.generatedFloor) coa.GenerateNewFloor(activeWorld.parameters, cno.number, cno.seed);
					coa.mapSpawnedThisFloor = false;
					activeFloor = cno;
					coa.ConstructFloorBoxesAndPits(cno);
					coa.floorMaker.Set(cno, 10);
					// The height grid matches the floor grid's dimensions, so a 64 by 48 grid
					// gives a 64 by 48 height grid.
					coa.heightGrid = (int[,])System.Array.CreateInstance(typeof(int), new int[2]
					{
						cno.grid.GetLength(0),
						cno.grid.GetLength(1)
					});
					coa.ConstructPerimeters(cno, activeWorld.parameters);
					up = Yield(4, (YieldInstruction)new WaitForEndOfFrame());
					break;
				case 4:
					global::UnityScript.Lang.UnityRuntimeServices.Invoke(coa.globalGameControls, "IncLoadingDots", new object[0], typeof(MonoBehaviour));
					// The array holds one slot per room and is allocated before the loop that
					// builds the rooms.
					coa.skullReloadStationsByRoom = new GameObject[global::UnityScript.Lang.Extensions.get_length(cno.rooms)];
					for (cnq = 0; cnq < global::UnityScript.Lang.Extensions.get_length(cno.rooms); cnq++)
					{
						coa.ConstructRoom(cno, cno.rooms[cnq]);
					}
					// typeIndex selects the extras. Type 0 gets mosses and cobwebs but no upper
					// walls. Type 1 gets upper walls only. Type 2 gets upper walls, paintings,
					// mosses and cobwebs.
					if (cno.typeIndex > 0)
					{
						coa.ConstructUpperWalls(cno);
						if (cno.typeIndex == 2)
						{
							coa.ConstructAllPaintings(cno);
						}
					}
					if (cno.typeIndex != 1)
					{
						coa.ConstructAllMosses();
						coa.ConstructAllExtraCobwebs(cno);
					}
					coa.ConstructAllCockroaches();
					up = Yield(5, (YieldInstruction)new WaitForEndOfFrame());
					break;
				case 5:
					global::UnityScript.Lang.UnityRuntimeServices.Invoke(coa.globalGameControls, "IncLoadingDots", new object[0], typeof(MonoBehaviour));
					coa.ConstructAllRoofBeams(cno);
					coa.ConstructCodeScroll(cno);
					coa.ConstructRoomWalls(cno);
					coa.ConstructOuterWalls(cno);
					up = Yield(6, (YieldInstruction)new WaitForEndOfFrame());
					break;
				case 6:
					global::UnityScript.Lang.UnityRuntimeServices.Invoke(coa.globalGameControls, "IncLoadingDots", new object[0], typeof(MonoBehaviour));
					for (cnr = 0; cnr < global::UnityScript.Lang.Extensions.get_length(cno.corridors); cnr++)
					{
						coa.ConstructCorridor(cno, cno.corridors[cnr]);
					}
					// Each stored spike row is unboxed as a Vector4 from the untyped array.
					for (cns = 0; cns < coa.spikesTileRows.length; cns++)
					{
						coa.ConstructSpikesTileRow((Vector4)coa.spikesTileRows[cns]);
					}
					coa.ConstructSavegameConsole(cno);
					coa.ConstructItemHatch(cno);
					up = Yield(7, (YieldInstruction)new WaitForEndOfFrame());
					break;
				case 7:
					global::UnityScript.Lang.UnityRuntimeServices.Invoke(coa.globalGameControls, "IncLoadingDots", new object[0], typeof(MonoBehaviour));
					// cnz selects which start point is used, playerStart or playerStartDown, and
					// its ground level comes from groundLevelGrid at that cell.
					if (cnz)
					{
						cnp = coa.P(cno.playerStartX, cno.playerStartY, coa.groundLevelGrid[cno.playerStartX, cno.playerStartY]);
					}
					else
					{
						cnp = coa.P(cno.playerStartDownX, cno.playerStartDownY, coa.groundLevelGrid[cno.playerStartDownX, cno.playerStartDownY]);
					}
					// Unity's transform.position returns a copy, so each axis is changed on a copy
					// and then assigned back. The height is raised by a fixed offset above the
					// ground point.
					cnt = cnp.x;
					cnu = coa.player.transform.position;
					cnu.x = cnt;
					coa.player.transform.position = cnu;
					cnv = cnp.z;
					cnw = coa.player.transform.position;
					cnw.z = cnv;
					coa.player.transform.position = cnw;
					cnx = cnp.y + 6.9405f;
					cny = coa.player.transform.position;
					cny.y = cnx;
					coa.player.transform.position = cny;
					coa.ConstructCorridorLights(cno);
					coa.SelectivelyDoCLights();
					coa.SelectivelyDoRoomLights();
					coa.LoadWorldItems();
					// Waypoints and the minimap are built last, after all floor geometry exists.
					coa.satanPathfinding.MakeAllWaypoints(cno, coa.dungeonOrigin);
					global::UnityScript.Lang.UnityRuntimeServices.Invoke(coa.minimap, "BuildMap", new object[1]
					{
						activeFloor
					}, typeof(MonoBehaviour));
					// The skybox is hidden only on floor number 0.
					coa.skyboxGO.SetActive(activeFloor.number != 0);
					coa.floorLoaded = true;
					// This marks the sequence finished, so later calls land in state 1 and return
					// false.
					YieldDefault(1);
					up = false;
					break;
				case 1:
					up = false;
					break;
				}
				return up;
			}
		}
	}

	/// <summary>
	/// Holds the parameters and owner for a new world, and hands out a fresh enumerator on each
	/// GetEnumerator call.
	/// </summary>
	[System.Serializable]
	internal sealed class vb : GenericGenerator<WaitForEndOfFrame>
	{
		internal WorldParameters worldParameters;

		internal WorldFunctions owner;

		public vb(WorldParameters worldParameters, WorldFunctions self_)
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

/*
 * Runs the live behaviour of the active floor: challenge rooms, the brazier-driven secret
 * entrance, periodic light culling and enemy spawning near the player, and minimap charting. Awake
 * caches sibling components, and SetWorldArrays and SetNMEArrays inject the shared arrays. Update
 * drives the per-frame work only after floorLoaded is set and the global controls report an
 * in-game, randomly generated world. A challenge room moves from StartChallengeRoom (doors closed,
 * enemies counted) to OpenChallengeRoom. It gets there either through DecreaseChallengeRoomNMEs
 * reaching zero or through the failsafe timer. The static activeWorld, activeFloor and
 * challenge-room fields are shared by every instance.
 */
using System;
using System.Collections;
using UnityEngine;
using Array = UnityScript.Lang.Array;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public partial class WorldFunctions : MonoBehaviour
{
	public float roomLightsBaseRange = 600;
	
	public Texture2D[] magicMossSuperalphas;
	public Renderer magicMossMotherRenderer;
	public Renderer magicMossMotherRendererMM;
	public Renderer magicMossMotherRendererSmall;
	public GameObject magicMossPrefab;
	public GameObject magicMossPrefabMM;
	public GameObject magicMossPrefabSmall;
	
	MaterialPropertyBlock[] magicMossReferenceMPBs;
	Array currentMagicMosses;
	Array currentCockroaches;
	Array currentExtraCobwebs;
	
	public int corridorSystemRecursionLimit = 15;
	
	public GameObject worldLights;
	public FloorMaker floorMaker;
	
	/// <summary>
	/// Static, so every WorldFunctions instance and any other caller reads the same world;
	/// NonSerialized keeps it out of Unity's saved data.
	/// </summary>
	[NonSerialized]
	public static World activeWorld;
	[NonSerialized]
	public static Floor activeFloor;
	CharacterData characterData;
	WorldArrays worldArrays;
	GlobalGameControls globalGameControls;
	EnemyFunctions enemyFunctions;
	EnemyArrays enemyArrays;
	ItemFunctions itemFunctions;
	Minimap minimap;
	Pathfinding pathfinding;
	[NonSerialized]
	public static int bossroomCollapseStage;
	public SatanPathfinding satanPathfinding;
	public GameObject worldEnemies;
	public GameObject worldGeometry;
	public GameObject perimeterBoxes;
	public GameObject floorBoxes;
	public GameObject roomCollider;
	public GameObject corridorLightCollider;
	public Transform dungeonOrigin;
	
	public GameObject player;
	public Transform roomColliders;
	public Transform corridorColliders;
	public Transform corridorLights;
	public Transform roomArchitecture;
	public Transform rooms;
	public Transform corridors;
	public Transform worldItemObjects;
	
	//DEBUG WORLD
	public GameObject testSquare;
	public GameObject testSquare2;
	public GameObject testSquare3;
	public RoomType hightlight;
	public RoomType hightlight2;
	public RoomType hightlight3;
	public bool hightlightsOn;
	public Color highlightColor1;
	public Color highlightColor2;
	public Color highlightColor3;
	public Color highlightColor4;
	
	Room activeRoom;
	Corridor activeCorridor;
	public Transform playerTransform; 
	GameObject activeSecretEntrance;
	public int[] currentSecretCode;
	
	[NonSerialized]
	public static int activeChallengeRoomIndex;
	[NonSerialized]
	public static int currentChallengeRoomNMEsAlive;
	/// <summary>
	/// True while a ChallengeRoomFailsafeTimer loop is live; OpenChallengeRoom clears it, which
	/// both stops the loop and stops the timer from opening the room a second time.
	/// </summary>
	bool cRFTRunning;
	
	/// <summary>
	/// Needs activeWorld to be assigned first; with it null the member access throws.
	/// </summary>
	public virtual int GetDepthBracket ()
	{
		return activeWorld.parameters.depthBracket;
	}
	
	/// <summary>
	/// Looks up the listed components on this same GameObject; worldArrays and enemyArrays are not
	/// fetched here and arrive through SetWorldArrays and SetNMEArrays instead.
	/// </summary>
	public virtual void Awake()
	{
		enemyFunctions = (EnemyFunctions)GetComponent(typeof(EnemyFunctions)); 
		itemFunctions = (ItemFunctions)GetComponent(typeof(ItemFunctions));
		globalGameControls = (GlobalGameControls)GetComponent(typeof(GlobalGameControls));
		characterData = (CharacterData)GetComponent(typeof(CharacterData));
		minimap = (Minimap)GetComponent(typeof(Minimap));
		pathfinding = (Pathfinding)GetComponent(typeof(Pathfinding));
	}
	
	
	
	
	
	/// <summary>
	/// Starting above zero lets the first Update pass the interval check at once whenever the
	/// configured interval is below 0.4 seconds.
	/// </summary>
	float lightCullingTickCounter = 0.4f;
	Vector3 previousPlayerPosition = Vector3.zero;
	float previousPlayerEulerY;
	float spawnCullingTickCounter = 0.4f;
	Vector3 previousSpawnPlayerPosition = Vector3.zero;
	
	public virtual void Initialize()
	{
		SetRoomDetailTypeRates ();
	}
	
	
	public virtual void SetNMEArrays (EnemyArrays eA){enemyArrays=eA;}
	public virtual void SetWorldArrays (WorldArrays wA){worldArrays=wA;}
	public virtual void SetPlayerPosition (Vector3 pos){player.transform.position = pos;}
	public virtual Vector3 GetPlayerPosition (){return player.transform.position;}
	/// <summary>
	/// Starts the entrance's Open coroutine on this component, plays its audio only if an
	/// AudioSource exists, records the open state on the floor, and marks the switch object as
	/// used. secretSwitch.x picks the room and secretSwitch.y the world object within it.
	/// </summary>
	public virtual void OpenSecretEntrance()
	{
		StartCoroutine(((SecretEntranceBaseScript)activeSecretEntrance.GetComponent(typeof(SecretEntranceBaseScript))).Open());
		if (activeSecretEntrance.audio) activeSecretEntrance.audio.Play();
		activeFloor.secretEntranceOpen = true;
		RuntimeServices.SetProperty(activeFloor.rooms[(int)(activeFloor.secretSwitch.x)].worldObjectInstances[(int)(activeFloor.secretSwitch.y)], "used", true);
		UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(globalGameControls, "messageText"), "SpawnNoticeText", new object[] { "YOU HEAR THE SOUNDS OF MACHINERY.", 130 }, typeof(MonoBehaviour));
	}
	
	/// <summary>
	/// Counts one more lit brazier. With brazierAmount 3, the first two calls show "1 OF 3." and "2
	/// OF 3."; the third reaches 3 &gt;= 3 and opens the secret entrance instead of showing a
	/// count.
	/// </summary>
	public virtual void LightBrazier()
	{
		activeFloor.braziersLit = activeFloor.braziersLit + 1;
		if (activeFloor.braziersLit >= activeFloor.brazierAmount)
		{
			OpenSecretEntrance();
			//send message OPEN THE SECRET ENTRANCE
		}
		else
		{
			//send message " x OF y"
			UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(globalGameControls, "messageText"), "SpawnNoticeText", new object[] { RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition((object)activeFloor.braziersLit, " OF "), (object)activeFloor.brazierAmount), "."), 130 }, typeof(MonoBehaviour));
		}
	}
	
	/// <summary>
	/// Level 2 marks the room as already opened, so repeated calls after the first do nothing. The
	/// first call reports the win, stops the failsafe timer through cRFTRunning, and sends Open to
	/// every connected script. activeChallengeRoomIndex is left as is.
	/// </summary>
	public virtual void OpenChallengeRoom()
	{
		if (activeChallengeRoomIndex < 0) return;
		Room dcRoom = (Room)activeFloor.rooms[activeChallengeRoomIndex];
		if (dcRoom.challengeRoomLevel == 2) return; //handle multiple calls required because of shenanigans 
		UnityRuntimeServices.Invoke(characterData, "SetChallengeWon", new object[0], typeof(MonoBehaviour));
		dcRoom.challengeRoomLevel = 2;
		cRFTRunning = false;
		for (int q=0; q<dcRoom.connectedScripts.Length; q++) UnityRuntimeServices.Invoke(dcRoom.connectedScripts[q], "Open", new object[0], typeof(MonoBehaviour));
	}
	
	/// <summary>
	/// Fallback that opens the room after about 240 seconds of accumulated frame time, in case the
	/// kill count never reaches zero. A second start while one is running exits at once.
	/// </summary>
	public virtual IEnumerator ChallengeRoomFailsafeTimer ()
	{
		if (cRFTRunning) yield break;
		cRFTRunning = true;
		float timeOut = 0;
		while (!(timeOut >= 240) && cRFTRunning)
		{
			yield return new WaitForEndOfFrame();
			timeOut += Time.deltaTime;
		}
		// Reached also when OpenChallengeRoom cleared the flag mid-wait; returning here avoids a
		// redundant open.
		if (!cRFTRunning) yield break;
		OpenChallengeRoom();
	}
	
	
	
	/// <summary>
	/// Entering the room already recorded as active does nothing. Because OpenChallengeRoom does
	/// not reset the index, a finished room is not restarted on re-entry.
	/// </summary>
	public virtual void StartChallengeRoom (int index)
	{
		if (activeChallengeRoomIndex == index) return;
		UnityRuntimeServices.Invoke(characterData, "TriggerQuest", new object[] { 3 }, typeof(MonoBehaviour));
		activeChallengeRoomIndex = index;
		Room dcRoom = (Room)activeFloor.rooms[activeChallengeRoomIndex];
		
		// Doors and other connected scripts are closed before the enemies are counted, and the
		// failsafe timer starts at the same time.
		for (int q=0; q<dcRoom.connectedScripts.Length; q++) UnityRuntimeServices.Invoke(dcRoom.connectedScripts[q], "Close", new object[0], typeof(MonoBehaviour));
		StartCoroutine(ChallengeRoomFailsafeTimer());
		
		int tally = 0;
		Vector3 ng = new Vector3();
		
		// Counts only markers with a live, spawned enemy object. Markers without an instance or
		// already dead are skipped.
		for (int q=0; q<dcRoom.worldNMEMarkers.length; q++)
		{
			if (!RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(dcRoom.worldNMEMarkers[q], "nMEInstance"))) continue;
			if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(dcRoom.worldNMEMarkers[q], "dead"))) continue;
			if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(dcRoom.worldNMEMarkers[q], "nMEInstance"), "gameObject")))
			{
				ng = WorldToGrid((Vector3)UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(dcRoom.worldNMEMarkers[q], "nMEInstance"), "gameObject"), "transform"), "position"));
					
				// The enemy qualifies when its height is below the dungeon origin plus 100, or the
				// room allows casual upper access, or its typeIndex is 9 through 12. This if
				// governs only the bounds check that follows.
				if ((RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(dcRoom.worldNMEMarkers[q], "nMEInstance"), "gameObject"), "transform"), "position"), "y") , dungeonOrigin.transform.position.y + UnityBuiltins.parseFloat(100)))) || dcRoom.detailType.canHaveCasualUpperAccess || (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual", UnityRuntimeServices.GetProperty(dcRoom.worldNMEMarkers[q], "typeIndex"), 9)) && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", UnityRuntimeServices.GetProperty(dcRoom.worldNMEMarkers[q], "typeIndex"), 12))))
				if (ng.x >= dcRoom.originX && ng.x < dcRoom.originX + dcRoom.sizeX && ng.y >= dcRoom.originY && ng.y < dcRoom.originY + dcRoom.sizeY)
				{
					//if nme is currently in the 3d world && is on the level as the crm it counts towards CR
					RuntimeServices.SetProperty(UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(dcRoom.worldNMEMarkers[q], "nMEInstance"), "gameObject"), "GetComponent", new object[] { typeof(EnemyGeneralBehaviour) }, typeof(MonoBehaviour)), "isChallengeRoomNME", true);
					// Each counted enemy is flagged and given the room index, so its behaviour is
					// tied to this challenge.
					RuntimeServices.SetProperty(UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(dcRoom.worldNMEMarkers[q], "nMEInstance"), "gameObject"), "GetComponent", new object[] { typeof(EnemyGeneralBehaviour) }, typeof(MonoBehaviour)), "challengeRoomIndex", activeChallengeRoomIndex);
					tally++;
				}
			}
		}
		currentChallengeRoomNMEsAlive = tally;
		// A room whose enemies are all gone, or that had none in range, opens immediately instead
		// of waiting for the failsafe.
		if (currentChallengeRoomNMEsAlive == 0) OpenChallengeRoom();
	}
	
	/// <summary>
	/// Only counts while the room is at level 1; once OpenChallengeRoom has set it to 2, further
	/// deaths leave the counter untouched.
	/// </summary>
	public virtual void DecreaseChallengeRoomNMEs (){
		if (((Room)activeFloor.rooms[activeChallengeRoomIndex]).challengeRoomLevel != 1) return;
		currentChallengeRoomNMEsAlive -=1;
		if (currentChallengeRoomNMEsAlive == 0) OpenChallengeRoom();
	}
	
	/// <summary>
	/// Collects the EnemyGeneralBehaviour of every born, living, instantiated enemy in the room
	/// containing worldPos, excluding notThis. The result is empty when that tile's grid value is
	/// not 3, the value for which indexGrid is read as a room index.
	/// </summary>
	public virtual Array GetEGBsInSameRoom (Vector3 worldPos, EnemyGeneralBehaviour notThis)
	{
		Array a = new Array();
		Vector3 gridPos = WorldToGrid(worldPos);
		if (activeFloor.grid[(int)(gridPos.x), (int)(gridPos.y)] != 3) return a;
		int index = (int)(activeFloor.indexGrid[(int)(gridPos.x), (int)(gridPos.y)]);
		Room room = (Room)(activeFloor.rooms[index]);
		for (int i=0; i<room.worldNMEMarkers.length; i++)
		{
			if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(room.worldNMEMarkers[i], "dead"))) continue;
			if (!RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(room.worldNMEMarkers[i], "born"))) continue;
			if (!RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(room.worldNMEMarkers[i], "nMEInstance"), "gameObject"))) continue; 
			// notThis is matched either by its GameObject or by its component; a match only prints
			// and is not added.
			if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(room.worldNMEMarkers[i], "nMEInstance"), "gameObject"), notThis.gameObject)) print("WHY"); 
			else if (RuntimeServices.EqualityOperator(UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(room.worldNMEMarkers[i], "nMEInstance"), "gameObject"), "GetComponent", new object[] { typeof(EnemyGeneralBehaviour) }, typeof(MonoBehaviour)), notThis)) print ("HOW");
			else a.Push(UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(room.worldNMEMarkers[i], "nMEInstance"), "gameObject"), "GetComponent", new object[] { typeof(EnemyGeneralBehaviour) }, typeof(MonoBehaviour)));
		}
		return a;
	}
	
	/// <summary>
	/// Compares only the indexGrid values at the two tiles; the tile kind in grid is not checked.
	/// </summary>
	public virtual bool IsInSameRoom (Vector3 targetPos, Vector3 thisPos)
	{
		Vector3 tg = WorldToGrid(targetPos);
		Vector3 tt = WorldToGrid(thisPos);
		return activeFloor.indexGrid[(int)(tg.x), (int)(tg.y)] == activeFloor.indexGrid[(int)(tt.x),(int)(tt.y)];
	}
	
	/// <summary>
	/// Three jobs share the guard: light culling on its own interval, enemy spawning on another,
	/// and minimap charting whenever the player transform has changed.
	/// </summary>
	public virtual void Update()
	{
		if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(globalGameControls, "generateRandomWorld")) && floorLoaded && RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(globalGameControls, "inGameControls")))
		{
			if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", lightCullingTickCounter, UnityRuntimeServices.GetProperty(globalGameControls, "lightCullingInterval"))))
			{
				// Lights are recomputed only if the player moved or turned since the last
				// recompute; otherwise the tick just resets the counter.
				if (playerTransform.position != previousPlayerPosition || playerTransform.eulerAngles.y != previousPlayerEulerY)
				{
					SelectivelyDoLights();
					previousPlayerPosition = playerTransform.position;
					previousPlayerEulerY = playerTransform.eulerAngles.y;
				}
				lightCullingTickCounter = 0;
			}
			else
				lightCullingTickCounter += Time.deltaTime;
			
			// Once the counter exceeds spawnCullingInterval, markers are re-evaluated on each pass
			// in which the player has moved since the previous evaluation.
			if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", spawnCullingTickCounter, UnityRuntimeServices.GetProperty(globalGameControls, "spawnCullingInterval"))))
			{
				if (playerTransform.position != previousSpawnPlayerPosition)
				{
					if (unspawnedMarkers.length > 0) SelectivelyDoNMEMarkers();
					previousSpawnPlayerPosition = playerTransform.position;
				}
			}
			else
				spawnCullingTickCounter += Time.deltaTime;
			
			if (playerTransform.hasChanged)
			{
				// pGP.z distinguishes levels. At z of 0 or below the tile is always charted. Above
				// that it is charted only on grid value 6 or on a room tile whose detail type
				// allows casual upper access.
				pGP = PlayerGridPos();
				playerRCIndex = activeFloor.indexGrid[(int)(pGP.x),(int)(pGP.y)];
				if (!(pGP.z > 0)) UnityRuntimeServices.Invoke(minimap, "ChartMapTile", new object[] { pGP.x, pGP.y, activeFloor, false }, typeof(MonoBehaviour));
				else if (activeFloor.grid[(int)(pGP.x), (int)(pGP.y)] == 6) UnityRuntimeServices.Invoke(minimap, "ChartMapTile", new object[] { pGP.x, pGP.y, activeFloor, false }, typeof(MonoBehaviour));
				else if (activeFloor.grid[(int)(pGP.x), (int)(pGP.y)] == 3 && ((Room)activeFloor.rooms[playerRCIndex]).detailType.canHaveCasualUpperAccess) UnityRuntimeServices.Invoke(minimap, "ChartMapTile", new object[] { pGP.x, pGP.y, activeFloor, false }, typeof(MonoBehaviour));
				// The indicator gets the player position in the dungeon origin's local space plus
				// its yaw.
				UnityRuntimeServices.Invoke(minimap, "UpdateIndicator", new object[] { dungeonOrigin.InverseTransformPoint(playerTransform.position), playerTransform.eulerAngles.y }, typeof(MonoBehaviour));	
			}
		}
	}
	
	
	//LIGHT CULLING
	int playerRCIndex;
	
	/// <summary>
	/// Enemy markers not yet in the scene; SelectivelyDoNMEMarkers removes each one it spawns, and
	/// Update skips the scan when none remain.
	/// </summary>
	Array unspawnedMarkers;
	
	/// <summary>
	/// Corridor lights are handled before room lights on every culling pass.
	/// </summary>
	public virtual void SelectivelyDoLights()
	{
		SelectivelyDoCLights();
		SelectivelyDoRoomLights();
	}
	
	/// <summary>
	/// Scratch value reused by the spawn scan to hold the squared marker-to-player distance.
	/// </summary>
	float sqrLightDistance;
	/// <summary>
	/// Layer mask passed to the spawn line-of-sight raycast.
	/// </summary>
	int lightRayLayerMask = 33554944;
	RaycastHit lightRayHit;
	
	/// <summary>
	/// Walks the pending markers and spawns those close enough or in view. A born, living marker
	/// gets SpawnBorn, a born dead one SpawnCorpse, and an unborn one CreateAndSpawn.
	/// </summary>
	public virtual void SelectivelyDoNMEMarkers()
	{
		for (int q=0; q<unspawnedMarkers.length; q++)
		{
			// Markers belonging to a room (roomIndex above 0) are skipped while that room is
			// inactive; roomIndex 0 or below is never skipped here.
			if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty(unspawnedMarkers[q], "roomIndex"), 0)) && !RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(((Room)activeFloor.rooms[RuntimeServices.UnboxInt32(UnityRuntimeServices.GetProperty(unspawnedMarkers[q], "roomIndex"))]), "active"))) continue;
			sqrLightDistance = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(unspawnedMarkers[q], "position"), playerTransform.position), "sqrMagnitude"));
			// Squared distances avoid a square root. With nmeSpawnInvisDistance 50, any marker
			// under 2500 squared units away spawns without a visibility test.
			if (sqrLightDistance < Mathf.Pow(RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(globalGameControls, "nmeSpawnInvisDistance")), 2))
			{
				if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(unspawnedMarkers[q], "born")))
						if (!RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(unspawnedMarkers[q], "dead"))) UnityRuntimeServices.Invoke(enemyFunctions, "SpawnBorn", new object[] { unspawnedMarkers[q] }, typeof(MonoBehaviour));
						else UnityRuntimeServices.Invoke(enemyFunctions, "SpawnCorpse", new object[] { unspawnedMarkers[q] }, typeof(MonoBehaviour));
				else UnityRuntimeServices.Invoke(enemyFunctions, "CreateAndSpawn", new object[] { unspawnedMarkers[q] }, typeof(MonoBehaviour));
				((CollectionBase)unspawnedMarkers).RemoveAt(q);
				// Stepping back after RemoveAt keeps the element that shifted into slot q from
				// being skipped.
				q--;
			}
			else if (sqrLightDistance < Mathf.Pow(RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(globalGameControls, "nmeSpawnDistance")), 2) && Physics.Raycast((Vector3)UnityRuntimeServices.GetProperty(unspawnedMarkers[q], "position"),(Vector3)UnityRuntimeServices.GetProperty(RuntimeServices.InvokeBinaryOperator("op_Subtraction", playerTransform.position, UnityRuntimeServices.GetProperty(unspawnedMarkers[q], "position")), "normalized"), out lightRayHit, RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(globalGameControls, "nmeSpawnDistance")), lightRayLayerMask) && lightRayHit.transform.gameObject.layer == 9)
			{
				if (RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(unspawnedMarkers[q], "born")))
						if (!RuntimeServices.ToBool(UnityRuntimeServices.GetProperty(unspawnedMarkers[q], "dead"))) UnityRuntimeServices.Invoke(enemyFunctions, "SpawnBorn", new object[] { unspawnedMarkers[q] }, typeof(MonoBehaviour));						
						else UnityRuntimeServices.Invoke(enemyFunctions, "SpawnCorpse", new object[] { unspawnedMarkers[q] }, typeof(MonoBehaviour));
				else UnityRuntimeServices.Invoke(enemyFunctions, "CreateAndSpawn", new object[] { unspawnedMarkers[q] }, typeof(MonoBehaviour));
				((CollectionBase)unspawnedMarkers).RemoveAt(q);
				q--;
			}
		}
	}
	
	//LIGHT CULLING
	
	float cLInvisDistMulti = 1;
	Vector4[] closestEntrances;
	Vector3 entrancePosition;
	
	public GameObject skyboxGO;
	bool floorGenerated;
	public bool floorLoaded;
	public bool mapSpawnedThisFloor;
	
	
	// ROOM GENERATOR
	
	int[,] heightGrid;
	int validFloorMaxRetries = 200;
	int validFloorRetries = 1;
	
	public GameObject cockroachForTilePrefab;
	public GameObject itemHatchHintCollPrefab;
	public Transform additionalLightCullingColls;
	public GameObject lightCullingBoxGenericPrefab;
	public GameObject lightCullingWallNPrefab;
	public GameObject emptyGO;
	
	//Cellblock
	
	Vector3 cellBlockLightDisplacement = new Vector3(8, 0, 50);
	public GameObject[] skullReloadStationsByRoom;
	Vector3[] cellBlockLargeLightPosis = new Vector3[]{new Vector3(108.07f,50,270),new Vector3(208.111f,150,270)};
	Vector2[] cellBlockLongNLightGridPosis = new Vector2[]{new Vector2(1,0), new Vector2(1,3)}; 
	Vector2[] cellBlockLongWLightGridPosis = new Vector2[]{new Vector2(1,0), new Vector2(3,1)};
	
	/// <summary>
	/// Player grid position from PlayerGridPos; x and y index the floor grids, and z is the level
	/// test Update uses for charting.
	/// </summary>
	Vector3 pGP;
	float wallCollidersThicknessMulti = 1.35f;
	public RoomDetailType[] artSecRoomDetailTypes;
	int currentOrientation;
	
	
	//ART SEC STUFF
	
	public GameObject[] codeScrollPrefabs;
	Array currentPaintings;
	
	
	
	/// <summary>
	/// Index of the opposite direction for each entry of genDirs: 0 (+y) pairs with 2 (-y), and 1
	/// (+x) pairs with 3 (-x).
	/// </summary>
	int[] counterDirs = new int[]{2, 3, 0, 1};
	/// <summary>
	/// Four unit steps in the order +y, +x, -y, -x; genOris gives the matching rotation in degrees.
	/// </summary>
	Vector2[] genDirs = new Vector2[]{new Vector2(0, 1), new Vector2(1, 0), new Vector2(0, -1), new Vector2(-1, 0)};
	int[] genOris = new int[]{0, 90, 180, 270};
	
	public AnimationCurve outerRoomPriorityCurve;
	
	int[,] upperGrid;
	
	Array currentPowerWOIPosNeeded;
	Array currentPowerWOIPosOptional;
	Array currentMasterWOIPos;
	Array currentSecretSwitchPowerPos;
	bool connectedEnclaveToAnnex;
	int annexedRoomIndex = -1;
	bool secretSwitchInUse;
	int currentSecretEntranceZ;
	
	int[,] corridorSystemGrid;
	
	bool makeSpikesRoomSystemConditions;
	Array spikesTileRows;
	int[,] groundLevelGrid;
	int[,] slopeGrid;
	
	bool[,] invalidBomberTargetGrid;
	
	Vector3 currentQuestFacePosition;
	WorldObjectInstance questFaceWOI;
	bool currentIsQuestFaceFloor;
	
	Array tilesToClearInTheEnd;
	int maxOriginRetries = 300, entranceSideRerolls = 12;
	public Floor generatedFloor;
	
	int genRtr = 1, maxGenRtr = 1000;
	
	bool hasSecretPassageAlready;
	
	int[,] windowRows;
	
	Array roofBeamsToConstruct;
	int[,] noUpperWallGrid;
	bool rerollFloorGlobal;
	Vector4 setSecretEntranceLater;
	ushort[,] noRailGrid;
	
	Array currentSecretBookPositions;
	Vector4 currentCodeScrollPosition;
	Vector4 secretBookPosition;
	
	public bool doingBossRoom;
	
	bool[,] floorPlaneGrid;
	int[,] addEnvFeaturesGrid;
	
	int[,] mapTilesAux;
	
	int currentCopperKeyAmount;
	
	Vector2 smallMossCOMinMax = new Vector2(0.075f, 0.5f);
	
	int spikesRoomMasterSystemIndex = -1;
	bool usingDualGrid;
	bool[,] dualGrid;
	public AnimationCurve[] dualGridCurves;
	
	bool[] enclaverCorridorSystemsVisited;
	bool[] enclaverRoomSystemsVisited;
	int enclaverMaxRecursionDepth = 2;
	int enclaverDepth;
	bool enclaverStartedAtStairsUp;
	bool enclaverWorkedFine;
	Array primeSecretEntrancePositions;
	int currentRoomSystem;
	
	bool[] beenToRooms;
	int roomSystemsAmount;
	
	int[,] testGrid;
	int[,] testSystemGrid;
	int cSystemTileCount;
	int maxEntrances = 300;
	
	int currentSystemIndex;
	Array corridorSystemIndices;
	
	bool secretEntranceIsQuestFacePos;
	
	Vector3 currentItemHatchPos;

	/// <summary>
	/// Same four step vectors and order as genDirs.
	/// </summary>
	Vector2[] dirIncs = new Vector2[]{new Vector2(0, 1), new Vector2(1, 0), new Vector2(0, -1), new Vector2(-1, 0)};
	
	RoomDetailTypeRates[] roomDetailTypeRatesByFloorType;
	
	int[,] auxGrid;
	
	public GameObject boundsColliderPrefab;
	
	Vector3[] auxPosis;
	
	public GPVariants[] mageTypeWorksWithVariants;
	public Vector3[] genericNMEAmountByVariantBySizeBracket;
	
	public Int2D[] chasmsPatternsSmall;
	public Int2D[] chasmsPatternsLong;
	public Int2D[] chasmsPatternsLarge;
	
	public MasterRoomGenerator masterRoomGenerator;
	
	Vector2 dontPutLockedDoorHere = new Vector2(-1,-1);
	
	int cWVCounter;
	int cWVMax;
	
	bool[,] ancGrid;
	
	float objectBCrotationStep = 2;
	
	int objectMoveRetries = 300;
	float objectMoveStep = 5;
	
	int nMEMarkersAdded;
	
}

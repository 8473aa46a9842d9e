/*
 * Turns the grids and lists stored on this partial class into scene objects for one generated
 * floor, under the roomArchitecture, perimeterBoxes and additionalLightCullingColls parents. Each
 * Construct method reads positions from shared state such as groundLevelGrid, slopeGrid, upperGrid
 * and windowRows, or from per-floor lists, and passes cells to P before calling Instantiate.
 * ConstructOuterWalls walks the four padded edge rows and hands secret-passage cells to
 * GetSecretPassageGO. GetSecretPassageGO picks a box prefab, a rotation and an optional culling
 * collider from the cell's passage code. The grids must already be filled for the active floor
 * before any of these methods run.
 */
using UnityEngine;

public partial class WorldFunctions : MonoBehaviour
{
	/// <summary>
	/// Each entry is a Vector4: x and y give the grid cell, and z and w become the
	/// ConstraintsHolder constraints. An empty list returns early, so no empty parent object is
	/// created.
	/// </summary>
	public virtual void ConstructAllCockroaches ()
	{
		if (currentCockroaches.length == 0) {
			print("No cockroaches to construct.");
			return;
		}
		GameObject cockParent = new GameObject();
		cockParent.transform.parent = roomArchitecture;
		cockParent.name = "Cockroaches";
		GameObject cockroach;
		Vector3 cockPos;
		Vector4 qV;
		for (int k = 0; k < currentCockroaches.length; k++) {
			qV = (Vector4)currentCockroaches[k];
			// The x and y values are truncated to ints and index groundLevelGrid directly, so they
			// must lie inside the grid.
			cockPos = P((int)qV.x, (int)qV.y, groundLevelGrid[(int)qV.x, (int)qV.y]);
			cockroach = (GameObject)GameObject.Instantiate(cockroachForTilePrefab, cockPos, Quaternion.identity);
			cockroach.transform.parent = cockParent.transform;
			cockroach.name = "cockroach at " + qV.x + "," + qV.y;
			cockroach.GetComponent<ConstraintsHolder>().constraints = new Vector2(qV.z, qV.w);
		}
	}
	
	/// <summary>
	/// An empty list returns silently. Each entry is read dynamically: x and y give the cell, z
	/// gives the yaw in degrees, and w picks the prefab.
	/// </summary>
	public virtual void ConstructAllExtraCobwebs ( Floor floor )
	{
		if (currentExtraCobwebs.length == 0) return;
		GameObject a_cob;
		GameObject cobweb;
		Vector3 cobPos;
		GameObject cobParent;
		cobParent = new GameObject();
		cobParent.name = "Extra_Cobwebs";
		cobParent.transform.parent = roomArchitecture;
		cobParent.transform.localScale = Vector3.one;
		for (int k = 0; k < currentExtraCobwebs.length; k++) {
			dynamic cob = currentExtraCobwebs[k];
			// Cobweb prefabs begin at index 2 of addEnvFeaturePrefabs, so w = 0 selects index 2
			// and w = 1 selects index 3.
			a_cob = floor.type.addEnvFeaturePrefabs[(int)(2 + cob.w)];
			cobPos = P((int)cob.x, (int)cob.y, groundLevelGrid[(int)cob.x, (int)cob.y]);
			cobweb = (GameObject)GameObject.Instantiate(a_cob, cobPos, Quaternion.Euler(0, (float)cob.z, 0));
			cobweb.transform.parent = cobParent.transform;
		}
	}
	
	public virtual void ConstructAllMosses ()
	{
		if (currentMagicMosses.length == 0) {
			print("No mosses to construct.");
			return;
		}
		
		// One property block per moss is kept in this field, and each block is also handed to that
		// moss's MagicMossMaker. The array is reallocated on every call.
		magicMossReferenceMPBs = new MaterialPropertyBlock[currentMagicMosses.length];
		GameObject mossGO;
		Renderer mRenderer = magicMossMotherRenderer;
		GameObject mPrefab = magicMossPrefab;
		GameObject parent;
		parent = new GameObject();
		parent.name = "Magic_Mosses";
		parent.transform.parent = roomArchitecture;
		parent.transform.localScale = Vector3.one;
		for (int k = 0; k < currentMagicMosses.length; k++) {
			dynamic moss = currentMagicMosses[k];
			if ((bool)moss.isSmall) {
				mRenderer = magicMossMotherRendererSmall;
				mPrefab = magicMossPrefabSmall;
			} else if (activeFloor.typeIndex == 2) {
				mRenderer = magicMossMotherRendererMM;
				mPrefab = magicMossPrefabMM;
			} else {
				mRenderer = magicMossMotherRenderer;
				mPrefab = magicMossPrefab;
			}
			magicMossReferenceMPBs[k] = new MaterialPropertyBlock();
			// The block is first filled from the chosen mother renderer, so the per-moss textures
			// and tiling set below are layered over that renderer's existing properties.
			mRenderer.GetPropertyBlock(magicMossReferenceMPBs[k]);
			magicMossReferenceMPBs[k].SetTexture("_SupercutoffTex", magicMossSuperalphas[(int)moss.superalphaIndex]);
			magicMossReferenceMPBs[k].SetVector("_AlphaTex_ST", (Vector4)moss.uV);
			magicMossReferenceMPBs[k].SetVector("_Bump_ST", (Vector4)moss.uV);
			if ((bool)moss.isSmall) {
				magicMossReferenceMPBs[k].SetFloat("_StructCutoff", (float)moss.structTexCutoff);
				// The cutoff is normalised between smallMossCOMinMax.x and .y, then mapped
				// linearly from 0.9943 down to 0.99. For a cutoff exactly halfway, the result is
				// 0.9943 - 0.00215 = 0.99215. The range requires y to differ from x.
				magicMossReferenceMPBs[k].SetFloat("_Distance", (float)(0.9943f - 0.0043f * ((moss.structTexCutoff - smallMossCOMinMax.x) / (smallMossCOMinMax.y - smallMossCOMinMax.x))));
			}
			mossGO = (GameObject)GameObject.Instantiate(mPrefab, (Vector3)moss.position, (Quaternion)moss.rotation);
			mossGO.name = "MagicMoss_" + k;
			mossGO.transform.parent = parent.transform;
			if ((bool)moss.isSmall) {
				// Small mosses have their local scale set to one after parenting, so they take the
				// parent's unit scale.
				mossGO.transform.localScale = Vector3.one;
				mossGO.name = "MagicMoss_" + k + "_(small)";
			}
			mossGO.GetComponent<MagicMossMaker>().Set((float)moss.subRotation, magicMossReferenceMPBs[k]);
		}
		return;
	}
	
	/// <summary>
	/// r.x and r.y give the start cell, r.z the direction code for DirectionIncs, and r.w the
	/// number of tiles. The spike prefab always comes from floor type 1, whatever the active floor
	/// is.
	/// </summary>
	public virtual void ConstructSpikesTileRow ( Vector4 r )
	{
		GameObject spikes = worldArrays.floorTypes[1].roomDetailTypes[5].additionalPrefabs[18];
		int[] inc = DirectionIncs((int)r.z);
		Vector3 pos;
		GameObject spikeParent;
		for (int k = 0; k < r.w; k++) {
			pos = P((int)(r.x + inc[0] * k), (int)(r.y + inc[1] * k), groundLevelGrid[(int)(r.x + inc[0] * k), (int)(r.y + inc[1] * k)]);
			spikeParent = (GameObject)GameObject.Instantiate(spikes, pos, Quaternion.identity);
			spikeParent.transform.parent = roomArchitecture;
			// Mathf.Repeat with period 4.5 gives a cycle of nine tiles. k = 0 to 4 yields 1 to 5,
			// k = 5 gives 0.5 + 1, truncated to 1, then 2, 3 and 4 up to k = 8, and k = 9 starts
			// again at 1.
			spikeParent.GetComponent<PointToChild>().thing.GetComponent<FloorSpikes>().numberInSet = (int)(Mathf.Repeat(k, 4.5f) + 1);
		}
	}
	
	public virtual void ConstructSavegameConsole ( Floor floor )
	{
		// savePos.x and savePos.y are the grid cell, and savePos.z is used as the yaw below.
		Vector3 pos = P((int)floor.savePos.x, (int)floor.savePos.y, groundLevelGrid[(int)floor.savePos.x, (int)floor.savePos.y]);
		Quaternion rot = Quaternion.Euler(0, floor.savePos.z, 0);
		GameObject a_savecon = floor.type.saveConsole;
		GameObject g_savecon = (GameObject)GameObject.Instantiate(a_savecon, pos, rot);
		g_savecon.transform.parent = roomArchitecture;
	}
	
	public virtual void ConstructItemHatch ( Floor floor )
	{
		// A negative x means this floor has no hatch. A NaN x also fails the test and returns.
		if (!(currentItemHatchPos.x >= 0)) return;
		Vector3 pos = P((int)currentItemHatchPos.x, (int)currentItemHatchPos.y, groundLevelGrid[(int)currentItemHatchPos.x, (int)currentItemHatchPos.y]);
		Quaternion rot = Quaternion.Euler(0, currentItemHatchPos.z, 0);
		GameObject a_ihatch = floor.type.itemHatchPrefab;
		GameObject g_ihatch = (GameObject)GameObject.Instantiate(a_ihatch, pos, rot);
		g_ihatch.transform.parent = roomArchitecture;
		// The hint trigger is added only while hint 18 is unseen. The lookup is dynamic, so a
		// characterData without activeCharacter.hintsSeen fails at runtime rather than at compile
		// time.
		if (!(bool)((dynamic)characterData).activeCharacter.hintsSeen[18]) {
			g_ihatch = (GameObject)GameObject.Instantiate(itemHatchHintCollPrefab, pos, Quaternion.identity);
			g_ihatch.transform.parent = roomArchitecture;
		}
	}
	public virtual void ConstructStairs ( Floor floor , int x , int y )
	{
		// Slope codes 0, 10 and 11 get no stairs. Codes 1 to 4 map to yaws of 0, 90, 180 and 270
		// degrees below.
		if (slopeGrid[x, y] == 0) return;
		if (slopeGrid[x, y] == 10) return;
		if (slopeGrid[x, y] == 11) return;
		GameObject prefab = floor.type.stairs;
		Vector3 pos = P(x, y, groundLevelGrid[x, y]);
		Quaternion rotate = default(Quaternion);
		int sg = slopeGrid[x, y];
		if (sg == 1) rotate = Quaternion.identity; else if (sg == 2) rotate = Quaternion.Euler(0, 90, 0); else if (sg == 3) rotate = Quaternion.Euler(0, 180, 0); else if (sg == 4) rotate = Quaternion.Euler(0, 270, 0);
		GameObject go = GameObject.Instantiate(prefab, pos, rotate) as GameObject;
		go.transform.parent = roomArchitecture;
	}
	
	/// <summary>
	/// Loops over four sides. The yaw starts at 270 and rises by 90 for each side, giving 270, 0,
	/// 90 and 180. thadjroom (2, 3, 4, then 1) is the value compared with noUpperWallGrid for that
	/// side.
	/// </summary>
	public virtual void ConstructOuterWalls ( Floor floor )
	{
		GameObject a_window;
		GameObject a_wall;
		Vector3 mPos = dungeonOrigin.position;
		int ang = 270;
		int iiE;
		Room thiisroom;
		int thadjroom = 0;
		for (int z = 0; z < 4; z ++) {
			int zz = z;
			if (zz == 0) thadjroom = 2;
			else if (zz == 1) thadjroom = 3;
			else if (zz == 2) thadjroom = 4;
			else if (zz == 3) thadjroom = 1;
			Quaternion mQ = Quaternion.Euler(0, ang, 0);
			//for y series, add 1 because of extra departure padding
			for (int k = 1; k < floor.grid.GetLength(1)-1; k ++) {
				// Each row index is mapped to an edge cell and to its inward neighbour. Only edge
				// cells whose grid value is 4 are built.
				Vector2 gridQ = WindowRowsToGrid(z,k);
				Vector2 gridQAdj = WindowRowsAdjacentToGrid(z,k);
				if (floor.grid[(int)gridQ.x,(int)gridQ.y] != 4) continue;
				// When an upper level sits at ground height, only special floor plane 7 is placed,
				// one level below ground, and no wall or window goes at ground level.
				if (upperGrid[(int)gridQ.x, (int)gridQ.y] > 0 && groundLevelGrid[(int)gridQ.x,(int)gridQ.y] == upperGrid[(int)gridQ.x,(int)gridQ.y]) {
					mPos = P((int)gridQ.x,(int)gridQ.y,groundLevelGrid[(int)gridQ.x,(int)gridQ.y]-1);
					a_window = (GameObject)GameObject.Instantiate(activeFloor.type.specialFloorPlane[7], mPos, mQ);
					a_window.transform.parent = perimeterBoxes.transform;
				} else {
					mPos = P((int)gridQ.x,(int)gridQ.y,groundLevelGrid[(int)gridQ.x,(int)gridQ.y]);
					if (floor.secretPassageGrid[(int)gridQ.x, (int)gridQ.y] == 0) {
						// && binds tighter than ||, so a plain wall is used when the row code is
						// below 1, when it is 2 on floor type 1, or when the cell has a slope or
						// an upper level. Otherwise code 1 gives window 0, and code 2 on other
						// floor types gives window 1.
						if (windowRows[k,z] < 1 || windowRows[k,z] == 2 && floor.typeIndex == 1 || (slopeGrid[(int)gridQ.x,(int)gridQ.y] != 0 || upperGrid[(int)gridQ.x,(int)gridQ.y] > 0)) {
							a_window = (GameObject)GameObject.Instantiate(activeFloor.type.outerWallPrefabs[0], mPos, mQ);
							a_window.transform.parent = perimeterBoxes.transform;
						} else if (windowRows[k,z] == 1) {
							a_window = (GameObject)GameObject.Instantiate(activeFloor.type.windowPrefabs[0], mPos, mQ);
							a_window.transform.parent = perimeterBoxes.transform;
						} else if (windowRows[k,z] == 2 && floor.typeIndex != 1) {
							a_window = (GameObject)GameObject.Instantiate(activeFloor.type.windowPrefabs[1], mPos, mQ);
							a_window.transform.parent = perimeterBoxes.transform;
						}
					} else {
						// Secret passage cells get the passage object plus a floor plane at ground
						// level instead of a wall or window.
						a_window = GetSecretPassageGO(floor, (int)gridQ.x, (int)gridQ.y);
						a_window.transform.parent = perimeterBoxes.transform;
						MakeFloorPlane(floor, (int)gridQ.x,(int)gridQ.y,groundLevelGrid[(int)gridQ.x,(int)gridQ.y]);
					}
				}
				// Wall height is at least one level above ground, at least two on floor type 2,
				// plus one on a slope. Example: ground 3, height 2, type 2 with a slope gives
				// max(2, 4) = 4, then max(4, 5) = 5, then 6, so levels 4 and 5 are filled.
				iiE = Mathf.Max(heightGrid[(int)gridQ.x,(int)gridQ.y],groundLevelGrid[(int)gridQ.x,(int)gridQ.y]+1);
				if (floor.typeIndex == 2) iiE = Mathf.Max(iiE,groundLevelGrid[(int)gridQ.x,(int)gridQ.y]+2);
				if (slopeGrid[(int)gridQ.x,(int)gridQ.y] != 0) iiE ++;
				for (int i = groundLevelGrid[(int)gridQ.x,(int)gridQ.y]+1; i < iiE; i ++) {
					// The first level above ground on window rows is reserved. Only type 1 floors
					// with no upper level place window 1 there; otherwise that level is left
					// empty.
					if (windowRows[k,z] == 2 && i == groundLevelGrid[(int)gridQ.x,(int)gridQ.y]+1 && slopeGrid[(int)gridQ.x,(int)gridQ.y] == 0 || windowRows[k,z] == 1 && i == groundLevelGrid[(int)gridQ.x,(int)gridQ.y]+1 && floor.typeIndex == 2 && slopeGrid[(int)gridQ.x,(int)gridQ.y] == 0) {
						if (upperGrid[(int)gridQ.x, (int)gridQ.y] == 0 && floor.typeIndex == 1) {
							mPos = P((int)gridQ.x,(int)gridQ.y,i);
							a_window = (GameObject)GameObject.Instantiate(activeFloor.type.windowPrefabs[1], mPos, mQ);
							a_window.transform.parent = perimeterBoxes.transform;
						} else continue;
					} else if (upperGrid[(int)gridQ.x, (int)gridQ.y] != i || floor.typeIndex > 0 && noUpperWallGrid[(int)gridQ.x, (int)gridQ.y] != thadjroom) {
						mPos = P((int)gridQ.x,(int)gridQ.y,i);
						// On floor type 2, when the inward neighbour is grid code 3, a Library
						// room with a positive first aux value gets outerWallPrefabs[0]. Every
						// other case uses outerWallPrefabs[1].
						if (floor.typeIndex == 2) if (floor.grid[(int)gridQAdj.x,(int)gridQAdj.y] == 3) {
							thiisroom = floor.rooms[floor.indexGrid[(int)gridQAdj.x,(int)gridQAdj.y]];
							if (thiisroom.detailType.architectureType == ArchitectureType.Library && ((dynamic)thiisroom.auxArray[0])[0] > 0) a_wall = (GameObject)GameObject.Instantiate(activeFloor.type.outerWallPrefabs[0], mPos, mQ); else 	a_wall = (GameObject)GameObject.Instantiate(activeFloor.type.outerWallPrefabs[1], mPos, mQ);
						} else 	a_wall = (GameObject)GameObject.Instantiate(activeFloor.type.outerWallPrefabs[1], mPos, mQ); else 	a_wall = (GameObject)GameObject.Instantiate(activeFloor.type.outerWallPrefabs[1], mPos, mQ);
						a_wall.transform.parent = perimeterBoxes.transform;
					}
				}
			}
			ang = (ang + 90) % 360;
		}
	}
	/// <summary>
	/// Codes 1 to 4 use passage prefab 0 with a wall culler at 180, 270, 0 and 90 degrees. Codes 5
	/// and 6 use prefab 1 with a generic box culler. Codes 7 to 10 use prefab 2 with no culler. Any
	/// other code leaves box null.
	/// </summary>
	public virtual GameObject GetSecretPassageGO ( Floor floor , int x , int y )
	{
		GameObject box = null, culler = null, cs = null;
		// The position uses level 0, not the cell's ground level.
		Vector3 pos = P(x, y, 0);
		int st = floor.secretPassageGrid[x, y];
		if (st == 1) {
			box = (GameObject)GameObject.Instantiate(floor.type.secretPassagePrefabs[0], pos, Quaternion.Euler(0, 180, 0));
			culler = (GameObject)GameObject.Instantiate(lightCullingWallNPrefab, pos, Quaternion.Euler(0, 180, 0));
			culler.transform.parent = additionalLightCullingColls;
		} else if (st == 2) {
			box = (GameObject)GameObject.Instantiate(floor.type.secretPassagePrefabs[0], pos, Quaternion.Euler(0, 270, 0));
			culler = (GameObject)GameObject.Instantiate(lightCullingWallNPrefab, pos, Quaternion.Euler(0, 270, 0));
			culler.transform.parent = additionalLightCullingColls;
		} else if (st == 3) {
			box = (GameObject)GameObject.Instantiate(floor.type.secretPassagePrefabs[0], pos, Quaternion.identity);
			culler = (GameObject)GameObject.Instantiate(lightCullingWallNPrefab, pos, Quaternion.identity);
			culler.transform.parent = additionalLightCullingColls;
		} else if (st == 4) {
			box = (GameObject)GameObject.Instantiate(floor.type.secretPassagePrefabs[0], pos, Quaternion.Euler(0, 90, 0));
			culler = (GameObject)GameObject.Instantiate(lightCullingWallNPrefab, pos, Quaternion.Euler(0, 90, 0));
			culler.transform.parent = additionalLightCullingColls;
		} else if (st == 5) {
			box = (GameObject)GameObject.Instantiate(floor.type.secretPassagePrefabs[1], pos, Quaternion.Euler(0, 270, 0));
			culler = (GameObject)GameObject.Instantiate(lightCullingBoxGenericPrefab, pos, Quaternion.identity);
			culler.transform.parent = additionalLightCullingColls;
		} else if (st == 6) {
			box = (GameObject)GameObject.Instantiate(floor.type.secretPassagePrefabs[1], pos, Quaternion.identity);
			culler = (GameObject)GameObject.Instantiate(lightCullingBoxGenericPrefab, pos, Quaternion.identity);
			culler.transform.parent = additionalLightCullingColls;
		} else if (st == 7) box = (GameObject)GameObject.Instantiate(floor.type.secretPassagePrefabs[2], pos, Quaternion.Euler(0, 180, 0)); else if (st == 8) box = (GameObject)GameObject.Instantiate(floor.type.secretPassagePrefabs[2], pos, Quaternion.Euler(0, 270, 0)); else if (st == 9) box = (GameObject)GameObject.Instantiate(floor.type.secretPassagePrefabs[2], pos, Quaternion.identity); else if (st == 10) box = (GameObject)GameObject.Instantiate(floor.type.secretPassagePrefabs[2], pos, Quaternion.Euler(0, 90, 0));
		// Codes 7 and 9 check the east and west neighbours, and codes 8 and 10 check north and
		// south, the +1 side first. Prefab 8 is turned toward the first neighbour that is not code
		// 4 or holds a secret entrance. The neighbours must be inside the grid.
		if (floor.secretPassageGrid[x, y] == 7 || floor.secretPassageGrid[x, y] == 9) {
			if (floor.grid[x + 1, y] != 4 || SecretEntranceHere(x + 1, y, floor)) cs = (GameObject)GameObject.Instantiate(floor.type.secretPassagePrefabs[8], pos, Quaternion.Euler(0, 90, 0)); else if (floor.grid[x - 1, y] != 4 || SecretEntranceHere(x - 1, y, floor)) cs = (GameObject)GameObject.Instantiate(floor.type.secretPassagePrefabs[8], pos, Quaternion.Euler(0, 270, 0));
		} else if (floor.secretPassageGrid[x, y] == 8 || floor.secretPassageGrid[x, y] == 10) if (floor.grid[x, y + 1] != 4 || SecretEntranceHere(x, y + 1, floor)) cs = (GameObject)GameObject.Instantiate(floor.type.secretPassagePrefabs[8], pos, Quaternion.identity); else if (floor.grid[x, y - 1] != 4 || SecretEntranceHere(x, y - 1, floor)) cs = (GameObject)GameObject.Instantiate(floor.type.secretPassagePrefabs[8], pos, Quaternion.Euler(0, 180, 0));
		// The extra piece is parented here, while the returned box is left for the caller to
		// parent.
		if (cs) cs.transform.parent = roomArchitecture;
		return box;
	}
}

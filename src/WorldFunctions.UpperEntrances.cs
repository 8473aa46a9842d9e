/*
 * Finds, for one room, the cells where the ground level meets the upper level, first on the exit
 * side and then on the target side, and stores them on the room. Each side tries these in order:
 * an adjacent corridor tile that is already on the ground level or that CreateUpperCorridor can
 * raise; a random room tile with upper access; an upper passage from the room perimeter; and last,
 * secret stairs. Exit-side hits mark cells in ancGrid, which is reallocated at the start of each
 * call. Target results become room.auxArray[0] and exit results room.auxArray[1], each a flat list
 * that starts with a kind tag, and the matching noUpperWallGrid cells are set. The exit record is
 * only written when the target side succeeded.
 */
using UnityEngine;
using UnityScript.Lang;

public partial class WorldFunctions : MonoBehaviour {

	/// <summary>
	/// Returns (0,0) when no target connection is found. Otherwise x is the target kind and y the
	/// exit kind, each 1 for a ground opening, 2 for an upper passage and 3 for secret stairs, with
	/// y 0 when the exit side found nothing.
	/// </summary>
	public virtual Vector2 CreateUpperEntranceAndExit (Floor floor, Room room, bool tryUpperPassageToo, bool trySecretStairsToo) {
		
		
		// SETS ENTRANCE ON FLOOR'S GROUNDLEVEL GRID
		
		int whoFinished = 0;
		// Kind tags for the target and exit records, 0 until a record is written; together they
		// form the returned vector.
		int whoFinishedExit = 0;
		
		// Every position starts at -1, and a negative x is the test used throughout for "not found
		// yet".
		Vector2 exitGroundPosition = new Vector2(-1,-1);
		Vector2 targetGroundPosition = new Vector2(-1,-1);
		Vector2 exitUpperPosition = new Vector2(-1,-1);
		Vector2 targetUpperPosition = new Vector2(-1,-1);
		int exitUpperOrientation = 0;
		int targetUpperOrientation = 0;
		
		// The tile an opening starts from; later compared with currentQuestFacePosition.
		Vector2 exitPassageUpper = new Vector2(-1,-1);
		Vector2 targetPassageUpper = new Vector2(-1,-1);
		// Candidate lists hold Vector4 entries: x and y are the tile, and z and w a one-cell step.
		// The cell one step out becomes the upper position and the cell two steps out the ground
		// position.
		Array tileSides = null;
		Array targetTileSides = null;
		
		// Results of TryUpperPassage and TrySecretStairs, where x >= 0 means a hit; the -1
		// defaults let later branches skip routes that were never tried.
		Vector4 exitPassageInfo = new Vector4(-1,-1,-1,-1);
		// Receives the 11 values of an exit upper-passage hit; exitPassageInfoFromUpperStairs
		// below receives the 13 values of an exit secret-stair hit.
		Array exitPassageUpperFromUpperStairs = new Array();
		Vector3 exitPassageUpperInfo = new Vector3(-1,-1,-1);
		Array exitPassageInfoFromUpperStairs = new Array();
		Vector4 targetPassageInfo = new Vector4(-1,-1,-1,-1);
		Array targetPassageUpperFromUpperStairs = new Array();
		Vector3 targetPassageUpperInfo = new Vector3(-1,-1,-1);
		Array targetPassageInfoFromUpperStairs = new Array();
		
		
		// A fresh grid sized like floor.grid replaces ancGrid on every call, with every cell
		// false, so marks from a previous room never carry over.
		ancGrid = (bool[,])System.Array.CreateInstance(typeof(bool),floor.grid.GetLength(0),floor.grid.GetLength(1));
	
		
		// find exit entrance on ground
		if (connectedEnclaveToAnnex && room.exitWalkerThrough) {
			// Reached only when connectedEnclaveToAnnex and room.exitWalkerThrough are both set;
			// otherwise every exit value stays at -1.
			tileSides = GetSurroundingCorridorTiles (floor, room, false, true, false);
			
			// The first acceptable tile wins, in the order GetSurroundingCorridorTiles returns
			// them.
			for (int i = 0; i < tileSides.length; i ++) {
				Vector4 tile = (Vector4)tileSides[i];
			
				// check if corridor tile is on ground level
				if (groundLevelGrid[(int)tile.x,(int)tile.y] == 1) {
					// Example: tile (6,3) with step (0,-1) gives upper cell (6,2) and ground cell
					// (6,1).
					exitGroundPosition = new Vector2 (tile.x + tile.z*2, tile.y + tile.w*2);
					exitUpperPosition = new Vector2 (tile.x + tile.z, tile.y + tile.w);
					exitUpperOrientation = IncsToOrientation ((int)tile.z,(int)tile.w);
					exitPassageUpper = new Vector2 (tile.x, tile.y);
					break;
				}
 				else if (CreateUpperCorridor (floor, (int)tile.x, (int)tile.y, -1)) {
					exitGroundPosition = new Vector2 (tile.x + tile.z*2, tile.y + tile.w*2);
					exitUpperPosition = new Vector2 (tile.x + tile.z, tile.y + tile.w);
					exitUpperOrientation = IncsToOrientation ((int)tile.z,(int)tile.w);
					exitPassageUpper = new Vector2 (tile.x, tile.y);
					break;
				}
			}
			
			// didn't find entrance, search througout room on exit side
			if (exitGroundPosition.x < 0) {
				if (tileSides != null)
				tileSides.Clear();
				// The fallback collects room tiles with upper access and takes one at random
				// rather than the first.
				tileSides = GetSurroundingRoomTilesWithUpperAccess (floor, room, false, true, false);
				
				if (tileSides.length > 0) {
					// Random.Range with int bounds excludes the max, so i2 is always a valid
					// index; the length check above rules out an empty range.
					int i2 = UnityEngine.Random.Range(0,tileSides.length);
					Vector4 tile = (Vector4)tileSides[i2];
					exitGroundPosition = new Vector2 (tile.x + tile.z*2, tile.y + tile.w*2);
					exitUpperPosition = new Vector2 (tile.x + tile.z, tile.y + tile.w);
					exitUpperOrientation = IncsToOrientation ((int)tile.z,(int)tile.w);
					exitPassageUpper = new Vector2 (tile.x, tile.y);
				}
			}
				 	
 			// Both ground searches failed, so the passage and stair routes are tried. This if
 			// pairs with the else further down, which marks ancGrid when a ground opening was
 			// found.
 			if (exitGroundPosition.x < 0) {
 				if (tryUpperPassageToo) {
	 				tileSides.Clear();
					// Every perimeter tile is tried in turn until TryUpperPassage reports a hit.
					tileSides = GetRoomPerimeterTiles (floor, room);
					
					for (int i3 = 0; i3 < tileSides.length; i3 ++) {
						Vector4 tile = (Vector4)tileSides[i3];
						
						exitPassageInfo = TryUpperPassage (floor, (int)tile.x, (int)tile.y, 1, false, true, false);
						
						// Record layout, indices 0 to 10: tile x,y; passage x,y,z,w; passage
						// position plus one step in direction z; orientation of the tile step;
						// tile plus that step.
						if (exitPassageInfo.x >= 0) {
							exitPassageUpperFromUpperStairs.Push(tile.x);
							exitPassageUpperFromUpperStairs.Push(tile.y);
							exitPassageUpperFromUpperStairs.Push(exitPassageInfo.x);
							exitPassageUpperFromUpperStairs.Push(exitPassageInfo.y);
							exitPassageUpperFromUpperStairs.Push(exitPassageInfo.z);
							exitPassageUpperFromUpperStairs.Push(exitPassageInfo.w);
							// Mathf.Repeat wraps z into 0..360 before OrientationIncs is called,
							// so for example -90 becomes 270.
							exitPassageUpperFromUpperStairs.Push((exitPassageInfo.x)+OrientationIncs((int)Mathf.Repeat(exitPassageInfo.z,360))[0]);
							exitPassageUpperFromUpperStairs.Push((exitPassageInfo.y)+OrientationIncs((int)Mathf.Repeat(exitPassageInfo.z,360))[1]);
							exitPassageUpperFromUpperStairs.Push (IncsToOrientation ((int)tile.z,(int)tile.w));
							exitPassageUpperFromUpperStairs.Push (tile.x+tile.z);
							exitPassageUpperFromUpperStairs.Push (tile.y+tile.w);
							// Marks ancGrid along the line from the perimeter tile to the passage
							// position.
							SetAncGridLine(System.Convert.ToInt32(exitPassageUpperFromUpperStairs[0]),System.Convert.ToInt32(exitPassageUpperFromUpperStairs[1]),System.Convert.ToInt32(exitPassageUpperFromUpperStairs[2]),System.Convert.ToInt32(exitPassageUpperFromUpperStairs[3]),true);
							break;						
						}
					}
				}
	
				// Secret stairs are tried only when no upper passage was found, which includes the
				// case where upper passages were not attempted at all.
				if (exitPassageInfo.x < 0) {	
 					if (trySecretStairsToo) {
						if (tileSides != null)
						tileSides.Clear();
						tileSides = GetRoomPerimeterTiles (floor, room);
						
						for (int i4 = 0; i4 < tileSides.length; i4 ++) {
							Vector4 tile = (Vector4)tileSides[i4];
						
							// The result's x,y are a step from the tile and z scales a sideways
							// offset; x < 0 means no stairs at this tile.
							exitPassageUpperInfo = TrySecretStairs (floor, room, (int)tile.x, (int)tile.y, false, true, false);

							if (exitPassageUpperInfo.x >= 0) {
								exitPassageInfoFromUpperStairs.Push(tile.x);
								exitPassageInfoFromUpperStairs.Push(tile.y);
								exitPassageInfoFromUpperStairs.Push((tile.x)+exitPassageUpperInfo.x);
								exitPassageInfoFromUpperStairs.Push((tile.y)+exitPassageUpperInfo.y);
								// Orientation of the reversed step, pointing back toward the tile.
								exitPassageInfoFromUpperStairs.Push(IncsToOrientation((int)(-exitPassageUpperInfo.x),(int)(-exitPassageUpperInfo.y)));
								exitPassageInfoFromUpperStairs.Push((tile.x)+exitPassageUpperInfo.x*2);
								exitPassageInfoFromUpperStairs.Push((tile.y)+exitPassageUpperInfo.y*2);
								// The sideways offset (y*z, x*z) is perpendicular to an
								// axis-aligned step. For example, tile (10,4), step (1,0) and z 1
								// give stair cells (11,4) and (12,4), then end cell (12,5).
								exitPassageInfoFromUpperStairs.Push(IncsToOrientation ((int)(exitPassageUpperInfo.y*exitPassageUpperInfo.z),(int)(exitPassageUpperInfo.x*exitPassageUpperInfo.z)));
								exitPassageInfoFromUpperStairs.Push((tile.x)+exitPassageUpperInfo.x*2 + exitPassageUpperInfo.y*exitPassageUpperInfo.z);
								exitPassageInfoFromUpperStairs.Push((tile.y)+exitPassageUpperInfo.y*2 + exitPassageUpperInfo.x*exitPassageUpperInfo.z);
								exitPassageInfoFromUpperStairs.Push(IncsToOrientation ((int)tile.z,(int)tile.w));
								exitPassageInfoFromUpperStairs.Push (tile.x+tile.z);
								exitPassageInfoFromUpperStairs.Push (tile.y+tile.w);							
								// Marks the tile and the two stair cells; the sideways end cell is
								// not marked.
								ancGrid[System.Convert.ToInt32(exitPassageInfoFromUpperStairs[0]),System.Convert.ToInt32(exitPassageInfoFromUpperStairs[1])] = true;
								ancGrid[System.Convert.ToInt32(exitPassageInfoFromUpperStairs[2]),System.Convert.ToInt32(exitPassageInfoFromUpperStairs[3])] = true;
								ancGrid[System.Convert.ToInt32(exitPassageInfoFromUpperStairs[5]),System.Convert.ToInt32(exitPassageInfoFromUpperStairs[6])] = true;
								break;	
							}	
						}
					}
				}
			}
			
			else {
				// A ground opening from either search marks only its upper cell.
				ancGrid[(int)exitUpperPosition.x,(int)exitUpperPosition.y] = true;
			}
		}
	
	
		// find target entrance on ground
		bool targetPerimeterIsGround = false;
		// True only when the exit side found nothing of any kind, including when it was skipped,
		// and floor.typeIndex is 0. It is then passed to every target-side search.
		if (exitGroundPosition.x < 0 && exitPassageInfo.x < 0 && exitPassageUpperInfo.x < 0 && floor.typeIndex == 0)
			targetPerimeterIsGround = true; 

		// The target searches get the room's own walk-through flags, and this side always runs,
		// whatever happened on the exit side.
		targetTileSides = GetSurroundingCorridorTiles (floor, room, room.exitWalkerThrough, room.targetWalkerThrough, targetPerimeterIsGround);

		// Same first-hit rule as the exit loop: a tile already on the ground level, or one that
		// CreateUpperCorridor can raise.
		for (int i5 = 0; i5 < targetTileSides.length; i5 ++) {
			Vector4 tile = (Vector4)targetTileSides[i5];
			
				// check if corridor tile is on ground level
				if (groundLevelGrid[(int)tile.x,(int)tile.y] == 1) {
					targetGroundPosition = new Vector2 (tile.x + tile.z*2, tile.y + tile.w*2);
					targetUpperPosition = new Vector2 (tile.x + tile.z, tile.y + tile.w);
					targetUpperOrientation = IncsToOrientation ((int)tile.z,(int)tile.w);
					targetPassageUpper = new Vector2 (tile.x, tile.y);
					break;
				}
 				else if (CreateUpperCorridor (floor, (int)tile.x, (int)tile.y, -1)) {
					targetGroundPosition = new Vector2 (tile.x + tile.z*2, tile.y + tile.w*2);
					targetUpperPosition = new Vector2 (tile.x + tile.z, tile.y + tile.w);
					targetUpperOrientation = IncsToOrientation ((int)tile.z,(int)tile.w);
					targetPassageUpper = new Vector2 (tile.x, tile.y);
					break;
				}
		}
			
			// didn't find entrance, search througout room on target side
			if (targetGroundPosition.x < 0) {
				if (targetTileSides != null)
				targetTileSides.Clear();
				// Same random fallback as on the exit side, with the target flags.
				targetTileSides = GetSurroundingRoomTilesWithUpperAccess (floor, room, room.exitWalkerThrough, room.targetWalkerThrough, targetPerimeterIsGround);
				
				if (targetTileSides.length > 0) {
					int i6 = UnityEngine.Random.Range(0,targetTileSides.length);
					Vector4 tile = (Vector4)targetTileSides[i6];
					targetGroundPosition = new Vector2 (tile.x + tile.z*2, tile.y + tile.w*2);
					targetUpperPosition = new Vector2 (tile.x + tile.z, tile.y + tile.w);
					targetUpperOrientation = IncsToOrientation ((int)tile.z,(int)tile.w);
					targetPassageUpper = new Vector2 (tile.x, tile.y);
				}
			}

			
 			if (targetGroundPosition.x < 0) {		
 				if (tryUpperPassageToo) {
					// tileSides is still null here if the exit side was skipped, hence the check.
					if (tileSides != null)
	 				tileSides.Clear();
					tileSides = GetRoomPerimeterTiles (floor, room);
					
					for (int i7 = 0; i7 < tileSides.length; i7 ++) {
						Vector4 tile = (Vector4)tileSides[i7];
						
						// Fills the same 11-value layout as the exit passage record; ancGrid is
						// not marked on this side.
						targetPassageInfo = TryUpperPassage (floor, (int)tile.x, (int)tile.y, 1, room.exitWalkerThrough, room.targetWalkerThrough, targetPerimeterIsGround);
						
						if (targetPassageInfo.x >= 0) {
							targetPassageUpperFromUpperStairs.Push(tile.x);
							targetPassageUpperFromUpperStairs.Push(tile.y);

							targetPassageUpperFromUpperStairs.Push(targetPassageInfo.x);
							targetPassageUpperFromUpperStairs.Push(targetPassageInfo.y);
							targetPassageUpperFromUpperStairs.Push(targetPassageInfo.z);
							targetPassageUpperFromUpperStairs.Push(targetPassageInfo.w);
							targetPassageUpperFromUpperStairs.Push((targetPassageInfo.x)+OrientationIncs((int)Mathf.Repeat(targetPassageInfo.z,360))[0]);
							targetPassageUpperFromUpperStairs.Push((targetPassageInfo.y)+OrientationIncs((int)Mathf.Repeat(targetPassageInfo.z,360))[1]);
							targetPassageUpperFromUpperStairs.Push (IncsToOrientation ((int)tile.z,(int)tile.w));
							targetPassageUpperFromUpperStairs.Push (tile.x+tile.z);
							targetPassageUpperFromUpperStairs.Push (tile.y+tile.w);
							break;						
						}
					}
				}

				if (targetPassageInfo.x < 0) {	
 					if (trySecretStairsToo) {
						if (tileSides != null)
						tileSides.Clear();
						tileSides = GetRoomPerimeterTiles (floor, room);
						
						for (int i8 = 0; i8 < tileSides.length; i8 ++) {
							Vector4 tile = (Vector4)tileSides[i8];
						
							// Fills the same 13-value stair layout as on the exit side, again
							// without ancGrid marks.
							targetPassageUpperInfo = TrySecretStairs (floor, room, (int)tile.x, (int)tile.y, room.exitWalkerThrough, room.targetWalkerThrough, targetPerimeterIsGround);

							if (targetPassageUpperInfo.x >= 0) {
								targetPassageInfoFromUpperStairs.Push(tile.x);
								targetPassageInfoFromUpperStairs.Push(tile.y);
								targetPassageInfoFromUpperStairs.Push((tile.x)+targetPassageUpperInfo.x);
								targetPassageInfoFromUpperStairs.Push((tile.y)+targetPassageUpperInfo.y);
								targetPassageInfoFromUpperStairs.Push(IncsToOrientation((int)(-targetPassageUpperInfo.x),(int)(-targetPassageUpperInfo.y)));
								targetPassageInfoFromUpperStairs.Push((tile.x)+targetPassageUpperInfo.x*2);
								targetPassageInfoFromUpperStairs.Push((tile.y)+targetPassageUpperInfo.y*2);
								targetPassageInfoFromUpperStairs.Push(IncsToOrientation ((int)(targetPassageUpperInfo.y*targetPassageUpperInfo.z),(int)(targetPassageUpperInfo.x*targetPassageUpperInfo.z)));
								targetPassageInfoFromUpperStairs.Push((tile.x)+targetPassageUpperInfo.x*2 + targetPassageUpperInfo.y*targetPassageUpperInfo.z);
								targetPassageInfoFromUpperStairs.Push((tile.y)+targetPassageUpperInfo.y*2 + targetPassageUpperInfo.x*targetPassageUpperInfo.z);
								targetPassageInfoFromUpperStairs.Push(IncsToOrientation ((int)tile.z,(int)tile.w));
								targetPassageInfoFromUpperStairs.Push (tile.x+tile.z);
								targetPassageInfoFromUpperStairs.Push (tile.y+tile.w);
								break;	
							}	
						}
					}
				}
			}
			
			
			// create target entrance
			
			if (targetGroundPosition.x >= 0) {
			
				// Any earlier auxArray on the room is replaced, and index 0 always holds the
				// target record.
				room.auxArray = new Array();
				// Kind 1 layout: tag, upper x,y, ground x,y, the upper orientation plus 180
				// wrapped into 0..360, then the start tile x,y.
				room.auxArray.Push(new Array());
				((Array)room.auxArray[0]).Push(1);
				((Array)room.auxArray[0]).Push(targetUpperPosition.x);
				((Array)room.auxArray[0]).Push(targetUpperPosition.y);
				((Array)room.auxArray[0]).Push(targetGroundPosition.x);
				((Array)room.auxArray[0]).Push(targetGroundPosition.y);
				((Array)room.auxArray[0]).Push(Mathf.Repeat(targetUpperOrientation+180,360));
				((Array)room.auxArray[0]).Push(targetPassageUpper.x);
				((Array)room.auxArray[0]).Push(targetPassageUpper.y);
				
				// Only a quest face sitting exactly on the opening's start tile is rotated.
				if (currentQuestFacePosition.x == targetPassageUpper.x && currentQuestFacePosition.y == targetPassageUpper.y)
					RotateQuestFaceIfNeedBe(floor,targetUpperOrientation);
						
				// Index plus one is written only so it can be tested. Values 1 or 3 become 5 and
				// anything else becomes 6; for example, index 2 gives 3, which then becomes 5.
				noUpperWallGrid[(int)targetUpperPosition.x,(int)targetUpperPosition.y] = OrientationToIndex(targetUpperOrientation)+1;
				if (noUpperWallGrid[(int)targetUpperPosition.x,(int)targetUpperPosition.y] == 1 || noUpperWallGrid[(int)targetUpperPosition.x,(int)targetUpperPosition.y] == 3)
					noUpperWallGrid[(int)targetUpperPosition.x,(int)targetUpperPosition.y] = 5;
				else noUpperWallGrid[(int)targetUpperPosition.x,(int)targetUpperPosition.y] = 6;
					
				whoFinished = 1;
			}
			
			else if (targetPassageInfo.x >= 0) {
				
				room.auxArray = new Array();
				room.auxArray.Push(new Array());
				((Array)room.auxArray[0]).Push(2);
				
				// The kind tag at [0] shifts the 11 passage values to [1]..[11].
				for (int i9 = 0; i9 < targetPassageUpperFromUpperStairs.length; i9 ++) {
					((Array)room.auxArray[0]).Push(targetPassageUpperFromUpperStairs[i9]);
				}
				
				// [3],[4] is the passage position and [5] its z orientation, used here without
				// wrapping; that cell gets the orientation index plus one.
				noUpperWallGrid[System.Convert.ToInt32(((Array)room.auxArray[0])[3]),System.Convert.ToInt32(((Array)room.auxArray[0])[4])] = OrientationToIndex(System.Convert.ToInt32(((Array)room.auxArray[0])[5]))+1;
				// [1],[2] is the perimeter tile and [9] the orientation of its step.
				noUpperWallGrid[System.Convert.ToInt32(((Array)room.auxArray[0])[1]),System.Convert.ToInt32(((Array)room.auxArray[0])[2])] = OrientationToIndex(System.Convert.ToInt32(((Array)room.auxArray[0])[9]))+1;
				whoFinished = 2;
			}
			
			else if (targetPassageUpperInfo.x >= 0) {
				
				// Kind 3 stores the 13 stair values after the tag and writes no noUpperWallGrid
				// cells.
				room.auxArray = new Array();
				room.auxArray.Push(new Array());
				((Array)room.auxArray[0]).Push(3);
				
				for (int i11 = 0; i11 < targetPassageInfoFromUpperStairs.length; i11 ++) {
					((Array)room.auxArray[0]).Push(targetPassageInfoFromUpperStairs[i11]);
				}
				
				whoFinished = 3;
			}
		
			// With no target connection, room.auxArray is left untouched and (0,0) is returned,
			// even if the exit side found something and marked ancGrid.
			if (whoFinished == 0) {
			
				return Vector2.zero;
			
			}
		
			else {
				
				// if first entrance was through target, set exit level
				
				if (exitGroundPosition.x >= 0) {
					
					// The exit record goes to index 1, after the target record, using the same
					// kind layouts.
					room.auxArray.Push(new Array());
					((Array)room.auxArray[1]).Push(1);
					((Array)room.auxArray[1]).Push(exitUpperPosition.x);
					((Array)room.auxArray[1]).Push(exitUpperPosition.y);
					((Array)room.auxArray[1]).Push(exitGroundPosition.x);
					((Array)room.auxArray[1]).Push(exitGroundPosition.y);
					((Array)room.auxArray[1]).Push(Mathf.Repeat(exitUpperOrientation+180,360));
					((Array)room.auxArray[1]).Push(exitPassageUpper.x);
					((Array)room.auxArray[1]).Push(exitPassageUpper.y);
					
					if (currentQuestFacePosition.x == exitPassageUpper.x && currentQuestFacePosition.y == exitPassageUpper.y)
						RotateQuestFaceIfNeedBe(floor,exitUpperOrientation);
					
					// Same 5 or 6 encoding as for the target opening.
					noUpperWallGrid[(int)exitUpperPosition.x, (int)exitUpperPosition.y] = OrientationToIndex(exitUpperOrientation)+1;
					if (noUpperWallGrid[(int)exitUpperPosition.x,(int)exitUpperPosition.y] == 1 || noUpperWallGrid[(int)exitUpperPosition.x,(int)exitUpperPosition.y] == 3)
						noUpperWallGrid[(int)exitUpperPosition.x,(int)exitUpperPosition.y] = 5;
					else noUpperWallGrid[(int)exitUpperPosition.x,(int)exitUpperPosition.y] = 6;
						
					whoFinishedExit = 1;
				}
				
				else if (exitPassageInfo.x >= 0) {
					
					room.auxArray.Push(new Array());
					((Array)room.auxArray[1]).Push(2);
					
					for (int i12 = 0; i12 < exitPassageUpperFromUpperStairs.length; i12 ++) {
						((Array)room.auxArray[1]).Push(exitPassageUpperFromUpperStairs[i12]);
					}
					
					noUpperWallGrid[System.Convert.ToInt32(((Array)room.auxArray[1])[3]),System.Convert.ToInt32(((Array)room.auxArray[1])[4])] = OrientationToIndex(System.Convert.ToInt32(((Array)room.auxArray[1])[5]))+1;
					noUpperWallGrid[System.Convert.ToInt32(((Array)room.auxArray[1])[1]),System.Convert.ToInt32(((Array)room.auxArray[1])[2])] = OrientationToIndex(System.Convert.ToInt32(((Array)room.auxArray[1])[9]))+1;
					whoFinishedExit = 2;
				}
				
				else if (exitPassageUpperInfo.x >= 0) {
				
					room.auxArray.Push(new Array());
					((Array)room.auxArray[1]).Push(3);
					
					for (int i13 = 0; i13 < exitPassageInfoFromUpperStairs.length; i13 ++) {
						((Array)room.auxArray[1]).Push(exitPassageInfoFromUpperStairs[i13]);
					}
					
					whoFinishedExit = 3;
				}

				// For example, a target upper passage together with an exit ground opening returns
				// (2,1).
				return new Vector2(whoFinished,whoFinishedExit);
			}
		
		}
	
}

public partial class WorldFunctions : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Lays out a smaller walled block inside a room on grid cells and parents every instantiated
	/// piece under roomArchitecture. The corner index in AuxValue(room, 0, 0) picks a start cell and
	/// an inward step, and auxArray[0][1] and [0][2] give the block's extent along x and y. One
	/// loop builds the wall row along x, a single-cell step handles blocks one cell wide, and a
	/// second loop builds the wall column along y. Corner index 4 adds a further row and column
	/// with fixed rotations. Each wall cell checks the cell beyond it against positions in auxArray
	/// to place a door, another piece or a gap, and optional passage, door-side and furniture
	/// pieces follow.
	/// </summary>
	public virtual void ConstructStudyInnerRoom( Floor floor, Room room )
	{
		UnityEngine.GameObject tmpObj = null;
		UnityEngine.Vector3 tmpVec3 = UnityEngine.Vector3.zero;
		UnityEngine.Quaternion tmp2Quat;
		UnityEngine.Quaternion tmpReverseQuat;
		UnityEngine.GameObject prefab = null;
		// The room's four corner cells, then the cell one step inside the first corner. With
		// origin (2,3) and size 6x5 they are (2,3), (2,7), (7,7), (7,3) and (3,4).
		UnityEngine.Vector2[] startpoints = new UnityEngine.Vector2[]{
			new UnityEngine.Vector2(System.Convert.ToSingle(room.originX),System.Convert.ToSingle(room.originY)),
			new UnityEngine.Vector2(System.Convert.ToSingle(room.originX),System.Convert.ToSingle(room.originY+room.sizeY-1)),
			new UnityEngine.Vector2(System.Convert.ToSingle(room.originX+room.sizeX-1),System.Convert.ToSingle(room.originY+room.sizeY-1)),
			new UnityEngine.Vector2(System.Convert.ToSingle(room.originX+room.sizeX-1),System.Convert.ToSingle(room.originY)),
			new UnityEngine.Vector2(System.Convert.ToSingle(room.originX+1),System.Convert.ToSingle(room.originY+1))};
		// The step for each start point that points into the room: (1,1) from the bottom-left
		// corner, (1,-1) from the top-left, and so on. Index 4 shares the step of corner 0.
		UnityEngine.Vector2[] directions = new UnityEngine.Vector2[]{new UnityEngine.Vector2(1,1),
			new UnityEngine.Vector2(1,-1),
			new UnityEngine.Vector2(-1,-1),
			new UnityEngine.Vector2(-1,1),
			new UnityEngine.Vector2(1,1)};
		int i;
		int j;
		// auxArray[0][0] indexes both arrays, so it must be 0 to 4 or the lookup throws. For
		// corner 2 the steps are -1 and -1, and both loops walk toward the origin.
		int additionI = System.Convert.ToInt32(directions[AuxValue(room, 0, 0)].x);
		int additionJ = System.Convert.ToInt32(directions[AuxValue(room, 0, 0)].y);
		// Corner pieces are rotated by the entry for the chosen corner. Index 4 repeats 0.
		int[] orientations = new int[]{0,90,180,270,0};	
		// Set once a piece is placed at the start cell, so that the y check cannot place a second
		// one there.
		bool wallConstructed = false;
		// Every wall piece in the x row shares this rotation, taken from the y step alone. Door
		// pieces and the additionalPrefabs[1] piece use the reversed one, turned a further half
		// turn.
		tmp2Quat = UnityEngine.Quaternion.Euler(0,IncsToOrientation(0,additionJ),0);
		tmpReverseQuat = UnityEngine.Quaternion.Euler(0,IncsToOrientation(0,additionJ)+180,0);
		// The x row sits on the last row of the block. With start y 3, extent 2 and step 1, j = 3
		// + 2 - 1 = 4.
		j = System.Convert.ToInt32((startpoints[AuxValue(room, 0, 0)].y+AuxValue(room, 0, 2)*additionJ)-additionJ);
		// The loop walks auxArray[0][1] cells from the start x. With start 2, extent 3 and step 1,
		// i takes 2, 3 and 4 and stops at 5. An extent of 0 places nothing.
		for(i=System.Convert.ToInt32(startpoints[AuxValue(room, 0, 0)].x);i!=(startpoints[AuxValue(room, 0, 0)].x+AuxValue(room, 0, 1)*additionI);i+=additionI)
		{
			// When the block spans the room's full height, no inner wall row exists along x, so
			// the row is skipped.
			if(AuxValue(room, 0, 2)<room.sizeY)
			{	
				/*Edges*/
				if(!((AuxValue(room, 0, 0)==4)&&(i==(room.originX+1))))
				{
					// Every cell gets a plain edge piece except the last one. The last cell gets a
					// corner piece unless the block spans the room's full width, where that end
					// meets the outer wall.
					if((i!=(startpoints[AuxValue(room, 0, 0)].x+AuxValue(room, 0, 1)*additionI)-additionI)||
					 (AuxValue(room, 0, 1)==room.sizeX))
					{
						//for X
						prefab = room.detailType.additionalPrefabs[4];
						tmpVec3 = P(i,j,0);
						tmpObj = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(prefab, tmpVec3,tmp2Quat);
						tmpObj.transform.parent = roomArchitecture;
					}
					else if((AuxValue(room, 0, 1)!=room.sizeX))
					{
						prefab = room.detailType.additionalPrefabs[3];
						tmpVec3 = P(i,j,0);
						tmpObj = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(prefab, tmpVec3,UnityEngine.Quaternion.Euler(0,orientations[AuxValue(room, 0, 0)],0));
						tmpObj.transform.parent = roomArchitecture;
					}
				}
				/*Misc*/
				if((i==AuxValue(room, 0, 4))&&((j+additionJ)==AuxValue(room, 0, 5))&&(AuxValue(room, 0, 3)==2))
				{	
					//constructDoor
					tmpVec3 = P(i,j,0);
					prefab = floor.type.doorPrefabs[5];
					tmpObj = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(prefab, tmpVec3, tmpReverseQuat);	
					tmpObj.transform.parent = roomArchitecture;
					tmpVec3 = P(i,(j+additionJ),0);
					prefab = room.detailType.additionalPrefabs[6];
					tmpObj = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(prefab, tmpVec3, tmpReverseQuat);	
					tmpObj.transform.parent = roomArchitecture;
				}
				else if((i==AuxValue(room, 0, 7))&&((j+additionJ)==AuxValue(room, 0, 8)))
				{
					// This cell gets additionalPrefabs[1] on the far cell instead of a plain wall
					// piece.
					tmpVec3 = P(i,(j+additionJ),0);
					prefab = room.detailType.additionalPrefabs[1];
					tmpObj = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(prefab, tmpVec3,tmpReverseQuat);	
					tmpObj.transform.parent = roomArchitecture;
				}
				else if(!((i==AuxValue(room, 0, 12))&&((j+additionJ)==AuxValue(room, 0, 13))))
				{
					tmpVec3 = P(i,j,0);
					prefab = room.detailType.additionalPrefabs[2];
					tmpObj = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(prefab, tmpVec3,tmp2Quat);
					tmpObj.transform.parent = roomArchitecture;
				}
			}
		}
		//X
		i = System.Convert.ToInt32(startpoints[AuxValue(room, 0, 0)].x);
		j = System.Convert.ToInt32(startpoints[AuxValue(room, 0, 0)].y);
		tmpVec3 = P(i,j,0);
		if(AuxValue(room, 0, 1)==1)
		{	
			// This is skipped when the passage end in [19],[20] lies one step back from the start
			// cell along y, so the two pieces never share the spot.
			if(!((i==AuxValue(room, 0, 19))&&((j-additionJ)==AuxValue(room, 0, 20))))
			{
				// The choice between basePrefab and additionalPrefabs[5] depends on two things:
				// which way the row steps and whether the cell is on the room's left edge.
				// Stepping down at originX gives [5].
				if(-additionJ==1)
				{
					if(i==room.originX)
						prefab = room.detailType.additionalPrefabs[5];
					else
						prefab = room.detailType.basePrefab;
				}
				else if(i==room.originX)
					prefab = room.detailType.basePrefab;
				else
					prefab = room.detailType.additionalPrefabs[5];
				tmp2Quat = UnityEngine.Quaternion.Euler(0,IncsToOrientation(0,-additionJ),0);
				tmpObj = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(prefab, tmpVec3,tmp2Quat);
				tmpObj.transform.parent = roomArchitecture;
				wallConstructed = true;
			}
		}
		//Y
		if((AuxValue(room, 0, 2)==1)&&(!wallConstructed))
		{
			// This mirrors the x case, checking the passage end one step back along x.
			if(!(((i-additionI)==AuxValue(room, 0, 19))&&(j==AuxValue(room, 0, 20))))
			{
				if(-additionI==1)
				{
					if(j==room.originY)
						prefab = room.detailType.basePrefab;
					else
						prefab = room.detailType.additionalPrefabs[5];
				}
				else if(j==room.originY)
					prefab = room.detailType.additionalPrefabs[5];
				else
					prefab = room.detailType.basePrefab;
				tmp2Quat = UnityEngine.Quaternion.Euler(0,IncsToOrientation(-additionI,0),0);
				tmpObj = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(prefab, tmpVec3,tmp2Quat);
				tmpObj.transform.parent = roomArchitecture;
				wallConstructed = true;
			}
		}
		// The y column faces along the x step. Its door and additionalPrefabs[1] pieces again use
		// the half-turned rotation.
		tmp2Quat = UnityEngine.Quaternion.Euler(0,IncsToOrientation(additionI,0),0);
		tmpReverseQuat = UnityEngine.Quaternion.Euler(0,IncsToOrientation(additionI,0)+180,0);
		// The column sits on the last column of the block. With start x 7, extent 3 and step -1, i
		// = 7 - 3 + 1 = 5.
		i = System.Convert.ToInt32((startpoints[AuxValue(room, 0, 0)].x+AuxValue(room, 0, 1)*additionI)-additionI);
		j = System.Convert.ToInt32(startpoints[AuxValue(room, 0, 0)].y);
		for(j=System.Convert.ToInt32(startpoints[AuxValue(room, 0, 0)].y);j!=(startpoints[AuxValue(room, 0, 0)].y+AuxValue(room, 0, 2)*additionJ);j+=additionJ)
		{
			// When the block spans the room's full width, there is no inner column to build.
			if(AuxValue(room, 0, 1)<room.sizeX)
			{
				/*Edges*/
				if(!((AuxValue(room, 0, 0)==4)&&(j==(room.originY+1))))
				{
					// Unlike the x row, the column places no corner piece at its last cell. Only
					// edge pieces go down here, and the last one is placed only when the block
					// spans the room's full height.
					if((j!=(startpoints[AuxValue(room, 0, 0)].y+AuxValue(room, 0, 2)*additionJ)-additionJ)||
					 (room.sizeY==AuxValue(room, 0, 2)))
					{
						prefab = room.detailType.additionalPrefabs[4];
						tmpVec3 = P(i,j,0);
						tmpObj = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(prefab, tmpVec3,tmp2Quat);
						tmpObj.transform.parent = roomArchitecture;
					}
				}
				/*Misc*/
				if(((i+additionI)==AuxValue(room, 0, 4))&&(j==AuxValue(room, 0, 5))&&(AuxValue(room, 0, 3)==2))
				{	
					tmpVec3 = P(i,j,0);
					//constructDoor
					prefab = floor.type.doorPrefabs[5];
					tmpObj = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(prefab, tmpVec3, tmpReverseQuat);		
					tmpObj.transform.parent = roomArchitecture;
					tmpVec3 = P((i+additionI),j,0);
					prefab = room.detailType.additionalPrefabs[6];
					tmpObj = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(prefab, tmpVec3, tmpReverseQuat);	
					tmpObj.transform.parent = roomArchitecture;
				}
				else if(((i+additionI)==AuxValue(room, 0, 7))&&(j==AuxValue(room, 0, 8)))
				{
					tmpVec3 = P((i+additionI),j,0);
					prefab = room.detailType.additionalPrefabs[1];
					tmpObj = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(prefab, tmpVec3,tmpReverseQuat);	
					tmpObj.transform.parent = roomArchitecture;
				}
				else if(!(((i+additionI)==AuxValue(room, 0, 12))&&(j==AuxValue(room, 0, 13))))
				{
					prefab = room.detailType.additionalPrefabs[2];
					tmpVec3 = P(i,j,0);
					tmpObj = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(prefab, tmpVec3,tmp2Quat);
					tmpObj.transform.parent = roomArchitecture;
				}
				
			}
		}
		// Corner 4 starts one cell inside the room, so its block also gets a row along originY+1
		// and a column along originX+1, built with fixed rotations. With originX 2 and extent 3,
		// the row covers i = 3 to 5.
		if(AuxValue(room, 0, 0)==4)
		{
			tmp2Quat = UnityEngine.Quaternion.Euler(0,180,0);
			tmpReverseQuat = UnityEngine.Quaternion.identity;
			j = room.originY+1;
			for(i=room.originX+1;i<=room.originX+AuxValue(room, 0, 1);i++)
			{
				tmpVec3 = P(i,j,0);
				// Both ends of the row get corner pieces, rotated 180 at the first cell and 90 at
				// the last. The cells between get edge pieces.
				if(i==(room.originX+1))
				{
					prefab = room.detailType.additionalPrefabs[3];
					tmpObj = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(prefab, tmpVec3,UnityEngine.Quaternion.Euler(0,orientations[2],0));
					tmpObj.transform.parent = roomArchitecture;
				}
				else if(i==(room.originX+AuxValue(room, 0, 1)))
				{
					prefab = room.detailType.additionalPrefabs[3];
					tmpObj = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(prefab, tmpVec3,UnityEngine.Quaternion.Euler(0,orientations[1],0));
					tmpObj.transform.parent = roomArchitecture;
				}
				else
				{
					prefab = room.detailType.additionalPrefabs[4];
					tmpObj = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(prefab, tmpVec3,tmp2Quat);
					tmpObj.transform.parent = roomArchitecture;
				}
				// Here the door cell is matched by position alone, one row below the wall, without
				// testing auxArray[0][3].
				if(i==AuxValue(room, 0, 4)&&((j-1)==AuxValue(room, 0, 5)))
				{
					
					prefab = floor.type.doorPrefabs[5];
					tmpObj = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(prefab, tmpVec3, tmpReverseQuat);		
					tmpObj.transform.parent = roomArchitecture;
					tmpVec3 = P(i,(j-1),0);
					prefab = room.detailType.additionalPrefabs[6];
					tmpObj = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(prefab, tmpVec3, tmpReverseQuat);	
					tmpObj.transform.parent = roomArchitecture;
				}
				else if((i==AuxValue(room, 0, 7))&&((j-1)==AuxValue(room, 0, 8)))
				{	
					tmpVec3 = P(i,(j-1),0);
					prefab = room.detailType.additionalPrefabs[1];
					tmpObj = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(prefab, tmpVec3,tmpReverseQuat);	
					tmpObj.transform.parent = roomArchitecture;
				}
				else if(!((i==AuxValue(room, 0, 12))&&((j-AuxValue(room, 0, 13))==1)))
				{
					prefab = room.detailType.additionalPrefabs[2];
					tmpVec3 = P(i,j,0);
					tmpObj = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(prefab, tmpVec3,tmp2Quat);
					tmpObj.transform.parent = roomArchitecture;
				}
			}
			tmp2Quat = UnityEngine.Quaternion.Euler(0,270,0);
			tmpReverseQuat = UnityEngine.Quaternion.Euler(0,90,0);
			i = room.originX+1;
			for(j=room.originY+1;j<=room.originY+AuxValue(room, 0, 2);j++)
			{
				// The first cell already received a corner piece from the row loop, so the column
				// starts its edge pieces one cell later and ends with a corner rotated 270.
				if(j!=(room.originY+1))
				{
					if(j==(room.originY+AuxValue(room, 0, 2)))
					{
						prefab = room.detailType.additionalPrefabs[3];
						tmpVec3 = P(i,j,0);
						tmpObj = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(prefab, tmpVec3,UnityEngine.Quaternion.Euler(0,orientations[3],0));
						tmpObj.transform.parent = roomArchitecture;
					}
					else
					{
						prefab = room.detailType.additionalPrefabs[4];
						tmpVec3 = P(i,j,0);
						tmpObj = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(prefab, tmpVec3,tmp2Quat);
						tmpObj.transform.parent = roomArchitecture;
					}
				}
				// The far cell lies one column to the left, and the same door,
				// additionalPrefabs[1] or gap rule applies.
				if(((i-1)==AuxValue(room, 0, 4))&&(j==AuxValue(room, 0, 5)))
				{	
					tmpVec3 = P(i,j,0);
					prefab = floor.type.doorPrefabs[5];
					tmpObj = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(prefab, tmpVec3, tmpReverseQuat);		
					tmpObj.transform.parent = roomArchitecture;
					tmpVec3 = P((i-1),j,0);
					prefab = room.detailType.additionalPrefabs[6];
					tmpObj = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(prefab, tmpVec3, tmpReverseQuat);	
					tmpObj.transform.parent = roomArchitecture;
				}
				else if(((i-1)==AuxValue(room, 0, 7))&&(j==AuxValue(room, 0, 8)))
				{
					tmpVec3 = P((i-1),j,0);
					prefab = room.detailType.additionalPrefabs[1];
					tmpObj = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(prefab, tmpVec3,tmpReverseQuat);	
					tmpObj.transform.parent = roomArchitecture;
				}
				else if(!(((i-1)==AuxValue(room, 0, 12))&&(j==AuxValue(room, 0, 13))))
				{
					prefab = room.detailType.additionalPrefabs[2];
					tmpVec3 = P(i,j,0);
					tmpObj = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(prefab, tmpVec3,tmp2Quat);
					tmpObj.transform.parent = roomArchitecture;
				}
			}
		}
		// In mode 1, the passage prefab is placed at both ends, [17],[18] and [19],[20]. The
		// second end is turned a half turn from the angle in [10].
		if(AuxValue(room, 0, 3)==1)
		{
			prefab = floor.type.secretPassagePrefabs[6];
			tmp2Quat = UnityEngine.Quaternion.Euler(0,System.Convert.ToSingle(AuxValue(room, 0, 10)),0);
			i = System.Convert.ToInt32(AuxValue(room, 0, 17));
			j = System.Convert.ToInt32(AuxValue(room, 0, 18));
			tmpVec3 = P(i,j,0);
			tmpObj = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(prefab, tmpVec3,tmp2Quat);
			tmpObj.transform.parent = roomArchitecture;
			tmp2Quat = UnityEngine.Quaternion.Euler(0, System.Convert.ToSingle(AuxValue(room, 0, 10)+180), 0);
			i = System.Convert.ToInt32(AuxValue(room, 0, 19));
			j = System.Convert.ToInt32(AuxValue(room, 0, 20));
			tmpVec3 = P(i,j,0);
			tmpObj = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(prefab, tmpVec3, tmp2Quat);
			tmpObj.transform.parent = roomArchitecture;
		}
		// Also in mode 1, only the additionalPrefabs[6] piece goes on the door cell, rotated by
		// the angle in [6], with no door prefab.
		if(AuxValue(room, 0, 3)==1)
		{			
			prefab = room.detailType.additionalPrefabs[6];
			i = System.Convert.ToInt32(AuxValue(room, 0, 4));
			j = System.Convert.ToInt32(AuxValue(room, 0, 5));
			tmpVec3 = P(i,j,0);
			tmp2Quat = UnityEngine.Quaternion.Euler(0,System.Convert.ToSingle(AuxValue(room, 0, 6)),0);
			tmpObj = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(prefab, tmpVec3,tmp2Quat);
			tmpObj.transform.parent = roomArchitecture;
		}
		// A negative value in [21] means no furniture piece. Otherwise it goes on the cell
		// [21],[22], rotated by [23].
		if(AuxValue(room, 0, 21)>=0)
		{
				prefab = room.detailType.additionalPrefabs[0];
				i = System.Convert.ToInt32(AuxValue(room, 0, 21));
				j = System.Convert.ToInt32(AuxValue(room, 0, 22));
				tmpVec3 = P(i,j,0);
				tmp2Quat = UnityEngine.Quaternion.Euler(0,System.Convert.ToSingle(AuxValue(room, 0, 23)),0);
				tmpObj = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(prefab, tmpVec3,tmp2Quat);
				tmpObj.transform.parent = roomArchitecture;
		}
	}

}

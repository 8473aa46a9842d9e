/*
 * Places painting prefabs along the four edges of a room's grid rectangle, one cell per entry in
 * auxArray lists 1 to 4. Each wall's loop picks a prefab and a cell through P, then parents the
 * instance under roomArchitecture. Each wall is rotated a further quarter turn. AuxCount and
 * AuxValue read the untyped lists as IList.
 */
using UnityEngine;
using Random = UnityEngine.Random;

using System;
using System.Collections;

public partial class WorldFunctions : MonoBehaviour
{
	//----------------------------------------//
	// ADD IN PAINTINGS TO GALLERY            //
	//----------------------------------------//
	
	public virtual void ConstructStudyPaintings(Room room) {
		//NOTE THAT ALL WALLS INITIALLY POINT UP
		
		if (AuxCount(room.auxArray[1]) == 0) {
			// Only list 1 is checked, so when it is empty no wall gets paintings, even if lists 2
			// to 4 have entries.
			print ("COULD NOT CONSTRUCT STUDY PAINTINGS FOR SOME REASON");
			return;
		}
		
		GameObject ins=null;
		Vector3 position=new Vector3();
		Quaternion orientation=new Quaternion();
		GameObject dummy=null;
		orientation=Quaternion.identity;
		
		for (int i=0;i<AuxCount(room.auxArray[1]);i++) {
			if (AuxValue(room.auxArray[1], i)>=0) {
				// Entry value v selects additionalPrefabs[7+v], so 0 gives index 7 and 3 gives 10.
				dummy=room.detailType.additionalPrefabs[7+AuxValue(room.auxArray[1], i)];
				// Wall 1 is the far row originY+sizeY-1, and entry i sits at column originX+i.
				position=P(room.originX+i, room.originY+room.sizeY-1, 0);
				ins=Instantiate(dummy,position,orientation) as GameObject;
				ins.transform.parent=roomArchitecture;
			}
		}
		
		orientation=Quaternion.Euler(0,90,0);
		for (int j=0;j<AuxCount(room.auxArray[2]);j++) {
			if (AuxValue(room.auxArray[2], j)>=0) {
				dummy=room.detailType.additionalPrefabs[7+AuxValue(room.auxArray[2], j)];
				// Wall 2 is the last column, and entry j sits at row originY+j.
				position=P(room.originX+room.sizeX-1, room.originY+j, 0);
				ins=Instantiate(dummy,position,orientation) as GameObject;
				ins.transform.parent=roomArchitecture;
			}
		}
		
		orientation=Quaternion.Euler(0,180,0);
		for (int k=0;k<AuxCount(room.auxArray[3]);k++) {
			if (AuxValue(room.auxArray[3], k)>=0) {
				dummy=room.detailType.additionalPrefabs[7+AuxValue(room.auxArray[3], k)];
				position=P(room.originX+k, room.originY, 0);
				ins=Instantiate(dummy,position,orientation) as GameObject;
				ins.transform.parent=roomArchitecture;
			}
		}
		
		orientation=Quaternion.Euler(0,270,0);
		for (int l=0;l<AuxCount(room.auxArray[4]);l++) {
			if (AuxValue(room.auxArray[4], l)>=0) {
				dummy=room.detailType.additionalPrefabs[7+AuxValue(room.auxArray[4], l)];
				position=P(room.originX, room.originY+l, 0);
				ins=Instantiate(dummy,position,orientation) as GameObject;
				ins.transform.parent=roomArchitecture;
			}
		}
	}
	
	//number of entries in one of a room's auxiliary lists
	private static int AuxCount(object list) {
		return ((IList)list).Count;
	}
	
	//entry of one of a room's auxiliary lists as a whole number
	private static int AuxValue(object list, int index) {
		// Convert.ToInt32 rounds fractional values to the nearest integer, and ties go to even, so
		// 2.5 gives 2 and 3.5 gives 4.
		return Convert.ToInt32(((IList)list)[index]);
	}
}

/*
 * Builds a 3x3 room out of prefabs, all parented under roomArchitecture. The four base corner
 * pieces are placed first, each chosen by whether an entrance or secret entrance is near that
 * corner. If the room has auxiliary data, its rows then drive the rest. Row 0 holds the layout
 * switches: side-shaft direction, top-tile direction, sideways offset, a prefab index and a final
 * lantern flag. Rows 1 to 3 are sequences of climb-piece prefab indices for the central shaft and
 * the two outer shafts. AuxValue and AuxLength read those rows through the Boo/UnityScript
 * runtime, so they may hold untyped values.
 */
using UnityEngine;

public partial class WorldFunctions : MonoBehaviour{
	
	//A 3x3 room with spikes
	public virtual  void  ConstructSpikesRoom3x3 ( Floor floor  ,  Room room  ){
		GameObject prefab ;
		GameObject construction ;
		Vector3 pos = new Vector3 ( 0 , 0 , 0 ) ;
		// The zero quaternion is never used; rot is assigned again before every Instantiate.
		Quaternion rot = new Quaternion ( 0 , 0 , 0 , 0 ) ;
		
		// Every climb piece and secret-entrance piece is moved down by this amount on y after its
		// position is computed.
		float secretOffset = -0.4f;
		pos = P ( room.originX + 1 , room.originY + 1 , 0 ) ;
		// Index order matches the corner order below: 0 is (originX, originY), 1 is (originX,
		// originY+2), 2 is (originX+2, originY+2), 3 is (originX+2, originY).
		bool[] flag = new bool[4] ;
		flag[0] = EntranceNear ( room.originX , room.originY , floor ) ||  TileIsNearSecretEntrance ( floor , room.originX , room.originY ) ;
		flag[1] = EntranceNear ( room.originX , (room.originY + 2) , floor ) ||  TileIsNearSecretEntrance ( floor , room.originX , (room.originY + 2) ) ;
		flag[2] = EntranceNear ( (room.originX + 2) , (room.originY + 2) , floor ) ||  TileIsNearSecretEntrance ( floor , (room.originX + 2) , (room.originY + 2) ) ;
		flag[3] = EntranceNear ( (room.originX + 2) , room.originY , floor ) ||  TileIsNearSecretEntrance ( floor , (room.originX + 2) , room.originY ) ;
		
		
		//Construction of base
			rot = Quaternion.Euler ( 0 , 270, 0 ) ;
			// All four base pieces share the centre position and differ only in rotation (270, 0,
			// 90, 180), so each rotation covers one corner; a flagged corner gets
			// additionalPrefabs[9] instead of the plain column base.
			if(flag[0]) prefab = room.detailType.additionalPrefabs[9] ;
			else prefab = room.detailType.columnPrefabBase ;
			construction = Instantiate ( prefab , pos ,rot) as GameObject;
			construction.transform.parent = roomArchitecture;
			rot = Quaternion.identity ;
			
			if(flag[1]) prefab = room.detailType.additionalPrefabs[9] ;
			else prefab = room.detailType.columnPrefabBase ;
			construction = Instantiate ( prefab , pos ,rot) as GameObject;
			construction.transform.parent = roomArchitecture;
			
			
			rot = Quaternion.Euler ( 0 , 90 , 0 ) ;
			if(flag[2]) prefab =  room.detailType.additionalPrefabs[9];
			else prefab =  room.detailType.columnPrefabBase;
			construction = Instantiate ( prefab , pos ,rot) as GameObject;
			construction.transform.parent = roomArchitecture;
			
			
			rot = Quaternion.Euler ( 0,180,0 ) ;
			if(flag[3]) prefab = room.detailType.additionalPrefabs[9] ;
			else prefab =  room.detailType.columnPrefabBase;
			construction = Instantiate ( prefab , pos ,rot) as GameObject;
			construction.transform.parent = roomArchitecture;
		
		//custom variables
		if(room.auxArray == null) return;
		// Without aux data only the base above is built. basePrefab is placed at the centre only
		// when the last entry of row 0 equals 1.
		prefab = room.detailType.basePrefab ;
		pos = P ( room.originX + 1 , room.originY + 1 , 0 ) ;
		
		//middle lantern
		if(AuxValue(room, 0, AuxLength(room, 0) - 1) == 1){
			construction = Instantiate ( prefab , pos , Quaternion.identity ) as GameObject ;
			construction.transform.parent = roomArchitecture;
		}

		rot = Quaternion.identity ;
		
		// The column runs from level 1 up to height; when either side-shaft entry (row 0, index 0
		// or 1) is set, posz grows by one so the column also reaches level height+1.
		int posz = room.height + 1;
		
		int modif = 0;
		if(AuxValue(room, 0, 1) >= 0 || AuxValue(room, 0, 0) >= 0) posz++;
		prefab = room.detailType.columnPrefabHTile;
		for (int i = 1; i < posz; i++)
		{
			pos = P (room.originX + 1, room.originY + 1, i);
			// The first else pairs with the inner if and the second with the outer one. Both else
			// branches stack one plain horizontal column tile, so the special block runs only at
			// level == height with row 0 index 2 set.
			if(i == room.height) if(AuxValue(room, 0, 2) >= 0)
			{
				prefab = room.detailType.columnPrefabTile;
				// Maps direction 0..3 to a yaw of 0, 90, 180 or 270 degrees, added to every piece
				// in this block. For example, direction 2 gives tiles at 90 and 0 degrees (270+180
				// wraps).
				switch (AuxValue(room, 0, 2))
				{
					case 0:
						modif = 0;
						break;
						
					case 1:
						modif = 90;
						break;
					
					case 2:
						modif = 180;
						break;
						
					case 3:
						modif = 270;
						break;
				}
				
				rot = Quaternion.Euler (0, 270 + modif, 0);
				prefab = room.detailType.columnPrefabTile;
				construction = Instantiate(prefab, pos, rot) as GameObject;
				construction.transform.parent = roomArchitecture;
				
				rot = Quaternion.Euler(0,180+modif,0);
				construction = Instantiate(prefab, pos, rot) as GameObject;
				construction.transform.parent = roomArchitecture;
				
				rot = Quaternion.Euler (0, modif, 0);
				prefab = prefab = room.detailType.additionalPrefabs[9];
				construction = Instantiate (prefab, pos, rot ) as GameObject;
				construction.transform.parent = roomArchitecture;
				
				rot = Quaternion.Euler (0, 90 + modif, 0);
				construction = Instantiate (prefab, pos, rot ) as GameObject;
				construction.transform.parent = roomArchitecture;
				
				// The two extra additionalPrefabs[9] pieces go one level lower, at height-1, with
				// the same two rotations as the pair above.
				pos = P(room.originX + 1, room.originY + 1, i - 1);
				
				rot = Quaternion.Euler(0, modif, 0);
				construction = Instantiate ( prefab , pos ,rot) as GameObject;
				construction.transform.parent = roomArchitecture;
				
				rot = Quaternion.Euler(0, 90 + modif, 0);
				construction = Instantiate ( prefab , pos ,rot) as GameObject;
				construction.transform.parent = roomArchitecture;
			}
			else
			{
				prefab = room.detailType.columnPrefabHTile;
				
				rot = Quaternion.identity;
				construction = Instantiate(prefab, pos, rot) as GameObject;
				construction.transform.parent = roomArchitecture;
			}
			else
			{
				prefab = room.detailType.columnPrefabHTile;
				rot = Quaternion.identity;
				construction = Instantiate(prefab, pos, rot) as GameObject;
				construction.transform.parent = roomArchitecture;
			}
		}
		
		// Shaft pieces use whatever rot the column loop left behind: identity, or 90+modif if the
		// last level took the special branch.
		pos = P(room.originX + 1, room.originY + 1, 0);
		construction = Instantiate (room.detailType.additionalPrefabs[5], pos, rot) as GameObject;
		construction.transform.parent = roomArchitecture;
		
		prefab = room.detailType.additionalPrefabs[6];
		// Middle shaft pieces fill levels 1 to height-1; additionalPrefabs[5] is the bottom at
		// level 0 and additionalPrefabs[7] is placed at height-1, the same level as the last
		// middle piece.
		for (int i = 1; i < room.height; i++)
		{
			pos = P(room.originX + 1, room.originY + 1, i);
			construction = Instantiate (prefab, pos, rot) as GameObject;
			construction.transform.parent = roomArchitecture;
		}
		
		pos = P(room.originX + 1, room.originY + 1, room.height - 1);
		construction = Instantiate (room.detailType.additionalPrefabs[7], pos, rot) as GameObject;
		construction.transform.parent = roomArchitecture;
		
		
		
		int spinModifier = 0;
		print("room.auxArray[1].length = " + AuxLength(room, 1));
		// Row 1 entry 0 is a start angle; subtracting 90 gives the first yaw. For example, 180
		// starts the pieces at 90 degrees.
		float spin = AuxValue(room, 1, 0) - 90;
		rot = Quaternion.Euler (0, spin, 0);
		
		// Entries 1 to length-2 are placed, one per level starting at level 0. The last entry is
		// never placed but can be read as the lookahead for the piece before it.
		for (int i = 1 ; i < AuxLength(room, 1) - 1 ; i ++)
		{
			pos = P(room.originX + 1, room.originY + 1, i - 1);
			pos.y = pos.y + secretOffset;
			// Each entry is both the prefab index and the turn rule. 0 and 3 turn 90 degrees, or
			// 180 when the next entry is 2; 1 turns 180; 2 keeps the yaw. Example: spin 90 with
			// entries 0 then 2 gives the next piece 270, and the 2 after it stays at 270.
			prefab = room.detailType.additionalPrefabs[AuxValue(room, 1, i)];
			construction = Instantiate (prefab, pos, rot) as GameObject;
			construction.transform.parent = roomArchitecture;
			switch (AuxValue(room, 1, i))
			{
				case 0:
					spin = Mathf.Repeat (spin + 90, 360);
					if(AuxValue(room, 1, (i + 1)) == 2) spin = Mathf.Repeat(spin + 90, 360);
					break;
				
				case 1:
					spin = Mathf.Repeat (spin + 180, 360);
					break;
				
				case 2:
					break;
				
				case 3:
					spin = Mathf.Repeat (spin + 90, 360);
					if(AuxValue(room, 1, (i + 1)) == 2) spin = Mathf.Repeat(spin + 90, 360);
					break;
			}
			rot = Quaternion.Euler (0, spin, 0);
			// This reassigns spin after rot has been set, so the new value takes effect from the
			// next level onward.
			if (i == room.height - 1 && AuxValue(room, 0, 2) >= 0)
			{
				switch(AuxValue(room, 0, 2))
				{
					case 0:
						spin = 90;
						break;
					case 1:
						spin = 180;
						break;
					case 2:
						spin = 270;
						break;
					case 3:
						spin = 0;
						break;
				}
				if(AuxValue(room, 1, (i)) == 2 || AuxValue(room, 1, (i)) == 3) spin += 90;
			}
		}

		//corner object - lantern or snakehead
		int sideshaftX = 0;
		int sideshaftY = 0;
		if(AuxValue(room, 0, 0) >= 0  || AuxValue(room, 0, 1) >= 0)
		{
			// Only one side-shaft entry is expected to be set; Max picks it because unset entries
			// are negative. Each direction moves the shaft four tiles out from the centre along
			// one axis, e.g. 0 gives (originX+1, originY+5) with yaw 0.
			int modifier = Mathf.Max(AuxValue(room, 0, 0) , AuxValue(room, 0, 1) );
			rot = Quaternion.identity;
			
			switch(modifier)
			{
				case 0:
					sideshaftX = room.originX + 1 ;
					sideshaftY = room.originY + 5 ;
					rot = Quaternion.identity;
					break;
					
				case 1:
					sideshaftX = room.originX + 5 ;
					sideshaftY = room.originY + 1 ;
					rot = Quaternion.Euler(0, 90, 0);
					break;
				
				case 2:
					sideshaftX = room.originX + 1 ;
					sideshaftY = room.originY - 3 ;
					rot = Quaternion.Euler(0, 180, 0);
					break;
					
				case 3:
					sideshaftX = room.originX - 3  ;
					sideshaftY = room.originY + 1  ;
					rot = Quaternion.Euler(0, 270, 0);
					break;
			}
			print ("sideshaftX = " + sideshaftX + " , sideshaftY = " + sideshaftY);
			
			// additionalPrefabs[10] caps the centre two levels above the room height, facing the
			// side shaft.
			pos = P (room.originX + 1, room.originY + 1, room.height + 2);
			prefab = room.detailType.additionalPrefabs[10];
			construction = Instantiate (prefab, pos, rot) as GameObject;
			construction.transform.parent = roomArchitecture;
			
			
			// Row 0 index 0 selects a short climbing shaft; otherwise index 1 builds a full-height
			// column with a rotating stack of additionalPrefabs[17].
			if(AuxValue(room, 0, 0) >= 0)
			{
				pos = P (sideshaftX , sideshaftY , room.height);
				prefab =  room.detailType.additionalPrefabs[16];
				construction = Instantiate (prefab, pos, rot ) as GameObject;
				construction.transform.parent = roomArchitecture;
				
				prefab = room.detailType.columnPrefabHTile;
				pos = P (sideshaftX , sideshaftY , room.height + 1);
				construction = Instantiate (prefab, pos, rot ) as GameObject;
				construction.transform.parent = roomArchitecture;
				
				// Same turn rules as the centre shaft, using row 2 over levels height and
				// height+1. When entry 2 is 0 or 3, entry 3 is read as lookahead, so row 2 then
				// needs at least four entries.
				spin = AuxValue(room, 2, 0) - 90;
				rot = Quaternion.Euler (0, spin, 0);
				
				for (int i = 1 ; i < 3 ; i ++)
				{
					pos = P (sideshaftX , sideshaftY , room.height - 1 + i);
					pos.y = pos.y + secretOffset;
					prefab = room.detailType.additionalPrefabs[AuxValue(room, 2, i)];
					construction = Instantiate (prefab, pos, rot) as GameObject;
					construction.transform.parent = roomArchitecture;
					switch (AuxValue(room, 2, i))
					{
						case 0:
							spin = Mathf.Repeat (spin + 90, 360);
							if(AuxValue(room, 2, (i + 1)) == 2) spin = Mathf.Repeat(spin + 90, 360);
							break;
						
						case 1:
							spin = Mathf.Repeat (spin + 180, 360);
							break;
						
						case 2:
							break;
						
						case 3:
							spin = Mathf.Repeat (spin + 90, 360);
							if(AuxValue(room, 2, (i + 1)) == 2) spin = Mathf.Repeat(spin + 90, 360);
							break;
					}
					rot = Quaternion.Euler (0, spin, 0);
				}
			}
			else
			{
				rot = Quaternion.identity ;
				prefab = room.detailType.columnPrefabHTile;
				for(int i = 1; i < room.height + 2 ; i++)
				{
					pos = P (sideshaftX , sideshaftY , i);
					construction = Instantiate(prefab, pos, rot) as GameObject;
					construction.transform.parent = roomArchitecture;
				}
				
				// The start yaw comes from the first flagged corner in index order, or 90 if none
				// is flagged. Each level then turns 90 more, e.g. 180, 270, 0, 90, and so on.
				if(flag[0]) spin = 180 ;
				else if(flag[1]) spin = 270 ;
				else if(flag[2]) spin = 0 ;
				else spin = 90 ;
				rot = Quaternion.Euler (0, spin, 0);
				prefab = room.detailType.additionalPrefabs[17];
				for(int i = 0; i < room.height + 2; i ++)
				{
					pos = P (sideshaftX , sideshaftY , i);
					construction = Instantiate(prefab, pos, rot) as GameObject;
					construction.transform.parent = roomArchitecture;
					spin = Mathf.Repeat(spin + 90, 360);
					rot = Quaternion.Euler (0,spin,0);
				}
				
				// Converts the top-tile direction to a yaw one quarter turn ahead (0→90, 1→180,
				// 2→270, 3→0), or 0 when there is no top tile.
				if(AuxValue(room, 0, 2) >= 0)
				{
					switch(AuxValue(room, 0, 2))
					{
						case 0:
							spinModifier = 90;
							break;
						case 1:
							spinModifier = 180;
							break;
						case 2:
							spinModifier = 270;
							break;
						case 3:
							spinModifier = 0;
							break;
					}
				}
				else spinModifier = 0;
				
				// prefab is still additionalPrefabs[17] here, so an open entrance adds two of
				// those pieces at the centre, lowered by secretOffset.
				if( floor.secretEntranceOpen )
				{
					pos = P( (room.originX + 1) , (room.originY + 1) , room.height );
					pos.y = pos.y + secretOffset ;
					rot = Quaternion.Euler( 0 , spinModifier , 0 ) ;
					construction = Instantiate ( prefab , pos , rot) as GameObject;
					construction.transform.parent = roomArchitecture;
					
					pos = P( (room.originX + 1) , (room.originY + 1) , (room.height + 1) ) ;
					pos.y = pos.y + secretOffset ;
					rot = Quaternion.Euler( 0 , spinModifier + 90 , 0 ) ;
					construction = Instantiate ( prefab , pos , rot) as GameObject; 
					construction.transform.parent = roomArchitecture;
				}
				else
				{
					pos = P( (room.originX + 1) , (room.originY + 1) , room.height )  ;
					pos.y = pos.y + secretOffset ;
					prefab = room.detailType.additionalPrefabs[4];
					rot = Quaternion.Euler ( 0 , spinModifier , 0) ;
					construction = Instantiate ( prefab , pos , rot) as GameObject;
					construction.transform.parent = roomArchitecture;
					// The closed entrance piece is remembered in activeSecretEntrance.
					activeSecretEntrance = construction;
				}
			}
		}
		else
		{
			// With no side shaft the centre is closed by a ceiling box at height+1.
			pos = P (room.originX + 1, room.originY + 1, room.height + 1);
			prefab = room.detailType.ceilingBox;
			construction = Instantiate(prefab, pos, rot) as GameObject;
			construction.transform.parent = roomArchitecture;
		}
		
		
		
		//more corner objects
		if(AuxValue(room, 0, 2) >= 0)
		{
			pos = P(room.originX + 1, room.originY + 1, room.height);
			spin = 0;
			int offsetX = 0;
			int offsetY = 0;
			// Outer pieces sit two levels below the room height.
			int wallHeight = room.height - 2;
			// Each direction places the outer piece five tiles from the centre and gives spin a
			// yaw opposite to rot. For example, direction 0 puts it at (originX+1, originY+6) with
			// spin 180 and rot 0.
			switch(AuxValue(room, 0, 2))
			{
				case 0:
					offsetX = room.originX + 1;
					offsetY = room.originY + 6;
					spin = 180;
					rot = Quaternion.identity;
					break;
				
				case 1:
					offsetX = room.originX + 6;
					offsetY = room.originY + 1;
					spin = 270;
					rot = Quaternion.Euler(0, 90, 0);
					break;
					
				case 2:
					offsetX = room.originX + 1;
					offsetY = room.originY - 4;
					rot = Quaternion.Euler(0, 180, 0);
					spin = 0;
					break;
					
				case 3:
					offsetX = room.originX - 4;
					offsetY = room.originY + 1;
					spin = 90;
					rot = Quaternion.Euler(0, 270, 0);
					break;
			}
			
			// additionalPrefabs[8] goes at the centre at room height using rot; the outer piece at
			// the offset tile uses spin.
			prefab = room.detailType.additionalPrefabs[8];
			construction = Instantiate (prefab, pos, rot) as GameObject;
			construction.transform.parent = roomArchitecture;
			
			pos = P(offsetX, offsetY, wallHeight);
			rot = Quaternion.Euler(0, spin, 0);
			prefab = room.detailType.additionalPrefabs[11];
			construction = Instantiate(prefab, pos, rot) as GameObject;
			construction.transform.parent = roomArchitecture;
			
			// Row 0 index 3 chooses which way the extra shaft steps sideways. The 14/15 choice
			// swaps between the Y-axis directions (0, 2) and the X-axis directions (1, 3). That
			// prefab uses the outer piece's position and spin rotation.
			if(AuxValue(room, 0, 3) >= 0)
			{
				if(AuxValue(room, 0, 3) == 0 ) 
					if(AuxValue(room, 0, 2) == 0 || AuxValue(room, 0, 2) == 2) prefab = room.detailType.additionalPrefabs[14];
					else prefab = room.detailType.additionalPrefabs[15];
				else
					if(AuxValue(room, 0, 2) == 0 || AuxValue(room, 0, 2) == 2) prefab = room.detailType.additionalPrefabs[15];
					else prefab = room.detailType.additionalPrefabs[14];
				construction = Instantiate (prefab, pos, rot) as GameObject;
				construction.transform.parent = roomArchitecture;
				// The extra shaft moves four tiles across the outer piece's axis, along X for
				// directions 0 and 2, otherwise along Y.
				if(AuxValue(room, 0, 2) == 0 || AuxValue(room, 0, 2) == 2) 
				{
					if(AuxValue(room, 0, 3) == 0)
					{
						sideshaftX = offsetX - 4;
						spin = 180;
					}
					else
					{
						sideshaftX = offsetX + 4;
						spin = 0;
					}
					sideshaftY = offsetY;
				}
				
				else
				{
					if(AuxValue(room, 0, 3) == 0)
					{
						sideshaftY = offsetY + 4;
						spin = 270;
					}
					else
					{
						sideshaftY = offsetY - 4;
						spin = 90;
					}
					sideshaftX = offsetX;
				}
				rot = Quaternion.Euler(0, spin, 0);
				
				// Row 3 entries 1 to 3 stack from level height to height+2 with the same turn
				// rules. A 0 or 3 at entry 3 reads entry 4 as lookahead.
				for(int i = 1; i < 4; i++)
				{
					pos = P( sideshaftX , sideshaftY , room.height - 1 + i);
					pos.y = pos.y + secretOffset ;
					prefab = room.detailType.additionalPrefabs[AuxValue(room, 3, i)];
					construction = Instantiate (prefab, pos, rot) as GameObject;
					construction.transform.parent = roomArchitecture;
					switch (AuxValue(room, 3, i))
					{
						case 0:
							spin = Mathf.Repeat (spin + 90, 360);
							if(AuxValue(room, 3, (i + 1)) == 2) spin = Mathf.Repeat(spin + 90, 360);
							break;
						
						case 1:
							spin = Mathf.Repeat (spin + 180, 360);
							break;
						
						case 2:
							break;
						
						case 3:
							spin = Mathf.Repeat (spin + 90, 360);
							if(AuxValue(room, 3, (i + 1)) == 2) spin = Mathf.Repeat(spin + 90, 360);
							break;
					}
					rot = Quaternion.Euler (0, spin, 0);
				}

			}
			else
			{
				// Without a sideways shaft, row 0 index 4 is used directly as the prefab index at
				// the outer position.
				prefab = room.detailType.additionalPrefabs[AuxValue(room, 0, 4)];
				construction = Instantiate (prefab, pos, rot) as GameObject;
				construction.transform.parent = roomArchitecture;
			}
		}
	}
	
	//Reads one entry of the room's auxiliary data as a whole number
	private static int AuxValue ( Room room , int row , int index ){
		// Reads the entry at index from the given row through the Boo runtime slice call and
		// unboxes it to int; the tests above treat negative values as "unset".
		return Boo.Lang.Runtime.RuntimeServices.UnboxInt32 ( Boo.Lang.Runtime.RuntimeServices.GetSlice ( room.auxArray[row] , string.Empty , new object[]{ index } ) ) ;
	}
	
	//Length of one row of the room's auxiliary data
	private static int AuxLength ( Room room , int row ){
		// Reads the row's dynamic length property through the UnityScript runtime and unboxes it
		// to int.
		return Boo.Lang.Runtime.RuntimeServices.UnboxInt32 ( UnityScript.Lang.UnityRuntimeServices.GetProperty ( room.auxArray[row] , "length" ) ) ;
	}
}

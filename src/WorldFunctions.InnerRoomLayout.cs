/*
 * Chooses where a study's inner room sits inside its room, how big it is and how it is entered,
 * and stores the result in the room for later use. Each corner free of entrances becomes a
 * candidate. When the room is 10 cells around, the middle is a candidate too. One candidate is
 * then picked, either lined up with a roof entry or sized freely and reached by a hidden wall
 * passage. It then collects the cells next to the inner room from which it can be entered and
 * reserves some of them. The picks are written in order into numbered slots through SetStudyAux,
 * and the bed and paintings follow.
 */
using UnityEngine;

public partial class WorldFunctions : MonoBehaviour

{
    /// <summary>
    /// Returns false, with nothing written, when no corner is free and the middle case does not
    /// apply. Otherwise it marks floor.secretPassageGrid, room.miniMaze and room.objectGrid, fills
    /// the aux slots, and returns true.
    /// </summary>
    public
    //////////////////////////////////
    //CREATE INNER ROOM OF A STUDY-//
    /////////////////////////////////////////////////////
    //CREATE INNER STUDY ROOM, SECRET PASSAGE IMPLEMENTATION
    virtual bool CreateStudyInnerRoom(Floor floor, Room room)
    
    {
    //Aux variables
    UnityScript.Lang.Array innerRoomPlacement=new UnityScript.Lang.Array(); //AVAILABLE ENTRIES: 0(top),1(left),2,3,4(middle). Vector has size and lenght
    // i and j are the walking cell; distance counts free cells along y and distance2 along x. temp
    // and temp2 count along the opposite edges. k and l are reused later as scratch indexes.
    int i=0; int j=0; int k=0; int l=0;
    int distance=0; int distance2=0;
    int temp=0; int temp2=0;
    // Corner 0 is (originX, originY). Each walk stops at the first cell where EntranceNear is
    // true, or at the room edge, so a run equals sizeY or sizeX only when the whole side is free.
    if (!(EntranceNear(room.originX,room.originY,floor)))
    {
    i=room.originX; j=room.originY;
    while (!(EntranceNear(i,j,floor)) && j < room.originY + room.sizeY) {distance+=1; j+=1;}
    j=room.originY; i=room.originX;
    while (!(EntranceNear(i,j,floor)) && i < room.originX + room.sizeX) {distance2+=1; i+=1;}
    // Only when the x walk covered the full width is the y run along the far column (temp2)
    // measured. Likewise the full-height case measures the x run along the far row (temp).
    if (distance2 == room.sizeX) 
    {i=room.originX + room.sizeX-1; temp2=0; j=room.originY;
     while (!(EntranceNear(i,j,floor)) && j < room.originY + room.sizeY) {temp2+=1; j+=1;}
    }
    if (distance == room.sizeY ) 
    {j=room.originY + room.sizeY-1; temp=0; i=room.originX;
     while (!(EntranceNear(i,j,floor)) && i < room.originX + room.sizeX) {temp+=1; i+=1;}
    }     
    
    // The x run is capped by temp and the y run by temp2. The pushed Vector3 holds (corner index,
    // x extent, y extent).
    if (distance == room.sizeY) distance2=Mathf.Min(temp,distance2);
    if (distance2 == room.sizeX) distance=Mathf.Min(temp2,distance);
    innerRoomPlacement.Push(new Vector3(0,distance2,distance));
    }
    // Corner 1 is (originX, originY+sizeY-1), so the y walks go downward. It otherwise mirrors
    // corner 0.
    if (!(EntranceNear(room.originX,room.originY+room.sizeY-1,floor)))
    {
    distance=0; distance2=0; 
    i=room.originX; j=(room.originY+room.sizeY-1);
    while (!(EntranceNear(i,j,floor)) && j >= room.originY) {distance+=1; j-=1;}
    j=(room.originY+room.sizeY-1); i=room.originX;
    while (!(EntranceNear(i,j,floor)) && i < room.originX + room.sizeX) {distance2+=1; i+=1;}
    if (distance2 == room.sizeX) 
    {i=room.originX + room.sizeX-1; temp2=0; j=(room.originY+room.sizeY-1);
     while (!(EntranceNear(i,j,floor)) && j >= room.originY) {temp2+=1; j-=1;}
    }
    if (distance == room.sizeY ) 
    {j=room.originY; temp=0; i=room.originX;
     while (!(EntranceNear(i,j,floor)) && i < room.originX + room.sizeX) {temp+=1; i+=1;}
    }     
    if (distance == room.sizeY) distance2=Mathf.Min(temp,distance2);
      if (distance2 == room.sizeX) distance=Mathf.Min(temp2,distance);
      innerRoomPlacement.Push(new Vector3(1,distance2,distance));
    }
    // Corner 2 is the far corner, and both walks go in the negative direction.
    if (!(EntranceNear(room.originX+room.sizeX-1,room.originY+room.sizeY-1,floor)))
    {
    distance=0; distance2=0; 
    i=room.originX+room.sizeX-1; j=(room.originY+room.sizeY-1);
    while (!(EntranceNear(i,j,floor)) && j >= room.originY) {distance+=1; j-=1;}
    j=(room.originY+room.sizeY-1); i=room.originX+room.sizeX-1;
    while (!(EntranceNear(i,j,floor)) && i >= room.originX) {distance2+=1; i-=1;}
    if (distance2 == room.sizeX) 
    {i=room.originX; temp2=0; j=(room.originY+room.sizeY-1);
     while (!(EntranceNear(i,j,floor)) && j >= room.originY) {temp2+=1; j-=1;}
    }
    if (distance == room.sizeY ) 
    {j=room.originY; temp=0; i=room.originX+room.sizeX-1;
     while (!(EntranceNear(i,j,floor)) && i >= room.originX) {temp+=1; i-=1;}
    }     
    if (distance == room.sizeY) distance2=Mathf.Min(temp,distance2);
      if (distance2 == room.sizeX) distance=Mathf.Min(temp2,distance);
      innerRoomPlacement.Push(new Vector3(2,distance2,distance));
    }
    // Corner 3 is (originX+sizeX-1, originY), walking +y and -x.
    if (!(EntranceNear(room.originX+room.sizeX-1,room.originY,floor)))
    {
    distance2=0; distance=0; 
    i=room.originX+room.sizeX-1; j=room.originY;
    while (!(EntranceNear(i,j,floor)) && j < room.originY+ room.sizeY) {distance+=1; j+=1;}
    j=room.originY; i=room.originX+room.sizeX-1;
    while (!(EntranceNear(i,j,floor)) && i >= room.originX) {distance2+=1; i-=1;}
    if (distance2 == room.sizeX) 
    {i=room.originX; temp2=0; j=room.originY;
 while (!(EntranceNear(i,j,floor)) && j < room.originY+ room.sizeY) {temp2+=1; j+=1;}
    }
    if (distance == room.sizeY ) 
    {j=room.originY+ room.sizeY-1; temp=0; i=room.originX+room.sizeX-1;
 while (!(EntranceNear(i,j,floor)) && i >= room.originX) {temp+=1; i-=1;}
    }     
    if (distance == room.sizeY) distance2=Mathf.Min(temp,distance2);
      if (distance2 == room.sizeX) distance=Mathf.Min(temp2,distance);
      innerRoomPlacement.Push(new Vector3(3,distance2,distance));
    }
    // For example, a 5x5 or 4x6 room adds the middle option, index 4, with a 3x3 bound. Its final
    // size is rolled at 2 or 3 per axis.
    if (room.sizeX+room.sizeY == 10) innerRoomPlacement.Push(new Vector3(4,3,3));
    // Placements hold no position besides the corner index. Inits below turns that index into the
    // start cell.
    if (innerRoomPlacement.length==0) {return(false);}
else
    
        {
            
    // Inits is indexed by the placement's .x: the four corners in the same order as the
    // candidates, then the room centre. Integer division floors the centre, e.g. sizeX 5 gives an
    // offset of 2.
    Vector2[] Inits=new Vector2[]{new Vector2(room.originX,room.originY),new Vector2(room.originX,room.originY+room.sizeY-1),
    
        new Vector2(room.originX+room.sizeX-1,room.originY+room.sizeY-1),new Vector2(room.originX+room.sizeX-1,room.originY),
    
        new Vector2(room.originX+Mathf.FloorToInt(room.sizeX/2),room.originY+Mathf.FloorToInt(room.sizeY/2))};
Vector3 bestplacement=new Vector3(); bool nopossibleroof=true; Vector4 PlacementRoof=new Vector4(-1,-1,-1,-1);
UnityScript.Lang.Array possibleRoofs; UnityScript.Lang.Array possibleplacementAux; bool possiblewithroof;
// A roof entry is tried with the probability held in globalGameControls.studyRoofEntryRate. It is
// read by property name at run time.
if (Random.value < System.Convert.ToSingle(UnityScript.Lang.UnityRuntimeServices.GetProperty(globalGameControls,"studyRoofEntryRate"))) 
    {nopossibleroof=false; 
        //Get any possible roof placement that does not collide with the other entries of the study
possibleRoofs=PossibleRoofs(floor,room,room.exitWalkerThrough,room.targetWalkerThrough);
possibleplacementAux=new UnityScript.Lang.Array();
// A candidate survives only if some roof lies within 4 cells of its start cell. A roof with .x==0
// is compared on the x coordinate against its .z, and any other roof on the y coordinate.
for (j=0;j<innerRoomPlacement.length;j++)
    {possiblewithroof=false;
    for (i=0;(i<possibleRoofs.length && !(possiblewithroof));i++)
    {if (((Vector4)possibleRoofs[i]).x==0) 
        
            {if (Mathf.Abs(Inits[(int)((Vector3)innerRoomPlacement[j]).x].x-((Vector4)possibleRoofs[i]).z)<4) possiblewithroof=true;
        }
    else if (Mathf.Abs(Inits[(int)((Vector3)innerRoomPlacement[j]).x].y-((Vector4)possibleRoofs[i]).z)<4) possiblewithroof=true;
    }
    if (possiblewithroof) possibleplacementAux.Push((innerRoomPlacement[j]));
    }
    // With no candidate near a roof, the code falls back to the no-roof path as if the roll had
    // failed.
    if (possibleplacementAux.length==0) {nopossibleroof=true; }
else
    {
        
    // Roofs are tried in turn from a random start, each at most once, until one is within 4
    // cells of the chosen start.
    bestplacement= (Vector3)possibleplacementAux[Random.Range(0,possibleplacementAux.length)];
    possiblewithroof=false; k=Random.Range(0,possibleRoofs.length);
    for (i=0;i<possibleRoofs.length && !(possiblewithroof);i++)
    {
        // PlacementRoof keeps the last tried roof, and its .z >= 0 later decides whether SetRoof
        // and roof mode are used.
        l=(k+i)%possibleRoofs.length;PlacementRoof=(Vector4)possibleRoofs[l];
        
    if (PlacementRoof.x==0) 
        {if (Mathf.Abs(Inits[(int)bestplacement.x].x-PlacementRoof.z)<4) 
            {possiblewithroof=true;
                // The span along the roof axis must reach at least the roof's offset. For example,
                // start x 5, roof z 7 and max extent 4 give Random.Range(2,5), so 2 to 4, the +1
                // making the maximum reachable. The other axis may be as small as 1.
                bestplacement.y=Random.Range((int)Mathf.Abs(Inits[(int)bestplacement.x].x-PlacementRoof.z),(int)(bestplacement.y+1));//sizeX
        bestplacement.z=Random.Range(1,(int)(bestplacement.z+1));//sizeY
        }
        }
    else
        {
            if (Mathf.Abs(Inits[(int)bestplacement.x].y-PlacementRoof.z)<4) 
                {possiblewithroof=true;
                    // This is the same rule with the axes swapped for roofs compared on y.
                    bestplacement.z=Random.Range((int)Mathf.Abs(Inits[(int)bestplacement.x].y-PlacementRoof.z),(int)(bestplacement.z+1));//sizeY
        bestplacement.y=Random.Range(1,(int)(bestplacement.y+1));//sizeX
        }
     
            
        }
    
    
    
    }
    // The middle placement ignores the roof-derived sizes and uses 2 or 3 per axis.
    if (bestplacement.x==4)
    {bestplacement.y=Random.Range(2,4); bestplacement.z=Random.Range(2,4);}// special case
    }
}


// For a placement index, Orientations gives (x step, y step) of growth away from the start: corner
// 0 grows +x+y, 1 grows +x-y, 2 grows -x-y, 3 grows -x+y. Orientations2 holds the same steps
// swapped as (y step, x step).
Vector2[] Orientations=new Vector2[]{new Vector2(1,1),new Vector2(1,-1),new Vector2(-1,-1),new Vector2(-1,1),new Vector2(1,1)};
Vector2[] Orientations2=new Vector2[]{new Vector2(1,1),new Vector2(-1,1),new Vector2(-1,-1),new Vector2(1,-1),new Vector2(1,1)};
//Get the valid entry points
        bool seenbefore=false;
UnityScript.Lang.Array validinitions=new UnityScript.Lang.Array();

        if (nopossibleroof) //no roof option
        {
                // Without a roof, each extent is rolled from 2 up to the measured free run
                // inclusive.
                bestplacement= (Vector3)innerRoomPlacement[Random.Range(0,innerRoomPlacement.length)];
                bestplacement.y=Random.Range(2,(int)(bestplacement.y+1));
            bestplacement.z=Random.Range(2,(int)(bestplacement.z+1));
        }
        if (bestplacement.x!=4)
        {
        
        // The first loop walks the row just past the inner room's y extent, and the second walks
        // the column just past its x extent. Cells whose grid value is 3 become entries, with the
        // orientation IncsToOrientation gives for the step back toward the inner room.
        for (j=0;j<bestplacement.y;j++)
        {i=(int)(Inits[(int)bestplacement.x].x+Orientations[(int)bestplacement.x].x*j); k=(int)(Inits[(int)bestplacement.x].y+Orientations2[(int)bestplacement.x].x*bestplacement.z);
            if (floor.grid[i,k]==3)  validinitions.Push(new Vector3(i,k,IncsToOrientation(0,(int)(-Orientations[(int)bestplacement.x].y))));
            }
        
        // Here k runs along y for the inner room's height, and i is fixed one column beyond its x
        // extent.
        for (j=0;j<bestplacement.z;j++)
        {k=(int)(Inits[(int)bestplacement.x].y+Orientations2[(int)bestplacement.x].x*j); i=(int)(Inits[(int)bestplacement.x].x+Orientations[(int)bestplacement.x].x*bestplacement.y);
            if (floor.grid[i,k]==3)  validinitions.Push(new Vector3(i,k,IncsToOrientation((int)(-Orientations2[(int)bestplacement.x].y),0)));
            }
        }
        else
        {
        // The middle room starts at origin+1, so entries are taken on all four sides at rows
        // originY and originY+z+1 and columns originX and originX+y+1, facing 0, 180, 90 or 270.
        // No grid check is made here.
        for (j=1;j<bestplacement.y+2;j++)
        {i=room.originX+j; k=(int)(room.originY+bestplacement.z+1);
            validinitions.Push(new Vector3(i,k,180));k=room.originY;
            validinitions.Push(new Vector3(i,k,0));
            }
        for (j=1;j<bestplacement.z+2;j++)
        {k=room.originY+j; i=(int)(room.originX+bestplacement.y+1);
            validinitions.Push(new Vector3(i,k,270));i=room.originX;
            validinitions.Push(new Vector3(i,k,90));
            }
        
        }
        // The chosen room and inner-room sizes are printed to the Unity console.
        print("ROOMSIZE = ["+room.sizeX+","+room.sizeY+"]");
        print("INNERROOM = "+bestplacement);

//////////
//SECRET PASSAGE IMPLEMENTATION
//Logica para que no se genere algun paso secreto al final de alguna habitacion. Para eso, se asegura que la entrada a la biblioteca elegida, tenga el 
//Muro adyacente a la biblioteca un espacio que no es pared.
        
        //Selecciones validas (y si lo es elegir una aleatoria). Se reserva su lugar.
Vector3 entrathroughinner=new Vector3(-1,-1,-1);
bool secretnotpossible=false;
Vector3 stepsecret=new Vector3(); Vector3 initE1=new Vector3(); Vector3 initE2=new Vector3();
float angles=0;
if (nopossibleroof)
{
    //Select the entry through a secret passage
        if (bestplacement.x!=4)
        {
            // This first tries a passage in the row one step outside the room edge at the start
            // corner, along the x growth direction, for at most 7 cells.
            seenbefore=false;  distance=(int)Inits[(int)bestplacement.x].x; distance2=(int)(Inits[(int)bestplacement.x].y-Orientations[(int)bestplacement.x].y); //Initial Position; inner wall
        // Every cell walked must have grid value 4 and no passage yet. Once j passes the inner
        // width, the cell one step back into the room must have grid value 3 to serve as the inner
        // entry.
        for (j=0;!(seenbefore) && j < 5+2;j++)
        {if (!(floor.grid[(int)(distance+j*Orientations[(int)bestplacement.x].x),distance2]==4 && floor.secretPassageGrid[(int)(distance+j*Orientations[(int)bestplacement.x].x),distance2]==0)) break;
        // For example, at corner 0 at (3,4) with inner width 3, the walk starts at (3,3). Cells
        // j=0..2 must be free walls, and at j=3 cell (6,4) must be 3. Then the entry is (6,4), the
        // wall ends are (3,3) and (6,3), and the step is (1,0) with code 6.
        if (j >= bestplacement.y)
        {   if (!(floor.grid[(int)(distance+j*Orientations[(int)bestplacement.x].x),(int)(distance2+Orientations[(int)bestplacement.x].y)]==3)) break;
            seenbefore=true; entrathroughinner=new Vector3(distance+j*Orientations[(int)bestplacement.x].x,distance2+Orientations[(int)bestplacement.x].y,IncsToOrientation(0,(int)(-Orientations[(int)bestplacement.x].y)));
            stepsecret=new Vector3(Orientations[(int)bestplacement.x].x,0,6);
            //Set initial locations of the walls
            if (Orientations[(int)bestplacement.x].y > 0)
            {initE1=new Vector3(distance+j*Orientations[(int)bestplacement.x].x,distance2,1);  initE2=new Vector3(distance,distance2,1);}
            else {initE1=new Vector3(distance+j*Orientations[(int)bestplacement.x].x,distance2,3);  initE2=new Vector3(distance,distance2,3);}
            break;
        }
        }
        // If the row fails, the column one step outside along y is tried the same way. It uses
        // step code 5 and wall codes 2 or 4 instead of 6 and 1 or 3.
        if (!seenbefore)
        {
        distance=(int)(Inits[(int)bestplacement.x].x-Orientations2[(int)bestplacement.x].y); distance2=(int)Inits[(int)bestplacement.x].y; //Initial Position; inner wall
        for (j=0;!(seenbefore) && j < 5+2;j++)
        {if (!(floor.grid[distance,(int)(distance2+j*Orientations2[(int)bestplacement.x].x)]==4 && floor.secretPassageGrid[distance,(int)(distance2+j*Orientations2[(int)bestplacement.x].x)]==0)) break;
        if (j >= bestplacement.z)
        {   if (!(floor.grid[(int)(distance+Orientations2[(int)bestplacement.x].y),(int)(distance2+j*Orientations2[(int)bestplacement.x].x)]==3)) break;
            seenbefore=true; entrathroughinner=new Vector3(distance+Orientations2[(int)bestplacement.x].y,distance2+j*Orientations2[(int)bestplacement.x].x
                                                       ,IncsToOrientation((int)(-Orientations2[(int)bestplacement.x].y),0));
            stepsecret=new Vector3(0,Orientations2[(int)bestplacement.x].x,5);
            //Set initial locations of the walls
            if (Orientations2[(int)bestplacement.x].y > 0)
            {initE1=new Vector3(distance,distance2+j*Orientations2[(int)bestplacement.x].x,2);  initE2=new Vector3(distance,distance2,2);}
            else {initE1=new Vector3(distance,distance2+j*Orientations2[(int)bestplacement.x].x,4);  initE2=new Vector3(distance,distance2,4);}
            break;
        }
        }
        }
        // The middle placement never gets a passage.
        if (!seenbefore)  {secretnotpossible=true;
        }
        else
        
        {
            // Both wall ends get their end codes first. Then the cells strictly between them get
            // the step code, stopping on reaching initE1 or after 6 steps.
            distance=(int)initE2.x; distance2=(int)initE2.y; floor.secretPassageGrid[distance,distance2]=(int)initE2.z;
            floor.secretPassageGrid[(int)initE1.x,(int)initE1.y]=(int)initE1.z;
            //Create locations
            j=1; bool stop1=false;
            while (j < 7 && !stop1) {
            if (distance+j*stepsecret.x == initE1.x && distance2+j*stepsecret.y == initE1.y) {stop1=true; break;}
            floor.secretPassageGrid[(int)(distance+j*stepsecret.x),(int)(distance2+j*stepsecret.y)]=(int)stepsecret.z;
            j+=1;}
            // Only one of stepsecret.x and .y is non-zero, so exactly one branch sets angles: x +1
            // gives 90, x -1 gives 270, y +1 gives 0, y -1 gives 180.
            float what=stepsecret.x;
            if (what==1) angles = 90;
            else if (what==-1) angles=270;
             what=stepsecret.y;
            if (what==1) angles = 0;
            else if (what==-1) angles=180;

        }
    }
 else {secretnotpossible=true;}
        
        if (secretnotpossible) //No secret found
        {   
            // Without a passage, an ordinary entry is drawn from validinitions and removed, so it
            // cannot be picked again as the second entry or the painting.
            l= Random.Range(0,validinitions.length);
            entrathroughinner= (Vector3)validinitions[l];
            validinitions.RemoveAt(l);
        }
}

        // A second entry is always drawn from what remains, in both the roof and no-roof cases.
        Vector3 secondinit=new Vector3(-1,-1,-1);
        j= Random.Range(0,validinitions.length);
        secondinit=(Vector3)validinitions[j];
        validinitions.RemoveAt(j);
        
        Vector3 possibleAux=new Vector3(-1,-1,-1);

// With probability seeThroughPaintingRate, one more entry is taken for the see-through painting.
// Otherwise possibleAux stays at -1, which the checks below treat as unused.
if (Random.value < System.Convert.ToSingle(UnityScript.Lang.UnityRuntimeServices.GetProperty(globalGameControls,"seeThroughPaintingRate")) ) 
         {j= Random.Range(0,validinitions.length);
        possibleAux= (Vector3)validinitions[j];
        validinitions.RemoveAt(j); 
    }//If the painting is see through
          
        
        // miniMaze is in local room coordinates, and cells covered by the inner room are set to
        // true. The start is converted from floor to local coordinates, and the middle case starts
        // at (1,1).
        room.miniMaze=new bool[room.sizeX,room.sizeY];
        //Some init correction
        if (bestplacement.x!=4)
        {i=(int)(Inits[(int)bestplacement.x].x-room.originX);
        k=(int)(Inits[(int)bestplacement.x].y-room.originY);}
        else {i=1; k=1;}
        for (j=0;j<bestplacement.y;j++)
        for (l=0;l<bestplacement.z;l++)
        {
        // The inner room grows from the start by the corner's x and y steps. For example, corner 2
        // fills leftward and downward from the far corner.
        room.miniMaze[(int)(i+j*Orientations[(int)bestplacement.x].x),(int)(k+l*Orientations2[(int)bestplacement.x].x)]=true;
        }
        
    //Set entries, orientation where appropiate
        
        //////////        
        if (possibleAux.x>=0) room.objectGrid[(int)(possibleAux.x-room.originX),(int)(possibleAux.y-room.originY)]=88;
        // Chosen entry and painting cells get 88 in objectGrid, the same marker the bed cell gets
        // below. PlacementRoof is cast to Vector3, so SetRoof receives only its first three
        // components.
        if (entrathroughinner.x>=0) room.objectGrid[(int)(entrathroughinner.x-room.originX),(int)(entrathroughinner.y-room.originY)]=88;
        if (PlacementRoof.z>=0) SetRoof((Vector3)PlacementRoof,room,floor);

        
            
            
            // Slots 0 to 2 hold the placement index and the inner extents along x and y.
            SetStudyAux(room,0,bestplacement.x);
        SetStudyAux(room,1,bestplacement.y);
        SetStudyAux(room,2,bestplacement.z);
        // Slot 3 records the entry mode: 0 for a roof, 1 for a secret passage, 2 for an ordinary
        // entry.
        if (PlacementRoof.z>=0) SetStudyAux(room,3,0);
else if (secretnotpossible) SetStudyAux(room,3,2);
        else SetStudyAux(room,3,1);
        // Slots 4 to 6 hold the inner entry and slots 7 to 9 the painting cell. Each uses -1
        // coordinates when unset.
        SetStudyAux(room,4,entrathroughinner.x);
        SetStudyAux(room,5,entrathroughinner.y);
        SetStudyAux(room,6,entrathroughinner.z);
        SetStudyAux(room,7,possibleAux.x);
        SetStudyAux(room,8,possibleAux.y);
        SetStudyAux(room,9,possibleAux.z);
        
        // Slot 10 is the passage direction angle and stays 0 when there is no passage. Slots 12 to
        // 14 hold the second entry.
        SetStudyAux(room,10,angles);
        SetStudyAux(room,12,secondinit.x);
        SetStudyAux(room,13,secondinit.y);
        SetStudyAux(room,14,secondinit.z);

        // This is the inner room's start in floor coordinates, used as the first bound of the
        // random points below.
        if (bestplacement.x==4)
        
            {distance=1+room.originX; distance2=1+room.originY;
            }
        else
        {distance=(int)Inits[(int)bestplacement.x].x; distance2=(int)Inits[(int)bestplacement.x].y;
        }
        
    Vector2[] Orientations3=new Vector2[]{new Vector2(1,1),new Vector2(1,-1),new Vector2(-1,-1),new Vector2(-1,1),new Vector2(1,1)};

        // Slots 15 and 16, and 24 and 25, get two random points. Each runs from the start cell
        // toward the far side of the inner room, along that corner's growth direction.
        SetStudyAux(room,15,Random.Range(distance,(int)(distance+bestplacement.y*Orientations3[(int)bestplacement.x].x)));
SetStudyAux(room,16,Random.Range(distance2,(int)(distance2+bestplacement.z*Orientations3[(int)bestplacement.x].y)));
    SetStudyAux(room,24,Random.Range(distance,(int)(distance+bestplacement.y*Orientations3[(int)bestplacement.x].x)));
SetStudyAux(room,25,Random.Range(distance2,(int)(distance2+bestplacement.z*Orientations3[(int)bestplacement.x].y)));

            // Slots 17 to 20 hold the passage's wall ends. They stay zero when no passage was
            // built.
            SetStudyAux(room,17,initE1.x);
        SetStudyAux(room,18,initE1.y);
        SetStudyAux(room,19,initE2.x);
        SetStudyAux(room,20,initE2.y);
    
////Select the initial position of the bed

Vector3 bedposition=GetStudyBedPosition(floor,room);

        // Slots 21 to 23 hold the bed position from GetStudyBedPosition. Its cell is reserved only
        // when the y value is not negative.
        SetStudyAux(room,21,bedposition.x);SetStudyAux(room,22,bedposition.y);SetStudyAux(room,23,bedposition.z);
        //Check Object Grid
        if (bedposition.y >=0) room.objectGrid[(int)(bedposition.x-room.originX),(int)(bedposition.y-room.originY)]=88;

        // Paintings are added last, after every slot and reserved cell above is set.
        AddStudyPaintings(room); //Add paintings on the study.
        
        
        return(true);
        }

    }

    /// <summary>
    /// Stores one value at a numbered slot of the study's aux data. The slot numbers used above are
    /// the only link between this method and whatever reads the slots.
    /// </summary>
    private void SetStudyAux(Room room, int index, object value)
    {
        // This is a late-bound indexed assignment on room.auxArray[0] through the Boo runtime,
        // resolved at run time, so the slot holds whatever type is passed in.
        Boo.Lang.Runtime.RuntimeServices.SetSlice(room.auxArray[0], string.Empty, new object[]{index, value});
    }
    
}

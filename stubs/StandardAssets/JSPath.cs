// Stand-in for the outside waypoint-pathfinding package: JSPath, the script-side handle an enemy
// holds. CallJSPath asks the level's WaypointPathfinder (the object SatanPathfinding names
// "WAYPOINT_PATHFINDER") for a way and leaves it in Path. Written from its callers.
using UnityEngine;

public class JSPath : MonoBehaviour
{
    public Vector3[] Path = new Vector3[0];

    public virtual void CallJSPath(Vector3 from, Vector3 to)
    {
        Path = new Vector3[0];
        GameObject pathfinderObject = GameObject.Find("WAYPOINT_PATHFINDER");
        if (pathfinderObject == null) return;
        WaypointPathfinder pathfinder = (WaypointPathfinder)pathfinderObject.GetComponent(typeof(WaypointPathfinder));
        if (pathfinder == null) return;
        Path = pathfinder.FindPath(from, to);
    }
}

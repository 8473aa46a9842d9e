// Stand-in for the outside waypoint-pathfinding package: WaypointNode, one node of the waypoint
// graph that SatanPathfinding builds (its position and its neighbours). Written from its callers.
using UnityEngine;

public class WaypointNode : MonoBehaviour
{
    public Vector3 position;

    // A new array on each change, so that copies of a node never share their neighbours.
    public WaypointNode[] neighbors = new WaypointNode[0];

    public virtual void AddNeighbor(WaypointNode node)
    {
        if (System.Array.IndexOf(neighbors, node) >= 0) return;
        WaypointNode[] grown = new WaypointNode[neighbors.Length + 1];
        neighbors.CopyTo(grown, 0);
        grown[neighbors.Length] = node;
        neighbors = grown;
    }
}

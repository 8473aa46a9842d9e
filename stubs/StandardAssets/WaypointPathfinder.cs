// Stand-in for the outside waypoint-pathfinding package: WaypointPathfinder, an A* search over the
// WaypointNodes under wPParent (set by SatanPathfinding). Written from its callers.
using System.Collections.Generic;
using UnityEngine;

public class WaypointPathfinder : MonoBehaviour
{
    public Transform wPParent;

    // The positions of the nodes on the shortest way from the node nearest to "from" to the node
    // nearest to "to"; empty when there are no nodes or no way.
    public virtual Vector3[] FindPath(Vector3 from, Vector3 to)
    {
        List<WaypointNode> nodes = new List<WaypointNode>();
        if (wPParent != null)
        {
            foreach (Transform child in wPParent)
            {
                WaypointNode node = (WaypointNode)child.GetComponent(typeof(WaypointNode));
                if (node != null) nodes.Add(node);
            }
        }
        if (nodes.Count == 0) return new Vector3[0];

        WaypointNode start = Nearest(nodes, from);
        WaypointNode goal = Nearest(nodes, to);

        Dictionary<WaypointNode, float> costSoFar = new Dictionary<WaypointNode, float>();
        Dictionary<WaypointNode, WaypointNode> cameFrom = new Dictionary<WaypointNode, WaypointNode>();
        List<WaypointNode> open = new List<WaypointNode>();
        HashSet<WaypointNode> closed = new HashSet<WaypointNode>();
        costSoFar[start] = 0f;
        open.Add(start);

        while (open.Count > 0)
        {
            int best = 0;
            float bestScore = float.MaxValue;
            for (int i = 0; i < open.Count; i++)
            {
                float score = costSoFar[open[i]] + Vector3.Distance(open[i].position, goal.position);
                if (score < bestScore)
                {
                    bestScore = score;
                    best = i;
                }
            }
            WaypointNode current = open[best];
            open.RemoveAt(best);
            if (current == goal) return Trace(cameFrom, goal);
            closed.Add(current);

            foreach (WaypointNode next in current.neighbors)
            {
                if (next == null || closed.Contains(next)) continue;
                float cost = costSoFar[current] + Vector3.Distance(current.position, next.position);
                float known;
                if (costSoFar.TryGetValue(next, out known))
                {
                    if (cost >= known) continue;
                }
                else
                {
                    open.Add(next);
                }
                costSoFar[next] = cost;
                cameFrom[next] = current;
            }
        }
        return new Vector3[0];
    }

    private static WaypointNode Nearest(List<WaypointNode> nodes, Vector3 point)
    {
        WaypointNode nearest = nodes[0];
        float nearestDistance = float.MaxValue;
        foreach (WaypointNode node in nodes)
        {
            float distance = (node.position - point).sqrMagnitude;
            if (distance < nearestDistance)
            {
                nearestDistance = distance;
                nearest = node;
            }
        }
        return nearest;
    }

    private static Vector3[] Trace(Dictionary<WaypointNode, WaypointNode> cameFrom, WaypointNode goal)
    {
        List<Vector3> path = new List<Vector3>();
        WaypointNode node = goal;
        path.Add(node.position);
        while (cameFrom.TryGetValue(node, out node)) path.Add(node.position);
        path.Reverse();
        return path.ToArray();
    }
}

using UnityEngine;

public class Waypoints : MonoBehaviour
{
    // The waypoints are this object's children, in order.
    public int WaypointCount => transform.childCount;

    public Transform GetWaypoint(int index)
    {
        // Past the last waypoint there is none.
        if (index >= transform.childCount) return null;
        return transform.GetChild(index);
    }
}

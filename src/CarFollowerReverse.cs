/*
 * Moves an object along a Waypoints path toward each waypoint in turn, but turns it to face away
 * from its target so it travels backward, looping to the first waypoint after the last.
 */
using UnityEngine;

public class CarFollowerReverse : MonoBehaviour
{
    public Waypoints path;
    public float speed = 5f;
    public float rotationSpeed = 5f;
    public float stoppingDistance = 0.5f;

    private int currentWaypointIndex = 0;

    void Update()
    {
        // Returning early on a missing or empty path leaves the index unchanged until a path is
        // set.
        if (path == null || path.WaypointCount == 0) return;

        Transform targetWaypoint = path.GetWaypoint(currentWaypointIndex);
        if (targetWaypoint == null) return;

        // Araç ters sürülecekse, hedefe ters yönde hareket etsin
        Vector3 direction = -(targetWaypoint.position - transform.position).normalized;

        // Hareket uygulanýyor
        transform.position = Vector3.MoveTowards(transform.position, targetWaypoint.position, speed * Time.deltaTime);

        // Aracý hedefe baktýracak rotasyon hesaplanýyor
        Quaternion targetRotation = Quaternion.LookRotation(direction);
        // The negated direction makes the object's back point at the waypoint while MoveTowards
        // still carries it toward that waypoint.
        transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, rotationSpeed * Time.deltaTime);

        // Son noktaya varýldýðýnda dur
        if (Vector3.Distance(transform.position, targetWaypoint.position) <= stoppingDistance)
        {
            currentWaypointIndex++;
            // With 4 waypoints the index runs 0 to 3, then wraps back to 0.
            if (currentWaypointIndex >= path.WaypointCount)
            {
                currentWaypointIndex = 0; // Yolculuðu baþa döndür
            }
        }
    }
}

/*
 * Moves back and forth between startingPosition and endingPosition at speed units per second,
 * switching target once within one unit of it. currentWaypoint must be assigned before the first
 * frame.
 */
using UnityEngine;

public class Patrol : MonoBehaviour
{
    public GameObject currentWaypoint;

    public float speed;

    public GameObject startingPosition;
    public GameObject endingPosition;
    void Update()
    {
        if (Vector3.Distance(transform.position, currentWaypoint.transform.position) <= 1.0f)
        {
            if (currentWaypoint == endingPosition)
            {
                currentWaypoint = startingPosition;
            }
            else
            {
                currentWaypoint = endingPosition;
            }
        }

        transform.position = Vector3.MoveTowards
        (transform.position, currentWaypoint.transform.position, Time.deltaTime * speed);
    }
}

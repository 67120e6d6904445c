/*
 * Walks the object toward currentSpawn at a speed rolled once between victimSpeedMin and
 * victimSpeedMax. Once within one unit of it, the object jumps to finalDestinationSpawn and stops
 * moving.
 */
using UnityEngine;

public class ForwardAndDIE : MonoBehaviour
{
    public float victimSpeedMax;
    public float victimSpeedMin;
    private float victimSpeed;

    private bool isHurt = false;

    public GameObject currentSpawn;
    public GameObject finalDestinationSpawn;

    void Start()
    {
        // Float Random.Range includes both ends, so either limit can be picked.
        victimSpeed = Random.Range(victimSpeedMin, victimSpeedMax);
    }

    void Update()
    {
        if (!isHurt)
        {
            if (Vector3.Distance(transform.position, currentSpawn.transform.position)
                >= 1.0f)
            {
                transform.position = Vector3.MoveTowards
                (transform.position, currentSpawn.transform.position, Time.deltaTime * victimSpeed);

                transform.rotation = new Quaternion(transform.rotation.x / 2,
                    transform.rotation.y / 2, transform.rotation.z / 2, transform.rotation.w / 2);
            }
            else
            {
                transform.position = finalDestinationSpawn.transform.position;
                // Once this is set, Update does nothing further, so the object stays where it was
                // placed.
                isHurt = true;
            }
        }
    }
}

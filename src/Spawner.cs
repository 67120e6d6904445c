/*
 * Every countdownMin to countdownMax seconds, spawns one randomly chosen victims prefab at the
 * spawner's position and rotation, rerolling the wait after each spawn.
 */
using UnityEngine;

public class Spawner : MonoBehaviour
{
    private float countdown;
    public GameObject[] victims;
    public float countdownMin;
    public float countdownMax;

    void Start()
    {
        countdown = Random.Range(countdownMin, countdownMax);
    }

    void Update()
    {
        countdown -= Time.deltaTime;
        if (countdown <= 0.0f)
        {
            countdown = Random.Range(countdownMin, countdownMax);
    		Instantiate(victims[Random.Range(0, victims.Length)], transform.position, transform.rotation);
        }
    }
}

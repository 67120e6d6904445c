/*
 * Adds 100 to the shared score whenever a trigger tagged ThrowableWeapon enters it.
 */
using UnityEngine;
public class Person : MonoBehaviour
{
    LeaderboardManager leaderboardManager;
    void OnTriggerEnter(Collider other)
    {
        if(other.tag== "ThrowableWeapon")
        {
            LeaderboardManager.score += 100;
        }
    }


    void Start()
    {

    }
}

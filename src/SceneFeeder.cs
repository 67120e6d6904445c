/*
 * Holds one scene name as a public string set in the inspector.
 */
using UnityEngine;

public class SceneFeeder : MonoBehaviour
{
    public string scene;
}

/*
 * Applies setBias as the attached Light's shadow bias every frame, including in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LightImprove : MonoBehaviour
{
    public float setBias = -1.0f;

    void Update()
    {
        GetComponent<Light>().shadowBias = setBias;
    }
}

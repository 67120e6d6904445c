/*
 * Eases this camera's position and rotation toward currentView each frame. Other scripts change
 * currentView, and views[0] is the starting and default view.
 */
using UnityEngine;
public class SmoothCamera : MonoBehaviour
{
    public Transform[] views;
    public float transitionSpeed;
    public Transform currentView;

    public float rotationTransitionSpeed;

    void Start()
    {
        currentView = views[0];       
    }

    void LateUpdate()
    {
        transform.position = Vector3.Lerp(transform.position, currentView.position, Time.deltaTime * transitionSpeed);
         
        transform.rotation = Quaternion.Slerp(transform.rotation, currentView.rotation, Time.deltaTime * rotationTransitionSpeed);
    }
}

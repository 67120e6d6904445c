using UnityEngine;
/// <summary>
/// Mouse look: the camera pitches itself and yaws its parent, which must exist when Start runs.
/// </summary>
public class MouseCamLook : MonoBehaviour
{
    [SerializeField] public float sensitivity = 5f;
    [SerializeField] public float smoothing = 2f;
 
    public GameObject character;
 
 
    Vector2 mouseLook;
    Vector2 smoothV;
        
     void Start ()
     {
         character = this.transform.parent.gameObject;
     }
     void Update ()
     {
         // Grabs the X-Axis mouse input and stores it into a variable
         var mouseX = Input.GetAxisRaw("Mouse X");
         // Grabs the Y-Axis mouse input and stores it into a variable
         var mouseY = Input.GetAxisRaw("Mouse Y");
 
         //another variable called mouseDirection has the Vector2 values stored as mouse axes on both X,Y
         Vector2 mouseDirection = new Vector2(mouseX, mouseY);
         // With sensitivity 5 and smoothing 2, a raw delta of 1 becomes a target of 10.
         mouseDirection = Vector2.Scale(mouseDirection, new Vector2(sensitivity * smoothing, sensitivity * smoothing));
         // With a factor of 1/smoothing (0.5 here), smoothV moves halfway to the target each
         // frame: 0, 5, 7.5 and so on.
         smoothV.x = Mathf.Lerp(smoothV.x, mouseDirection.x, 1f / smoothing);
         smoothV.y = Mathf.Lerp(smoothV.y, mouseDirection.y, 1f / smoothing);
         // The accumulated angles are never wrapped or clamped.
         mouseLook += smoothV;
 
         // The Y value is negated so moving the mouse up tilts the view up.
         transform.localRotation = Quaternion.AngleAxis(-mouseLook.y, Vector3.right);
         character.transform.localRotation = Quaternion.AngleAxis(mouseLook.x, character.transform.up);
         
     }
}

using UnityEngine;

/// <summary>
/// Pickups and throws share the left mouse button: clicking a repair object picks it up, and
/// clicking a window while aiming throws it.
/// </summary>
public class Throwing : MonoBehaviour
{
    public Rigidbody repairedObjectPrefab;

    public GameObject cursor;
    public LayerMask windowLayer;
    public LayerMask repairObjectLayer;

    public SmoothCamera smoothCamSc;

    public Transform targetPoint;

    private Camera mainCam;
    private bool hasRepairedObject;
    private bool isReadyToThrow = false;
    void Start()
    {
        mainCam = Camera.main;
    }

    void Update()
    {
        AimingRepairedObject();
        LaunchProjectile();
    }

    /// <summary>
    /// Holding the right button keeps view 5 active; releasing it returns to view 0.
    /// </summary>
    private void AimingRepairedObject()
    {
        if (Input.GetMouseButton(1))
        {
            Debug.Log("Aiming");
            isReadyToThrow = true;
            smoothCamSc.currentView = smoothCamSc.views[5];
        }

        if (Input.GetMouseButtonUp(1))
        {
            Debug.Log("NotAiming");
            isReadyToThrow = false;
            smoothCamSc.currentView = smoothCamSc.views[0];
        }
    }

    /// <summary>
    /// Returns the launch velocity that reaches target after time seconds under gravity alone, with
    /// no drag.
    /// </summary>
    Vector3 CalculateVelocity(Vector3 target, Vector3 origin, float time)
    {
        // define the distance x and y first
        Vector3 distance = target - origin;
        Vector3 distanceXZ = distance;
        distanceXZ.y = 0;
 
        // create horizontal distance (x and z) and vertical distance (y)
        float sY = distance.y;
        float sZX = distanceXZ.magnitude;
 
        // calculate the velocity for horizontal distance (x and z) and vertical distance (y)
        float Vxz = sZX / time;
        // For example, with the target 2 m lower and t = 1, Vy = -2 + 0.5 * 9.81 * 1 = 2.905
        // upward.
        float Vy = sY / time + 0.5f * Mathf.Abs(Physics.gravity.y) * time;
 
        // create a Vector3 velocity normalized for horizontal distance (x and z)
        Vector3 result = distanceXZ.normalized;
        // scale it by horizontal "Horizontal distance velocity" to determine the foward speed the object should have to reach the maximum horizontal distance in the specified time
        result *= Vxz;
        // scale it by vertical "Vertical distance velocity" to determine the upward speed the object should have to we are able to maximize the horizontal distance
        result.y = Vy;
 
        return result;
    }
    
    private void LaunchProjectile()
    {
        Ray ray = mainCam.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, repairObjectLayer))
        {
            if (Input.GetMouseButtonDown(0))
            {
                hasRepairedObject = true;
                // Picking up destroys the scene object. Only one object is held; a second pickup
                // leaves the flag true.
                Destroy(hit.transform.gameObject);
            }
        }
        
        if (isReadyToThrow)
        {
            cursor.SetActive(true);
            if (Physics.Raycast(ray, out hit, Mathf.Infinity, windowLayer))
            {
                // The cursor sits 0.1 above the hit point so it does not sink into the surface.
                cursor.transform.position = hit.point + Vector3.up * 0.1f;

                // With a flight time of 1 s, a window 10 m away horizontally needs a horizontal
                // speed of 10.
                Vector3 velocity = CalculateVelocity(hit.point, transform.position, 1.0f);
                
                if (Input.GetMouseButtonDown(0) && hasRepairedObject)
                {
                    smoothCamSc.currentView = smoothCamSc.views[5];
                    Rigidbody projectile = Instantiate(repairedObjectPrefab, transform.position, Quaternion.identity);
                    projectile.velocity = velocity;
                    hasRepairedObject = false;
                }
            }
        }
        else
        {
            cursor.SetActive(false);
        }
    }
}

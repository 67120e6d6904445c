/*
 * Drives the player's Rigidbody from the horizontal and vertical axes and turns the player to face
 * its motion. Entering a trigger tagged ToolShelf1, ToolShelf2, Table or Window switches
 * SmoothCamera to that spot's view and remembers the object. Leaving any trigger restores the
 * default view and forgets the object. The interaction checks read the remembered object each
 * frame and only log when Space is pressed near a match.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    private Rigidbody playerRB;
    private SphereCollider playerSphere;
    private Animator playerAnim;

    private Throwing throwSc;
    public SmoothCamera smoothCamSc;

    /// <summary>
    /// Applied per axis, so full diagonal input gives about 1.41 times movementSpeed: 5 becomes
    /// roughly 7.07.
    /// </summary>
    public float movementSpeed;

    [HideInInspector] public GameObject objectCollidedWith;
    void Start()
    {
        playerSphere = GetComponent<SphereCollider>();
        playerRB = GetComponent<Rigidbody>();
        playerAnim = GetComponent<Animator>();
    }

    void Update()
    {
        Vector3 desiredVelocity = Input.GetAxis("Horizontal") * Vector3.right * movementSpeed +
                                  Input.GetAxis("Vertical") * Vector3.forward * movementSpeed;
 
        // Eases velocity toward the target instead of setting it. At 60 frames per second about a
        // third of the gap closes each frame; at 20 or fewer, Lerp clamps and the velocity snaps
        // to the target.
        playerRB.velocity = Vector3.Lerp(playerRB.velocity, desiredVelocity, Time.deltaTime * 20f);
 
        //The last part helps to not have an error: "The point at eye(0.0,0.0,0.0) and center(0.0,0.0,0.0) cannot be the same!"
        transform.LookAt(transform.position + playerRB.velocity + Vector3.forward * 0.1f);

        // All four checks run each frame. A remembered object has one tag, so at most one check
        // can log.
        InteractWithTable();
        InteractWithWindow();
        InteractWithToolShelf1();
        InteractWithToolShelf2();
    }

    private void InteractWithTable()
    {
        if (Input.GetKeyDown(KeyCode.Space) && objectCollidedWith != null && objectCollidedWith.tag == "Table")
        {
            Debug.Log("Interacted with Table");
        }
    }
    
    private void InteractWithWindow()
    {
        if (Input.GetKeyDown(KeyCode.Space) && objectCollidedWith != null && objectCollidedWith.tag == "Window")
        {
            Debug.Log("Interacted with Window");
        }
    }
    private void InteractWithToolShelf1()
    {
        if (Input.GetKeyDown(KeyCode.Space) && objectCollidedWith != null && objectCollidedWith.tag == "ToolShelf1")
        {
            Debug.Log("Interacted with ToolShelf1");
        }
    }
    private void InteractWithToolShelf2()
    {
        if (Input.GetKeyDown(KeyCode.Space) && objectCollidedWith != null && objectCollidedWith.tag == "ToolShelf2")
        {
            Debug.Log("Interacted with ToolShelf2");
        }
    }

    /// <summary>
    /// View indices: 0 is default, 1 table, 2 ToolShelf1, 3 ToolShelf2, 4 Window. Throwing also uses index 5,
    /// so views needs at least six entries.
    /// </summary>
    private void OnTriggerEnter(Collider collider)
    {
        // The tag checks are independent, and whichever matches sets both the camera view and
        // objectCollidedWith.
        if (collider.gameObject.tag == "ToolShelf1")
        {
            Debug.Log("ToolShelf1 Nearby");
            smoothCamSc.currentView = smoothCamSc.views[2];
            objectCollidedWith = collider.gameObject;
        }

        if (collider.gameObject.tag == "ToolShelf2")
        {
            Debug.Log("ToolShelf2 Nearby");
            smoothCamSc.currentView = smoothCamSc.views[3];
            objectCollidedWith = collider.gameObject;
        }
        
        if (collider.gameObject.tag == "Table")
        {
            Debug.Log("Table Nearby");
            smoothCamSc.currentView = smoothCamSc.views[1];
            objectCollidedWith = collider.gameObject;
        }

        if (collider.gameObject.tag == "Window")
        {
            Debug.Log("Window Nearby");
            smoothCamSc.currentView = smoothCamSc.views[4];
            objectCollidedWith = collider.gameObject;
        }
    }

    /// <summary>
    /// Leaving any trigger resets both, even while the player still overlaps another one.
    /// </summary>
    private void OnTriggerExit(Collider collider)
    {
        smoothCamSc.currentView = smoothCamSc.views[0];
        objectCollidedWith = null;
        Debug.Log("ExitedObject");
    }
}

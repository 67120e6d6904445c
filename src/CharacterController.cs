/*
 * Moves the object on its local axes from the vertical and horizontal input, faster while Left
 * Shift is held, and locks the cursor until Escape is pressed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CharacterController : MonoBehaviour {
	public float speed= 10.0F;
	public float sprintSpeed = 1000f;
	private float translation;
	private float straffe;
	// Use this for initialization
	void Start() {
		Cursor.lockState = CursorLockMode.Locked;
	}

	// Update is called once per frame
	void Update() {
        float playerSpeed = 1;
		if (Input.GetKey(KeyCode.LeftShift))
		{
			playerSpeed = sprintSpeed;
		}
        else
		{
			playerSpeed = speed;
		}
            
		// Speed is per second: full input at speed 10 covers 10 units each second.
		translation = Input.GetAxis("Vertical") * playerSpeed * Time.deltaTime;
		straffe = Input.GetAxis("Horizontal") * playerSpeed * Time.deltaTime;
		transform.Translate(straffe, 0, translation);
		if (Input.GetKeyDown("escape")) {
            Cursor.lockState = CursorLockMode.None;
		}
	}
}

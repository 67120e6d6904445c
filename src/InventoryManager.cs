/*
 * Lets a left click pick a tool on the PickableTools layer, keeping at most one tool in
 * toolInHand. Picking another tool moves the old one back to previousPos, the position recorded
 * when it was picked. The tool's tag decides which of the hammer, plank and tape objects is shown
 * and sets weaponText to match.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class InventoryManager : MonoBehaviour
{
    public Transform heldItem;
    public Transform handPos;
    public Vector3 previousPos;
    public List<Transform> toolInHand;
    public List<Transform> toolsOnShelf;

    public Material highlightMat;
    public Material defaultMat;

    [SerializeField]
    private GameObject hammer;
    [SerializeField]
    private GameObject plank;
    [SerializeField]
    private GameObject tape;
    [SerializeField]
    private TextMeshProUGUI weaponText;

    // Start is called before the first frame update
    void Start()
    {
        toolsOnShelf = new List<Transform>();
        toolInHand = new List<Transform>();
    }

    // Update is called once per frame
    void Update()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        
        // The ray starts at the camera's position, follows the mouse ray, hits only the
        // PickableTools layer, and counts only on the frame the button goes down.
        if (Physics.Raycast(Camera.main.transform.position, ray.direction, out hit,Mathf.Infinity,LayerMask.GetMask("PickableTools")) 
            && Input.GetMouseButtonDown(0))
        {
            heldItem = hit.transform;
            
            if(toolInHand.Count > 0)
            {
                // Example: holding A, picked at P, then clicking B moves A back to P, replaces A
                // with B and records B's position.
                toolInHand[0].position = previousPos;
                toolInHand.RemoveAt(0);
                toolInHand.Add(heldItem);
                previousPos = heldItem.position;
            }
            else
            {
                toolInHand.Add(heldItem);
                previousPos = heldItem.position;
            }

            // A tool with any other tag still becomes the held item but leaves the shown object
            // and label unchanged.
            if (hit.transform.CompareTag("Hammer"))
            {
                hammer.SetActive(true);
                plank.SetActive(false);
                tape.SetActive(false);
                weaponText.text = "Hammer";
            }
            else if(hit.transform.CompareTag("Plank"))
            {
                hammer.SetActive(false);
                plank.SetActive(true);
                tape.SetActive(false);
                weaponText.text = "Plank";
            }
            else if (hit.transform.CompareTag("Tape"))
            {
                hammer.SetActive(false);
                plank.SetActive(false);
                tape.SetActive(true);
                weaponText.text = "Tape";
            }
        }
      
    }
}

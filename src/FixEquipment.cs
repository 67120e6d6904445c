/*
 * Repairs broken equipment parts on left click when the held tool fits the part's damage kind. A
 * fit plays the tool's sound, swaps the part for its normal prefab, lowers the generator's
 * TotalDamagedParts and reports the count through OnFixDamagedParts. A misfit raises
 * OnAttemptedToFixWithWrongTool. LevelManager handles both events.
 */
using UnityEngine;

public class FixEquipment : MonoBehaviour
{
    /// <summary>
    /// Indexed by tool: 0 hammer, 1 plank, 2 tape, so at least three sources are needed.
    /// </summary>
    [SerializeField] public AudioSource[] weaponNoises;
    public delegate void FixDamagedParts(int damagedPartsLeft);
    public event FixDamagedParts OnFixDamagedParts;
    
    public delegate void AttemptedToFixWithWrongTool();
    public event AttemptedToFixWithWrongTool OnAttemptedToFixWithWrongTool;
    

    private InventoryManager inventoryManager;
    private LevelManager levelManager;
    [SerializeField] private EquipmentScriptableObject equipmentData;

    private Ray mouseRay;

    private Quaternion originalPartRotation;

    void Start()
    {
        levelManager = FindObjectOfType<LevelManager>();
        inventoryManager = FindObjectOfType<InventoryManager>();
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
            //raycast - mouserayo pradzia, mouserayo kryptis, infinity, laicas kur dedam itema                
            RaycastHit hit;
            // Casts from the camera position along the mouse ray and hits only colliders on the
            // Equipment layer; the hit collider must carry an Equipment component.
            if (Physics.Raycast(Camera.main.transform.position, mouseRay.direction, out hit, Mathf.Infinity,
                LayerMask.GetMask("Equipment")))
            {
                Equipment part = hit.collider.GetComponent<Equipment>();

                //Jei dalis pazeista
                if (part.EquipmentState == Equipment.State.Broken)
                {
                    // Read only for broken parts, and the held item must carry a Tool component.
                    Tool.Type toolType = inventoryManager.heldItem.GetComponent<Tool>().type;
                    if (toolType == Tool.Type.Hammer && part.EquipmentDamageType == Equipment.DamageType.Dent)
                    {
                        
                        // Saved so that the normal replacement keeps the damaged part's rotation.
                        originalPartRotation = part.transform.rotation;
                        weaponNoises[0].Play();
                        FixItem(part);
                    }
                    else if (toolType == Tool.Type.Plank && part.EquipmentDamageType == Equipment.DamageType.Hole)
                    {
                        originalPartRotation = part.transform.rotation;
                        weaponNoises[1].Play();
                        FixItem(part);
                    }
                    else if (toolType == Tool.Type.Tape && part.EquipmentDamageType == Equipment.DamageType.Crack)
                    {
                        originalPartRotation = part.transform.rotation;
                        weaponNoises[2].Play();
                        FixItem(part);
                    }
                    else
                    {
                        OnAttemptedToFixWithWrongTool();
                    }
                    //Jei tinka tool tai Fixinam dalyje esancia dmg
                }
            }
        }
    }

    /// <summary>
    /// Editor aid that draws the last click ray, 1000 units long.
    /// </summary>
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawRay(Camera.main.transform.position, mouseRay.direction * 1000);
    }

    private void FixItem(Equipment equipment)
    {
        // Type and ID select the normal prefab from the same arrays Generate used.
        int typeID = (int)equipment.EquipmentType;
        int ID = equipment.ID;
        Instantiate(equipmentData.equipmentParts[typeID].normalParts[ID], equipment.transform.position,
            originalPartRotation ,equipment.transform.parent);
        // The replacement is spawned before the damaged part is destroyed, at its position and
        // under its parent.
        Destroy(equipment.gameObject);
        levelManager.EquipmentGenerated.TotalDamagedParts--;
        // With three damaged parts the third fix reports 0, which makes LevelManager score the
        // item and replace it.
        OnFixDamagedParts(levelManager.EquipmentGenerated.TotalDamagedParts);
    }
}

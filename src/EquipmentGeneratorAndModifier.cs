/*
 * Builds one randomly damaged piece of equipment from data assets, and defines the Equipment
 * component that FixEquipment reads on each part. Generate takes the level's row of the damage
 * table, picks distinct part indices and a damage kind for each, and spawns a damaged or normal
 * prefab per index as children. It then tints the damaged parts and poses the whole object by
 * equipment type. TotalDamagedParts counts the damaged parts, and FixEquipment lowers it on each
 * repair.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DamagePerLevelTable
{
    [SerializeField] public int minDamagedParts;
    [SerializeField] public int maxDamagedParts;
    /// <summary>
    /// Each damaged part draws a slot uniformly, so {Crack, Crack, Dent} gives Crack two chances in
    /// three.
    /// </summary>
    [SerializeField] public Equipment.DamageType[] damageType;
}

[CreateAssetMenu(fileName = "DamagePerLevelTable", menuName = "DamagePerLevelTable")]
public class DamagePerLevelTableScriptableObject : ScriptableObject
{
    /// <summary>
    /// Indexed directly by level. LevelManager starts at level 1 and needs an entry for every level
    /// it reaches.
    /// </summary>
    [SerializeField] public DamagePerLevelTable[] damagePerLevelTable;
}

public class Equipment : MonoBehaviour
{
    [SerializeField] private Type type;
    [SerializeField] private State state;
    [SerializeField] private DamageType damageType;
    /// <summary>
    /// This part's index in its equipment's parts arrays; FixEquipment uses it to pick the normal
    /// replacement.
    /// </summary>
    [SerializeField] private int id;
    public int ID
    {
        get { return id; }
    }
    public Type EquipmentType
    {
        get { return type; }
    }

    public State EquipmentState
    {
        get { return state; }
    }

    public DamageType EquipmentDamageType
    {
        get { return damageType; }
        set { damageType = value; }
    }

    /// <summary>
    /// Cast to int to index equipmentParts, so that array must follow this order: Sword 0, Shield
    /// 1, ChestPlate 2.
    /// </summary>
    public enum Type
    {
        Sword,
        Shield,
        ChestPlate
    };
    
    public enum State
    {
        Normal,
        Broken
    };

    public enum DamageType
    {
        None,
        Crack,
        Hole,
        Dent,
    };
}

[Serializable]
public class EquipmentParts
{
    [SerializeField] private Equipment.Type type;
    /// <summary>
    /// normalParts sets the part count, and the damaged arrays are read at the same indices.
    /// </summary>
    [SerializeField] public GameObject[] normalParts;
    [SerializeField] public GameObject[] holeParts;
    [SerializeField] public GameObject[] crackParts;
    [SerializeField] public GameObject[] dentParts;
}

[CreateAssetMenu(fileName = "Equipments Data", menuName = "Equipments Data")]
public class EquipmentScriptableObject : ScriptableObject
{
    [SerializeField] public EquipmentParts[] equipmentParts;
}

public class EquipmentGenerator : MonoBehaviour
{
    private int customerSoundPicker;
    [SerializeField] public EquipmentScriptableObject equipmentData;
    [SerializeField] private Vector2Int gridSize;
    [SerializeField] private int equipmentPartSize;
    public Equipment.Type equipmentType;

    public int TotalDamagedParts { get; set; }

    public void Generate(Vector3 spawnPoint, int level, AudioSource[] customerSounds, DamagePerLevelTableScriptableObject damagePerLevelTable)
    {
        int ammountOfDamagedParts =
            UnityEngine.Random.Range(damagePerLevelTable.damagePerLevelTable[level].minDamagedParts,
                damagePerLevelTable.damagePerLevelTable[level].maxDamagedParts);
        int totalPartCount = equipmentData.equipmentParts[(int)equipmentType].normalParts.Length;
        List<int> randomChosenParts = new List<int>();
        List<int> randomDamageChosen = new List<int>();
        // Repeats are rerolled, so the damaged count must not exceed the part count for this loop
        // to finish.
        for (int i = 0; i < ammountOfDamagedParts; i++)
        {
            int partIndex = UnityEngine.Random.Range(0, totalPartCount);
            
            while (randomChosenParts.Contains(partIndex))
            {
                partIndex = UnityEngine.Random.Range(0, totalPartCount);
            }
            
            randomChosenParts.Add(partIndex);
            // The roll is a position in the level's damageType array; the switch below reads the
            // damage type listed there.
            int damageIndex = UnityEngine.Random.Range(0, damagePerLevelTable.damagePerLevelTable[level].damageType.Length);
            randomDamageChosen.Add(damageIndex);
        }

        // Sorting pairs the rolls, which stay in draw order, with the damaged parts in ascending
        // index: parts drawn as 4 then 1 give part 1 the first roll and part 4 the second.
        randomChosenParts.Sort();

        GameObject partPrefab = null;
        int damageRollIndex = 0;
        for (int i = 0; i < totalPartCount; i++)
        {
            if (randomChosenParts.Contains(i))
            {
                TotalDamagedParts++;
                int damageIndex = randomDamageChosen[damageRollIndex];



                // Magenta stays only if the listed type is None. partPrefab then keeps the previous
                // part's prefab, or stays null on the first damaged part.
                Color color = Color.magenta;
                
                switch (damagePerLevelTable.damagePerLevelTable[level].damageType[damageIndex])
                {
                    case Equipment.DamageType.Crack:
                        partPrefab = equipmentData.equipmentParts[(int)equipmentType].crackParts[i];
                        color = Color.cyan;
                        break;
                    case Equipment.DamageType.Hole:
                        partPrefab = equipmentData.equipmentParts[(int)equipmentType].holeParts[i];
                        color = Color.yellow;
                        break;
                    case Equipment.DamageType.Dent:
                        partPrefab = equipmentData.equipmentParts[(int)equipmentType].dentParts[i];
                        color = Color.green;
                        break;
                }

                // Stops at the last roll so the index never runs past the end of the roll list.
                if (damageRollIndex < randomChosenParts.Count - 1)
                {
                    damageRollIndex++;
                }
                
                // Parented to the generator, so posing and destroying the generator carry the part
                // along.
                GameObject spawnedPart = Instantiate(partPrefab, partPrefab.transform.position + spawnPoint, partPrefab.transform.rotation, transform);
                Renderer render = spawnedPart.GetComponent<Renderer>();

                // Sets _BaseColor on every material so each damage kind shows its own colour.
                for (int j = 0; j < render.materials.Length; j++)
                {
                    render.materials[j].SetColor("_BaseColor", color);
                }
            }
            else
            {
                partPrefab = equipmentData.equipmentParts[(int)equipmentType].normalParts[i];
                
                Instantiate(partPrefab, partPrefab.transform.position + spawnPoint, partPrefab.transform.rotation, transform);
            }
        }

        // Runs after all parts exist, so every child moves, turns and scales with the fixed pose
        // of its type.
        switch (equipmentType)
        {
            case Equipment.Type.Sword:
                transform.position = new Vector3(-3.4332f, 4.85f, -9.138f);
                transform.rotation = Quaternion.Euler(90f, 0f, -59.994f);
                transform.localScale = new Vector3(15f, 15f, 15f);
                break;
            case Equipment.Type.Shield:
                transform.position = new Vector3(-0.16f, 4.86f, -8.33f);
                transform.rotation = Quaternion.Euler(-90f, 180f, 0f);
                transform.localScale = new Vector3(7f, 7f, 7f);
                break;
            case Equipment.Type.ChestPlate:
                transform.position = new Vector3(-0.16f, 12.19f, -16.59f);
                transform.rotation = Quaternion.Euler(-90f, 180f, 0f);
                transform.localScale = new Vector3(40f, 40f, 40f);
                break;
        }
        
        // customerSounds needs at least one entry.
        customerSoundPicker = UnityEngine.Random.Range(0, customerSounds.Length);
        customerSounds[customerSoundPicker].Play();
    }
}

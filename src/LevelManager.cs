/*
 * Runs a timed round: a countdown that sends the game to the Leaderboard scene at zero, experience
 * and levels, a combo that buys extra time, and score changes. It listens to FixEquipment's
 * events. After each fully repaired item it destroys that generator and spawns a new one at the
 * current level, exposed through EquipmentGenerated for FixEquipment to update.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using TMPro;

public class LevelManager : MonoBehaviour
{
    [SerializeField] private DamagePerLevelTableScriptableObject damagePerLevelTable;

    [SerializeField] private AudioSource[] customerSounds;
    [SerializeField] private TextMeshProUGUI levelText;
    
    [SerializeField] private float startingTimer;
    private float timer;
    [SerializeField] private TextMeshProUGUI timerText;
    
    [SerializeField] private TextMeshProUGUI comboText;
    
    [SerializeField] private TextMeshProUGUI scoreText;

    [SerializeField] private GameObject[] equipmentGeneratorPrefabs;
    [SerializeField] private GameObject spawnPoint;
    
    private GameObject equipmentGeneratorPrefab;
    public EquipmentGenerator EquipmentGenerated
    {
        get { return equipmentGenerated; }
    }

    private EquipmentGenerator equipmentGenerated;
    private FixEquipment fixEquipment;

    int level = 1;
    int exp = 0;
    int expToLevelUp;

    int combo = 0;

    private void Start()
    {
        // Each item is worth level times 100 experience and each level needs level times 1000, so
        // every level takes ten finished items.
        expToLevelUp = level * 1000;
        levelText.text = "Level: " + level;
        fixEquipment = FindObjectOfType<FixEquipment>();
        // The extra second makes the first truncated display read startingTimer: 60 becomes 61,
        // which shows 60 after one frame.
        timer = startingTimer + 1;
        fixEquipment.OnFixDamagedParts += OnFixDamagedParts;
        fixEquipment.OnAttemptedToFixWithWrongTool += OnAttemptedToFixWithWrongTool;
        GenerateEquipment();
    }

    private void Update()
    {
        if (timer > 0)
        {
            timer -= Time.deltaTime;
            timerText.text = "Timer: " + (int)timer;
        }
        else
        {
            SceneManager.LoadScene("Leaderboard");
        }

        // Finishes cap combo at 5, so every five finishes in a row without a wrong tool add 25
        // seconds.
        if (combo >= 5)
        {
            timer += 25f;
            combo = 0;
        }
        
        comboText.text = "Combo: " + combo + "x";
        scoreText.text = "Score: " + LeaderboardManager.score;
    }

    void OnAttemptedToFixWithWrongTool()
    {
        LeaderboardManager.score-=50;
        combo = 0;
    }

    void OnFixDamagedParts(int damagedPartsLeft)
    {
        if (damagedPartsLeft <= 0)
        {
            exp += level * 100;
            LeaderboardManager.score+=100;

            if (exp >= expToLevelUp)
            {
                // Leftover experience is dropped on level up.
                exp = 0;
                level++;
                expToLevelUp = level * 1000;
            }

            levelText.text = "Level: " + level;
            
            timer += 2;

            if (combo < 5)
            {
                combo++;
            }

            // Destroying the generator removes its child parts with it before the next item is
            // built.
            Destroy(equipmentGenerated.gameObject);
            GenerateEquipment();
        }
    }

    private void GenerateEquipment()
    {
        int whichGeneratorAreWeUsing = Random.Range(0, equipmentGeneratorPrefabs.Length);

        equipmentGeneratorPrefab = equipmentGeneratorPrefabs[whichGeneratorAreWeUsing];
        
        GameObject generatorObject =
            Instantiate(equipmentGeneratorPrefab, spawnPoint.transform.position, Quaternion.identity);
        equipmentGenerated = generatorObject.GetComponent<EquipmentGenerator>();
        equipmentGenerated.Generate(spawnPoint.transform.position, level, customerSounds, damagePerLevelTable);
    }
}

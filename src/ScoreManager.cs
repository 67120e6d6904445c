using UnityEngine;
using TMPro;
/// <summary>
/// Shows the game's score, LeaderboardManager.score; its own score field is not used.
/// </summary>
public class ScoreManager : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI scoreText;

    [HideInInspector]
    public int score;
    
    void Start()
    {
        
    }

    void Update()
    {
        scoreText.text = "Score: " + LeaderboardManager.score;
    }
}

using UnityEngine;
using TMPro;
/// <summary>
/// Shows its own score field, which is separate from LeaderboardManager.score.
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
        scoreText.text = "Score: " + score;
    }
}

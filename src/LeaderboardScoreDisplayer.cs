/*
 * Fills the leaderboard labels from the stored high scores and shows the current score. On save it
 * records the typed name with that score and returns to the menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class LeaderboardScoreDisplayer : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI scoreText;

    [SerializeField] private TMP_InputField nameInputField;

    [SerializeField] TextMeshProUGUI[] scores;

    private void Awake()
    {
        for(int i=0;i < LeaderboardManager.highScoreLeaderboard.Count; i++)
        {
            // Entries beyond the number of labels are not shown.
            if (i >= scores.Length) { break; }
            scores[i].gameObject.SetActive(true);
            scores[i].text=LeaderboardManager.highScoreLeaderboard[i].name + ": " + LeaderboardManager.highScoreLeaderboard[i].score;
        }
    }
    private void Update()
    {
        scoreText.text = "YOUR SCORE: "+ LeaderboardManager.score;
    }
    public void SaveScoreAndGoBackToMainMenu()
    {
        // Added before saving so that the new entry is written out.
        LeaderboardManager.AddPersonToScoreboard(nameInputField.text, LeaderboardManager.score);
        LeaderboardManager.SaveAllHighScores();
        SceneManager.LoadScene("Menu");
    }
}

using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class PersonScore : System.IComparable
{
    public string name;
    public int score;

    public PersonScore(string name, int score)
    {
        this.name = name;
        this.score = score;
    }
    
    /// <summary>
    /// Sorts highest score first: a larger score on the other object puts this one after it; equal
    /// scores compare as 0.
    /// </summary>
    public int CompareTo(object obj)
    {
        if ((obj as PersonScore).score > this.score)
        {
            return 1;
        }
        else if((obj as PersonScore).score < this.score)
        {
            return -1;
        }

        return 0;
    }
}
public class LeaderboardManager : MonoBehaviour
{
    public static List<PersonScore> highScoreLeaderboard = new List<PersonScore>();

    [HideInInspector]
    public static int score;
    
    private void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
        
        LoadAllHighScores();
    }

    /// <summary>
    /// Keeps one entry per name and only raises it when the new score is higher; the shared score
    /// counter is reset afterwards either way.
    /// </summary>
    public static void AddPersonToScoreboard(string name, int score)
    {
        // Is the name in the current leaderboard list?  Let's find the index if they are
        int indexFound = -1;
        for(int i = 0; i < highScoreLeaderboard.Count; i++)
        {
            if(highScoreLeaderboard[i].name == name)
            {
                indexFound = i;	
                break;
            }
        }
        
        // The name is in the leaderboard!
        if(indexFound >= 0)
        {
            // Do they win anything by getting a higher score this game/round
            if(score > highScoreLeaderboard[indexFound].score)
            {
                // They got a new high score!  Let's update that in the list
                highScoreLeaderboard[indexFound].score = score;
            }
        }
        
        // new entry!!
        else
        {
            highScoreLeaderboard.Add(new PersonScore(name, score));
        }
        
        LeaderboardManager.score = 0;
    }
    
    /// <summary>
    /// Each entry is stored as "name-score" under "Person i", plus the count, so loading knows how
    /// many keys to read.
    /// </summary>
    public static void SaveAllHighScores()
    {
        // Lets save off how long the leaderboard is, so we know when to loop over it later when loading
        PlayerPrefs.SetInt("Leaderboard_Count", highScoreLeaderboard.Count);
        
        // Lets loop over each member of the leaderboard...
        for(int i = 0; i < highScoreLeaderboard.Count; i++)
        {
            // Format that data into a string that we can later parse...
            string leaderboardString = highScoreLeaderboard[i].name + "-" + highScoreLeaderboard[i].score;
            // Save it off!
            PlayerPrefs.SetString("Person " + i, leaderboardString);
        }

        PlayerPrefs.Save();
    }
    
    /// <summary>
    /// The score is the whole number that ends the entry after a '-' of its own, so a name may hold
    /// '-' and a score may be negative.
    /// </summary>
    public static void LoadAllHighScores()
    {
        // We need to clear the List first, otherwise we will save duplicates
        highScoreLeaderboard.Clear();
		
        // Load up how many entries there are in the current leaderboard so we know when to stop parsing the strings
        int leaderboardCount = PlayerPrefs.GetInt("Leaderboard_Count");
		
        // Loop the the current leaderboard count...
        for(int i = 0; i < leaderboardCount; i++)
        {
            // Load the leaderboard entry string that we saved off
            string leaderboardString = PlayerPrefs.GetString("Person " + i);
			
            // Split the string into an array so we can access it's data
            Match entry = Regex.Match(leaderboardString, @"^(.*?)-(-?\d+)$");
            string[] leaderboardSplit = { entry.Groups[1].Value, entry.Groups[2].Value };

            // This if-statement prevents an empty string from being saved off as an actual leaderboard entry
            if(leaderboardSplit[0] != "")
            {
                // Save the data into the HighScoreLeaderboard List
                highScoreLeaderboard.Add(new PersonScore(leaderboardSplit[0], int.Parse(leaderboardSplit[1])));
            }
        }
        // After loading, the list is ordered best score first through PersonScore.CompareTo.
        highScoreLeaderboard.Sort();
    }

}

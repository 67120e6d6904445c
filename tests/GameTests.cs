/*
 * Drives the game end to end under xUnit. Each test starts a named scene with Engine.Reset, feeds
 * it the text commands a player would give through Engine.Command, and then checks scene objects,
 * private fields read by reflection, and what the game printed to the console. The constructor
 * redirects Console output into a StringWriter and points PlayerPrefs at a fresh temp file.
 * Dispose restores the console and deletes that file, so saved scores never carry from one test to
 * the next. Tests that use scenes call Play first, then Do or Said.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the scenes that the start builds with the commands a player types. The engine's state is
/// static, so each test starts the program afresh.
/// </summary>
public class GameTests : IDisposable
{
    /// <summary>
    /// Collects everything the game writes to Console once the constructor redirects it; Said and
    /// the Contains checks read from it.
    /// </summary>
    readonly StringWriter output = new StringWriter();
    /// <summary>
    /// GetTempFileName creates an empty file with a unique name, so each test saves high scores to
    /// its own prefs file, which Dispose deletes.
    /// </summary>
    readonly string prefs = Path.GetTempFileName();
    /// <summary>
    /// Kept so Dispose can put the real console back; otherwise later output would keep going to
    /// the writer of a finished test.
    /// </summary>
    readonly TextWriter console = Console.Out;

    /// <summary>
    /// The score and high-score list are plain statics that outlive a test, so they are reset by
    /// hand here, and the console is redirected last.
    /// </summary>
    public GameTests()
    {
        Program.Register();
        PlayerPrefs.path = prefs;
        LeaderboardManager.score = 0;
        LeaderboardManager.highScoreLeaderboard.Clear();
        Console.SetOut(output);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(prefs);
    }

    static void Play(string scene, params string[] commands)
    {
        Engine.Reset(scene);
        Do(commands);
    }

    static void Do(params string[] commands)
    {
        foreach (string command in commands) Engine.Command(command);
    }

    // Runs the commands and returns what they printed.
    string Said(params string[] commands)
    {
        // Length of the output so far. Slicing from it returns only what the commands wrote: with
        // 120 characters already printed, [120..] holds just the new text.
        int mark = output.ToString().Length;
        Do(commands);
        return output.ToString()[mark..];
    }

    static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
    static string Text(string name) => Find<TextMeshProUGUI>(name).text;
    /// <summary>
    /// Finds a public or non-public instance field by name. A name that matches no field makes
    /// GetField return null, and GetValue then throws NullReferenceException.
    /// </summary>
    static object Get(object target, string field) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);

    [Fact]
    public void MenuButtonsLoadTheirSceneAndQuit()
    {
        // The PlayWalk button must lead to a scene holding the Player's CharacterController and a
        // LeaderboardManager.
        Play("Menu", "button PlayWalk");
        Assert.NotNull(Find<CharacterController>("Player"));
        Assert.NotNull(GameObject.FindObjectOfType<LeaderboardManager>());

        Play("Menu");
        // A scene name with no builder: after the end-of-frame load that the short wait allows, an
        // error is printed and the menu scene stays in place.
        Find<MainMenu>("MainMenu").LoadScene("Nowhere");
        Do("wait 0.1");
        Assert.Contains("Scene 'Nowhere' couldn't be loaded", output.ToString());
        Assert.NotNull(GameObject.Find("MainMenu"));
        Do("button Quit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void SkyboxOptionSetsItsMaterial()
    {
        // Selects option 2 of the Skybox dropdown; the sky must be the very material at index 2,
        // checked by reference.
        Play("Menu", "select Skybox 2");
        Assert.Same(Find<SkyboxChanger>("Skybox").Skyboxes[2], RenderSettings.skybox);
    }

    [Fact]
    public void DialogueTypesLettersAndClicksMoveToTheNextLine()
    {
        // After 0.5 s the first line shows five letters, and after a later 0.3 s the next shows
        // three, so typing runs at about one letter per 0.1 s.
        Play("Menu", "wait 0.5");
        DialogueController dialogue = Find<DialogueController>("Dialogue");
        Assert.Equal("Welco", Text("DialogueText"));
        Do("click", "wait 0.3");
        Assert.Equal(dialogue.dialogueArray[1][..3], Text("DialogueText"));
        Do("click", "wait 5");
        Assert.Equal(dialogue.dialogueArray[2], Text("DialogueText"));
        Do("click", "wait 1");
        Assert.Equal(dialogue.dialogueArray[2], Text("DialogueText"));
    }

    [Fact]
    public void WalkMovesAlongTheFacingSprintsLooksAndFreesTheCursor()
    {
        // The short wait lets the scene start, after which the cursor must already be locked.
        Play("Walk", "wait 0.1");
        Transform player = GameObject.Find("Player").transform, eye = Camera.main.transform;
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        // A look of 3 across and -2 up must turn the player away from world forward and tilt the
        // camera down, with its forward y below -0.05.
        Do("look 3 -2", "wait 0.5");
        Assert.NotEqual(Vector3.forward, player.forward);
        Assert.True(eye.forward.y < -0.05f);
        Vector3 start = player.position, facing = player.forward;
        Do("hold W", "wait 1");
        Vector3 walked = player.position - start;
        // One second of W must cover just over 5 units along the facing: between 5.05 and 5.15.
        Assert.InRange(Vector3.Dot(walked, facing), 5 * 1.01f, 5 * 1.03f);
        // Subtracting the facing scaled to the walked length leaves the sideways drift, which must
        // stay under 0.01.
        Assert.InRange((walked - facing * walked.magnitude).magnitude, 0, 0.01f);
        start = player.position;
        // W is still held, so with LeftShift added one second covers 10 to 10.3 units, about twice
        // the walking distance.
        Do("hold LeftShift", "wait 1");
        Assert.InRange((player.position - start).magnitude, 10, 10.3f);
        Do("press Escape");
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
    }

    [Fact]
    public void ShopZonesMoveTheCameraAndSpaceInteracts()
    {
        // Walking backwards for 1 s and waiting 3 s must bring view 1 into use, with the camera
        // settled within 0.05 of that view.
        Play("Shop", "hold S", "wait 1", "release S", "wait 3");
        SmoothCamera smooth = Find<SmoothCamera>("Main Camera");
        Assert.Same(smooth.views[1], smooth.currentView);
        Assert.InRange(Vector3.Distance(smooth.transform.position, smooth.views[1].position), 0, 0.05f);
        // Space here must print an interaction with the Table, and half a second of W then brings
        // back view 0.
        Do("press Space", "hold W", "wait 0.5");
        Assert.Contains("Interacted with Table", output.ToString());
        Assert.Same(smooth.views[0], smooth.currentView);
        // Two seconds of W in all reach view 4, where Space interacts with the Window; the Sun's
        // shadowBias must read -1 by then.
        Do("wait 1.5", "release W", "press Space");
        Assert.Same(smooth.views[4], smooth.currentView);
        Assert.Contains("Interacted with Window", output.ToString());
        Assert.Equal(-1, Find<Light>("Sun").shadowBias);
    }

    [Fact]
    public void ClickingAToolShowsItsHandModel()
    {
        // Clicking a tool on the shelf turns on its private hand model and names it in WeaponText.
        Play("Shop", "click Hammer");
        InventoryManager inventory = Find<InventoryManager>("Workbench");
        Transform hammer = GameObject.Find("Hammer").transform;
        Vector3 shelf = hammer.position;
        Assert.True(((GameObject)Get(inventory, "hammer")).activeSelf);
        Assert.Equal("Hammer", Text("WeaponText"));
        // Choosing another tool hides the previous hand model, while the shelf Hammer keeps its
        // position and heldItem becomes the Tape's transform.
        Do("click Tape");
        Assert.False(((GameObject)Get(inventory, "hammer")).activeSelf);
        Assert.True(((GameObject)Get(inventory, "tape")).activeSelf);
        Assert.Equal("Tape", Text("WeaponText"));
        Assert.Equal(shelf, hammer.position);
        Assert.Equal(GameObject.Find("Tape").transform, inventory.heldItem);
    }

    // Each broken part refuses the two wrong tools (50 each, combo reset) and takes the right one,
    // until every damage type has been seen.
    [Fact]
    public void RepairTakesTheMatchingToolAndFinishedPiecesScore()
    {
        // Each damage type paired with the tool that repairs it and the tint its part must show.
        var tools = new[] { (Equipment.DamageType.Crack, "Tape", Color.cyan), (Equipment.DamageType.Hole, "Plank", Color.yellow),
            (Equipment.DamageType.Dent, "Hammer", Color.green) };
        // The same moves that bring view 1 into use in the camera-zone test.
        Play("Shop", "hold S", "wait 1", "release S", "wait 3");
        LevelManager level = Find<LevelManager>("Workbench");
        var seen = new System.Collections.Generic.HashSet<Equipment.DamageType>();
        // At most 20 pieces, so the test ends even if random damage never shows all three types.
        for (int piece = 0; piece < 20 && seen.Count < 3; piece++)
        {
            EquipmentGenerator generator = level.EquipmentGenerated;
            Equipment[] parts = Enumerable.Range(0, generator.transform.childCount).Select(i => generator.transform.GetChild(i).GetComponent<Equipment>()).ToArray();
            Equipment[] broken = parts.Where(p => p.EquipmentState == Equipment.State.Broken).ToArray();
            // The generator's count must match the number of its children in the Broken state.
            Assert.Equal(broken.Length, generator.TotalDamagedParts);
            foreach (Equipment part in broken)
            {
                var (damage, tool, tint) = tools.Single(t => t.Item1 == part.EquipmentDamageType);
                seen.Add(damage);
                Assert.Equal(tint, part.GetComponent<Renderer>().sharedMaterials[0].color);
                string name = part.gameObject.name;
                foreach (var wrong in tools.Where(t => t.Item2 != tool))
                {
                    // Each wrong tool costs 50 and zeroes the private combo; on the first part the
                    // score goes from 0 to -50 and then to -100.
                    int score = LeaderboardManager.score;
                    Do("click " + wrong.Item2, "click " + name);
                    Assert.Equal(score - 50, LeaderboardManager.score);
                    Assert.Equal(0, Get(level, "combo"));
                }
                Do("click " + tool);
                int before = LeaderboardManager.score;
                // The timer is read before the right click so that the reward for the last part
                // can be measured.
                float timer = (float)Get(level, "timer");
                // The right tool plays the sound named after it plus Noise, and the broken part is
                // hidden.
                Assert.Contains("Sound played: " + tool + "Noise", Said("click " + name));
                Assert.False(part.gameObject.activeInHierarchy);
                // Any part but the last leaves a repaired twin, named as the broken part without
                // the damage word, in Normal state at the same spot within 1e-3.
                if (part != broken[^1])
                {
                    Equipment fixedPart = GameObject.Find(name.Replace(damage.ToString(), "")).GetComponent<Equipment>();
                    Assert.Equal(Equipment.State.Normal, fixedPart.EquipmentState);
                    Assert.InRange(Vector3.Distance(part.transform.position, fixedPart.transform.position), 0, 1e-3f);
                    continue;
                }
                // Fixing the last part adds 100 points and 2 seconds to the timer. One frame's
                // deltaTime has already run off, so the check, to three decimals, subtracts it. A
                // new generator replaces the hidden old one.
                Assert.Equal(before + 100, LeaderboardManager.score);
                Assert.Equal(timer + 2 - Time.deltaTime, (float)Get(level, "timer"), 3);
                Assert.NotSame(generator, level.EquipmentGenerated);
                Assert.False(generator.gameObject.activeInHierarchy);
                Do("wait 0.1");
                // After the next frame the combo text reads 1x.
                Assert.Equal("Combo: 1x", Text("ComboText"));
            }
        }
        Assert.Equal(3, seen.Count);
    }

    [Fact]
    public void TimerRunningOutShowsTheScoreOnTheLeaderboard()
    {
        Play("Shop");
        // Set after the scene starts, so the score screen has 250 to show.
        LeaderboardManager.score = 250;
        // At 61 s the score display is still absent; one more second brings up the leaderboard
        // with the score.
        Do("wait 61");
        Assert.Null(GameObject.Find("LeaderboardScoreDisplayer"));
        Do("wait 1");
        Assert.Equal("YOUR SCORE: 250", Text("YourScore"));
    }

    [Fact]
    public void SavedNamesAreListedBestFirstAfterARestart()
    {
        // Seven saves, one with an empty name and one with a negative score. Each goes through the
        // Leaderboard scene, which must then return to the menu.
        foreach (var (name, score) in new[] { ("Ann", 300), ("Bob", -50), ("", 70), ("Cid", 500), ("Dee", 20), ("Eve", 40), ("Fay", 10) })
        {
            Play("Leaderboard", "type " + name);
            LeaderboardManager.score = score;
            Do("button Save");
            Assert.NotNull(GameObject.Find("MainMenu"));
        }
        // Points PlayerPrefs at the same file and empties the in-memory list, so the Menu must
        // load the saved scores back.
        PlayerPrefs.path = prefs;
        LeaderboardManager.highScoreLeaderboard.Clear();
        Play("Menu", "wait 0.1");
        // The names come back best first by score: 500, 300, 40, 20, 10, -50. The empty name with
        // 70 is absent, so a blank name is not saved.
        Assert.Equal("Cid Ann Eve Dee Fay Bob", string.Join(" ", LeaderboardManager.highScoreLeaderboard.Select(p => p.name)));
        Assert.Equal(-50, LeaderboardManager.highScoreLeaderboard[^1].score);
        Play("Leaderboard", "wait 0.1");
        // Only the top five appear in Score1 to Score5, so Bob's -50 is left off, and no exception
        // may be printed along the way.
        Assert.Equal("Cid: 500 Ann: 300 Eve: 40 Dee: 20 Fay: 10", string.Join(" ", Enumerable.Range(1, 5).Select(i => Text("Score" + i))));
        Assert.DoesNotContain("Exception", output.ToString());
    }

    [Fact]
    public void AddPersonKeepsTheBestScorePerNameAndSavesRoundTrip()
    {
        LeaderboardManager.score = 70;
        // Adding a person resets the running score to 0.
        LeaderboardManager.AddPersonToScoreboard("Ann", 100);
        Assert.Equal(0, LeaderboardManager.score);
        // Ann's 50 is below her 100 and is dropped, while her 150 replaces it in place. Before
        // saving, the list keeps first-added order, not score order.
        LeaderboardManager.AddPersonToScoreboard("Ann", 50);
        LeaderboardManager.AddPersonToScoreboard("Bob", 200);
        LeaderboardManager.AddPersonToScoreboard("Ann", 150);
        LeaderboardManager.AddPersonToScoreboard("Jo-Ann", -20);
        Assert.Equal("Ann:150 Bob:200 Jo-Ann:-20", string.Join(" ", LeaderboardManager.highScoreLeaderboard.Select(p => p.name + ":" + p.score)));
        LeaderboardManager.SaveAllHighScores();
        LeaderboardManager.highScoreLeaderboard.Clear();
        LeaderboardManager.LoadAllHighScores();
        // After the save and reload the list comes back sorted by score, with the hyphenated name
        // and the negative score intact.
        Assert.Equal("Bob:200 Ann:150 Jo-Ann:-20", string.Join(" ", LeaderboardManager.highScoreLeaderboard.Select(p => p.name + ":" + p.score)));
    }

    [Fact]
    public void ThrowingAtAPasserByLandsWhereAimedAndScores()
    {
        // Moves for 2 s, lets the camera settle for 3 s, then clicks RepairedSword, which must
        // leave the scene.
        Play("Shop", "hold W", "wait 2", "release W", "wait 3", "click RepairedSword");
        Assert.Null(GameObject.Find("RepairedSword"));
        // Holding Mouse1 for 3 s and aiming at the Walker places the Cursor; the target point is
        // taken 0.1 below it.
        Do("hold Mouse1", "wait 3", "aim Walker");
        Vector3 aimed = GameObject.Find("Cursor").transform.position - Vector3.up * 0.1f;
        Do("click");
        Transform thrown = GameObject.Find("RepairedObject(Clone)").transform;
        // 0.98 s after the throw the clone must be within 0.3 of the aimed point, and the hit must
        // show a score of 100.
        Do("wait 0.98");
        Assert.InRange(Vector3.Distance(aimed, thrown.position), 0, 0.3f);
        Assert.Equal("Score: 100", Text("ScoreText"));
    }

    [Fact]
    public void PassersByWalkAndStay()
    {
        // By 6.1 s a Victim clone has appeared.
        Play("Shop", "wait 6.1");
        Transform victim = GameObject.Find("Victim(Clone)").transform;
        Patrol walker = Find<Patrol>("Walker");
        // At 16.1 s the Walker's current waypoint is its starting one.
        Do("wait 10");
        Assert.Same(walker.startingPosition, walker.currentWaypoint);
        // At 28.1 s the victim stands exactly on VictimEnd, and at 32.1 s it has not moved, while
        // the Walker now targets its ending waypoint.
        Do("wait 12");
        Assert.Equal(GameObject.Find("VictimEnd").transform.position, victim.position);
        Do("wait 4");
        Assert.Equal(GameObject.Find("VictimEnd").transform.position, victim.position);
        Assert.Same(walker.endingPosition, walker.currentWaypoint);
    }

    [Fact]
    public void GeneratorDamagesAPartCountInTheLevelRangeAndTintsByDamage()
    {
        Play("Shop", "wait 0.1");
        LevelManager level = Find<LevelManager>("Workbench");
        var table = (DamagePerLevelTableScriptableObject)Get(level, "damagePerLevelTable");
        var prefabs = (GameObject[])Get(level, "equipmentGeneratorPrefabs");
        var sounds = new[] { Find<AudioSource>("CustomerHello") };
        var counts = new System.Collections.Generic.HashSet<int>();
        // 100 fresh generators, cycling through the three prefabs and all at level 3, collect
        // every damaged-part count seen.
        for (int i = 0; i < 100; i++)
        {
            EquipmentGenerator generator = Object.Instantiate(prefabs[i % 3], Vector3.zero, Quaternion.identity).GetComponent<EquipmentGenerator>();
            generator.Generate(Vector3.zero, 3, sounds, table);
            counts.Add(generator.TotalDamagedParts);
            for (int c = 0; c < generator.transform.childCount; c++)
            {
                Equipment part = generator.transform.GetChild(c).GetComponent<Equipment>();
                // Tints are indexed by the damage type's enum value: gray for value 0, then cyan,
                // yellow and green for Crack, Hole and Dent.
                Color tint = new[] { Color.gray, Color.cyan, Color.yellow, Color.green }[(int)part.EquipmentDamageType];
                Assert.Equal(tint, part.GetComponent<Renderer>().sharedMaterials[0].color);
            }
        }
        // Counts must be exactly the level-3 row's min and its max minus one, so max is exclusive
        // and the row spans two counts; for instance, min 2 and max 4 give 2 and 3.
        Assert.Equal(new[] { table.damagePerLevelTable[3].minDamagedParts, table.damagePerLevelTable[3].maxDamagedParts - 1 }, counts.OrderBy(c => c));
        // Only the level's listed damage types spawn, in any order and number.
        table = ScriptableObject.CreateInstance<DamagePerLevelTableScriptableObject>();
        // A one-row table read at level 0: min 3 and max 4, with max exclusive, mean 3 damaged
        // parts every time, and all must be Dent.
        table.damagePerLevelTable = new[] { new DamagePerLevelTable { minDamagedParts = 3, maxDamagedParts = 4,
            damageType = Enumerable.Repeat(Equipment.DamageType.Dent, 4).ToArray() } };
        for (int i = 0; i < 20; i++)
        {
            Transform generator = Object.Instantiate(prefabs[i % 3], Vector3.zero, Quaternion.identity).transform;
            generator.GetComponent<EquipmentGenerator>().Generate(Vector3.zero, 0, sounds, table);
            Assert.Equal(3, Enumerable.Range(0, generator.childCount).Count(c => generator.GetChild(c).GetComponent<Equipment>().EquipmentDamageType == Equipment.DamageType.Dent));
        }
    }

    [Fact]
    public void FinishedPiecesRaiseTheLevelAndAFifthComboAddsTime()
    {
        Play("Shop", "wait 0.1");
        LevelManager level = Find<LevelManager>("Workbench");
        // OnFixDamagedParts is private, so it is invoked by reflection with 0 as its argument,
        // each call counting one finished piece.
        MethodInfo finish = typeof(LevelManager).GetMethod("OnFixDamagedParts", BindingFlags.Instance | BindingFlags.NonPublic);
        for (int i = 0; i < 5; i++) finish.Invoke(level, new object[] { 0 });
        float timer = (float)Get(level, "timer");
        // The 25 s bonus for the fifth combo shows up after one frame, less that frame's
        // deltaTime, and the combo text then reads 0x.
        Do("wait 0.02");
        Assert.Equal(timer + 25 - Time.deltaTime, (float)Get(level, "timer"), 3);
        Assert.Equal("Combo: 0x", Text("ComboText"));
        // Nine finished pieces show level 1, and the tenth shows level 2.
        for (int i = 0; i < 4; i++) finish.Invoke(level, new object[] { 0 });
        Assert.Equal("Level: 1", Text("LevelText"));
        finish.Invoke(level, new object[] { 0 });
        Assert.Equal("Level: 2", Text("LevelText"));
    }
}

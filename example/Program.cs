using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds each scene from the game's scripts, as its scene file would, then runs
/// frames on the commands read from standard input.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Register();
        Engine.Reset("Menu");
        Engine.Run(Console.In);
    }

    public static void Register()
    {
        Engine.AddScene("Menu", BuildMenu);
        Engine.AddScene("Shop", BuildShop);
        Engine.AddScene("Walk", BuildWalk);
        Engine.AddScene("Leaderboard", BuildLeaderboard);
    }

    // Sets a field by name, private [SerializeField] ones included.
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

    static GameObject Empty(string name, Vector3 position, Transform parent = null)
    {
        GameObject g = new GameObject(name);
        g.transform.SetParent(parent, false);
        g.transform.localPosition = position;
        return g;
    }

    static GameObject Box(string name, Vector3 position, Vector3 scale, Color color, Transform parent = null)
    {
        GameObject g = Empty(name, position, parent);
        g.transform.localScale = scale;
        g.AddComponent<Renderer>().sharedMaterials = new[] { new Material(name) { color = color } };
        return g;
    }

    static GameObject Solid(string name, Vector3 position, Vector3 scale, Color color, string layer = "Default", Transform parent = null)
    {
        GameObject g = Box(name, position, scale, color, parent);
        g.AddComponent<BoxCollider>();
        g.layer = LayerMask.NameToLayer(layer);
        return g;
    }

    static Transform View(string name, Vector3 position, Vector3 target)
    {
        Transform view = Empty(name, position).transform;
        view.LookAt(target);
        return view;
    }

    static TextMeshProUGUI Text(string name, string text = "", bool active = true)
    {
        GameObject g = new GameObject(name);
        g.SetActive(active);
        TextMeshProUGUI label = g.AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    static GameObject AddButton(string name, string label, Action onClick)
    {
        GameObject g = Text(name, "[" + label + "]").gameObject;
        g.AddComponent<Button>().onClick += onClick;
        return g;
    }

    static AudioSource Sound(string name) => new GameObject(name).AddComponent<AudioSource>();

    // Prefabs stay under an inactive root, so they never update, collide or show.
    static Transform Prefabs() => Empty("Prefabs", Vector3.zero).transform;

    static void BuildMenu()
    {
        MainMenu menu = new GameObject("MainMenu").AddComponent<MainMenu>();
        foreach (var (name, scene) in new[] { ("PlayShop", "Shop"), ("PlayWalk", "Walk") })
        {
            SceneFeeder feeder = null;
            feeder = AddButton(name, "Play " + scene, () => menu.LoadScene(feeder.scene)).AddComponent<SceneFeeder>();
            feeder.scene = scene;
        }
        AddButton("Quit", "Quit", menu.QuitGame);

        GameObject skybox = new GameObject("Skybox");
        Dropdown dropdown = skybox.AddComponent<Dropdown>();
        dropdown.options.AddRange(new[] { "Day", "Sunset", "Night" });
        SkyboxChanger changer = skybox.AddComponent<SkyboxChanger>();
        changer.Skyboxes = new[] { new Material("Day sky") { color = Color.cyan }, new Material("Sunset sky") { color = Color.red },
            new Material("Night sky") { color = Color.blue } };
        dropdown.onValueChanged += value => changer.ChangeSkybox();

        new GameObject("LeaderboardManager").AddComponent<LeaderboardManager>();

        DialogueController dialogue = new GameObject("Dialogue").AddComponent<DialogueController>();
        dialogue.textSpeed = 0.1f;
        dialogue.dialogueTxt = Text("DialogueText");
        dialogue.dialogueArray = new[] { "Welcome to the repair shop!", "Fix what the customers bring.", "Throw the rest out of the window." };
    }

    static void BuildWalk()
    {
        Box("Ground", new Vector3(0, -0.5f, 0), new Vector3(50, 1, 50), Color.green);
        Box("Rock", new Vector3(3, 0.5f, 8), Vector3.one, Color.gray);
        GameObject player = Empty("Player", new Vector3(0, 1, 0));
        CharacterController walker = player.AddComponent<CharacterController>();
        walker.speed = 5;
        walker.sprintSpeed = 10;
        GameObject eye = Empty("Main Camera", new Vector3(0, 0.8f, 0), player.transform);
        eye.tag = "MainCamera";
        eye.AddComponent<Camera>();
        eye.AddComponent<MouseCamLook>();
    }

    static void BuildLeaderboard()
    {
        LeaderboardScoreDisplayer displayer = new GameObject("LeaderboardScoreDisplayer").AddComponent<LeaderboardScoreDisplayer>();
        Set(displayer, "scoreText", Text("YourScore"));
        Set(displayer, "nameInputField", new GameObject("NameInput").AddComponent<TMP_InputField>());
        Set(displayer, "scores", Enumerable.Range(1, 5).Select(i => Text("Score" + i, "", false)).ToArray());
        AddButton("Save", "Save", displayer.SaveScoreAndGoBackToMainMenu);
    }

    static void BuildShop()
    {
        Transform prefabs = Prefabs();
        Box("Floor", new Vector3(0, -0.5f, -4), new Vector3(24, 1, 32), Color.gray);
        Box("Table", new Vector3(-1.5f, 4.2f, -9), new Vector3(7, 0.5f, 3), new Color(0.5f, 0.3f, 0.1f));
        Box("Shelf1", new Vector3(-7.5f, 1.5f, -2), new Vector3(1, 0.2f, 4), new Color(0.5f, 0.3f, 0.1f));
        Box("Shelf2", new Vector3(7.5f, 1.5f, -2), new Vector3(1, 0.2f, 4), new Color(0.5f, 0.3f, 0.1f));
        Box("WindowFrame", new Vector3(0, 5, 12), new Vector3(8, 0.3f, 0.3f), Color.white);
        Empty("Sun", new Vector3(0, 20, 0)).AddComponent<Light>().gameObject.AddComponent<LightImprove>();

        // The main camera and its views: 0 default, 1 table, 2 and 3 the tool shelves, 4 the window, 5 aiming.
        GameObject cam = Empty("Main Camera", Vector3.zero);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        SmoothCamera smooth = cam.AddComponent<SmoothCamera>();
        smooth.transitionSpeed = 5;
        smooth.rotationTransitionSpeed = 5;
        smooth.views = new[]
        {
            View("View0", new Vector3(0, 9, 12), new Vector3(0, 0, 0)), View("View1", new Vector3(-1.5f, 15, 0), new Vector3(-1.5f, 7, -12)),
            View("View2", new Vector3(-3, 4, -2), new Vector3(-7.5f, 2, -2)), View("View3", new Vector3(3, 4, -2), new Vector3(7.5f, 2, -2)),
            View("View4", new Vector3(0, 4, 7), new Vector3(0, 1, 18)), View("View5", new Vector3(0, 7, 12), new Vector3(0, 0, 27))
        };
        cam.transform.position = smooth.views[0].position;
        cam.transform.rotation = smooth.views[0].rotation;
        GameObject hand = Empty("Hand", new Vector3(0.5f, -0.4f, 1), cam.transform);

        foreach (var (tag, position) in new[] { ("Table", new Vector3(-1.5f, 1, -2)), ("Window", new Vector3(0, 1, 10)),
            ("ToolShelf1", new Vector3(-7, 1, -2)), ("ToolShelf2", new Vector3(7, 1, -2)) })
        {
            GameObject zone = Empty(tag + "Zone", position);
            zone.transform.localScale = new Vector3(4, 2, 4);
            zone.tag = tag;
            zone.AddComponent<BoxCollider>().isTrigger = true;
        }

        GameObject player = Box("Player", new Vector3(0, 1, 4), Vector3.one, Color.blue);
        player.AddComponent<Rigidbody>().useGravity = false;
        player.AddComponent<SphereCollider>();
        player.AddComponent<Animator>();
        PlayerController controller = player.AddComponent<PlayerController>();
        controller.movementSpeed = 5;
        controller.smoothCamSc = smooth;

        // Parts: for each type, a normal, hole, crack and dent prefab per part index, laid out so that the
        // generator's own scale makes every piece about the same size.
        EquipmentScriptableObject equipment = ScriptableObject.CreateInstance<EquipmentScriptableObject>();
        float[] pieceScales = { 15, 7, 40 };
        equipment.equipmentParts = Enumerable.Range(0, 3).Select(type =>
        {
            GameObject[] Parts(Equipment.DamageType damage) => Enumerable.Range(0, 4).Select(id =>
            {
                float unit = 1 / pieceScales[type];
                GameObject part = Solid((Equipment.Type)type + "" + id + (damage == Equipment.DamageType.None ? "" : "" + damage),
                    new Vector3((id - 1.5f) * unit, 0, 0), Vector3.one * 0.6f * unit, Color.gray, "Equipment", prefabs);
                Equipment e = part.AddComponent<Equipment>();
                Set(e, "type", (Equipment.Type)type);
                Set(e, "state", damage == Equipment.DamageType.None ? Equipment.State.Normal : Equipment.State.Broken);
                Set(e, "damageType", damage);
                Set(e, "id", id);
                return part;
            }).ToArray();
            return new EquipmentParts { normalParts = Parts(Equipment.DamageType.None), holeParts = Parts(Equipment.DamageType.Hole),
                crackParts = Parts(Equipment.DamageType.Crack), dentParts = Parts(Equipment.DamageType.Dent) };
        }).ToArray();

        DamagePerLevelTableScriptableObject table = ScriptableObject.CreateInstance<DamagePerLevelTableScriptableObject>();
        table.damagePerLevelTable = Enumerable.Range(0, 12).Select(level => new DamagePerLevelTable
        {
            minDamagedParts = Math.Min(1 + level / 2, 3),
            maxDamagedParts = Math.Min(1 + level / 2, 3) + 2,
            damageType = new[] { Equipment.DamageType.Crack, Equipment.DamageType.Hole, Equipment.DamageType.Dent }
        }).ToArray();

        GameObject workbench = new GameObject("Workbench");
        LevelManager level = workbench.AddComponent<LevelManager>();
        Set(level, "damagePerLevelTable", table);
        Set(level, "customerSounds", new[] { Sound("CustomerHello"), Sound("CustomerHurry") });
        Set(level, "startingTimer", 60f);
        Set(level, "levelText", Text("LevelText"));
        Set(level, "timerText", Text("TimerText"));
        Set(level, "comboText", Text("ComboText"));
        Set(level, "scoreText", Text("LevelScoreText"));
        Set(level, "spawnPoint", Empty("SpawnPoint", new Vector3(-1.5f, 4.5f, -9)));
        Set(level, "equipmentGeneratorPrefabs", Enumerable.Range(0, 3).Select(type =>
        {
            GameObject g = Empty((Equipment.Type)type + "Generator", Vector3.zero, prefabs);
            EquipmentGenerator generator = g.AddComponent<EquipmentGenerator>();
            generator.equipmentData = equipment;
            generator.equipmentType = (Equipment.Type)type;
            return g;
        }).ToArray());
        FixEquipment fix = workbench.AddComponent<FixEquipment>();
        fix.weaponNoises = new[] { Sound("HammerNoise"), Sound("PlankNoise"), Sound("TapeNoise") };
        Set(fix, "equipmentData", equipment);

        InventoryManager inventory = workbench.AddComponent<InventoryManager>();
        inventory.handPos = hand.transform;
        foreach (var (tool, position) in new[] { (Tool.Type.Hammer, new Vector3(-7.5f, 2, -3)), (Tool.Type.Plank, new Vector3(-7.5f, 2, -1)),
            (Tool.Type.Tape, new Vector3(7.5f, 2, -2)) })
        {
            GameObject onShelf = Solid(tool + "", position, new Vector3(0.6f, 0.6f, 0.6f), Color.white, "PickableTools");
            onShelf.tag = tool + "";
            onShelf.AddComponent<Tool>().type = tool;
            GameObject inHand = Box(tool + "InHand", Vector3.zero, new Vector3(0.2f, 0.2f, 0.4f), Color.white, hand.transform);
            inHand.SetActive(false);
            Set(inventory, tool.ToString().ToLower(), inHand);
        }
        Set(inventory, "weaponText", Text("WeaponText"));

        // Throwing: repaired objects to pick up by the window, the street that the aim lands on, and the cursor.
        Solid("RepairedSword", new Vector3(-1, 1.5f, 11.5f), new Vector3(0.5f, 0.5f, 0.5f), Color.white, "RepairedObjects");
        Solid("RepairedShield", new Vector3(1, 1.5f, 11.5f), new Vector3(0.5f, 0.5f, 0.5f), Color.white, "RepairedObjects");
        Solid("Street", new Vector3(0, -0.5f, 28), new Vector3(40, 1, 20), new Color(0.3f, 0.3f, 0.3f), "WindowSurface");
        GameObject projectile = Solid("RepairedObject", Vector3.zero, new Vector3(0.5f, 0.5f, 0.5f), Color.white, "Default", prefabs);
        projectile.tag = "ThrowableWeapon";
        Throwing throwing = player.AddComponent<Throwing>();
        throwing.repairedObjectPrefab = projectile.AddComponent<Rigidbody>();
        throwing.cursor = Box("Cursor", Vector3.zero, new Vector3(0.3f, 0.1f, 0.3f), Color.red);
        throwing.windowLayer = LayerMask.GetMask("WindowSurface");
        throwing.repairObjectLayer = LayerMask.GetMask("RepairedObjects");
        throwing.smoothCamSc = smooth;
        throwing.targetPoint = throwing.cursor.transform;

        // Outside: passers-by walk the street.
        GameObject victim = Solid("Victim", Vector3.zero, new Vector3(1.5f, 2, 1.5f), Color.red, "Default", prefabs);
        victim.GetComponent<BoxCollider>().isTrigger = true;
        ForwardAndDIE walk = victim.AddComponent<ForwardAndDIE>();
        walk.victimSpeedMin = 1;
        walk.victimSpeedMax = 2;
        walk.currentSpawn = Empty("VictimSpot", new Vector3(6, 1, 32));
        walk.finalDestinationSpawn = Empty("VictimEnd", new Vector3(14, 1, 32));
        victim.AddComponent<Person>();
        Spawner spawner = Empty("Spawner", new Vector3(-14, 1, 32)).AddComponent<Spawner>();
        spawner.victims = new[] { victim };
        spawner.countdownMin = 3;
        spawner.countdownMax = 6;

        GameObject walker = Solid("Walker", new Vector3(-4, 1, 25), new Vector3(1.5f, 2, 1.5f), Color.yellow);
        walker.GetComponent<BoxCollider>().isTrigger = true;
        Patrol patrol = walker.AddComponent<Patrol>();
        patrol.speed = 0.5f;
        patrol.startingPosition = Empty("WalkerStart", new Vector3(-4, 1, 25));
        patrol.endingPosition = Empty("WalkerEnd", new Vector3(4, 1, 25));
        patrol.currentWaypoint = patrol.endingPosition;
        walker.AddComponent<Person>();
        Set(new GameObject("ScoreManager").AddComponent<ScoreManager>(), "scoreText", Text("ScoreText"));

        prefabs.gameObject.SetActive(false);
    }
}

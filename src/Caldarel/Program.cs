// The host's part: builds the scene and prefabs in code (blank placeholder art and sounds), runs the
// frame loop, takes typed commands and prints the screen as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public static class Program
{
    private const float Step = 0.02f;
    private const string Help = "commands: click NAME, slide NAME VALUE, flip, wait SECONDS\n";
    private static readonly AudioClip _click = new AudioClip { name = "Click" };

    static Program() => Application.quitting += () => Ended = true;

    public static bool Ended { get; private set; }

    public static void Main()
    {
        Build();
        Console.Write(Help + Run("wait 0"));
        for (string line; !Ended && (line = Console.ReadLine()) != null;)
        {
            Console.Write(Run(line));
        }
    }

    // One command, then at least one frame; returns the screen.
    public static string Run(string command)
    {
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string name = words.ElementAtOrDefault(1);
        bool hasNumber = float.TryParse(words.LastOrDefault(), out float number);
        string said = "";
        int frames = 1;
        switch (words.FirstOrDefault())
        {
            case "click" when Find<Button>(name) is Button button:
                button.onClick.Invoke();
                break;
            case "slide" when hasNumber && Find<Slider>(name) is Slider slider:
                slider.value = number;
                break;
            case "flip" when Find<Player>("Player") is Player player:
                player.ChangeDirection(new InputAction.CallbackContext { performed = true });
                break;
            case "click" or "slide" or "flip":
                said = $"no {name ?? "player"} on screen\n";
                break;
            case "wait" when hasNumber:
                frames = Math.Max(1, (int)Math.Round(number / Step));
                break;
            default:
                said = Help;
                break;
        }
        for (int i = 0; i < frames && !Ended; i++)
        {
            Engine.Step(Step);
        }
        return Ended ? "the game has ended\n" : $"--- {command}\n{said}{Print(Engine.Objects.Where(o => o.transform.parent == null))}";
    }

    private static T Find<T>(string name) => Engine.Objects
        .Where(o => o.activeInHierarchy && o.name == name)
        .Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);

    // Each active object that shows something, indented under its parent.
    private static string Print(IEnumerable<GameObject> objects, string indent = "")
    {
        string screen = "";
        foreach (GameObject shown in objects.Where(o => o.activeSelf))
        {
            Transform transform = shown.transform;
            string children = Print(Enumerable.Range(0, transform.childCount).Select(i => transform.GetChild(i).gameObject), indent + "  ");
            string details = string.Concat(shown.GetComponents<Component>().Select(component => component switch
            {
                TextMeshProUGUI text => $": {text.text}",
                Image image => $" [{image.sprite?.name}]",
                SpriteRenderer renderer => $" [{renderer.sprite?.name}]",
                Slider slider => $" = {slider.value:0.00}",
                Button => " (button)",
                AudioSource { isPlaying: true } audio => $" playing {audio.clip.name} at {audio.volume:0.00}",
                Player or Obstacle or ParalaxPart => $" at ({transform.position.x:0.00}, {transform.position.y:0.00})"
                    + (component is Player ? $" tilted {transform.rotation.eulerAngles.z}" : ""),
                _ => ""
            }));
            screen += details == "" && children == "" ? "" : $"{indent}{shown.name}{details}\n{children}";
        }
        return screen;
    }

    // The scene and its prefabs, as Unity's loader makes them: objects, components, [SerializeField] fields.
    public static void Build()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.Clear();
        Ended = false;

        GameObject prefabs = Make("Prefabs", null, false);
        GameObject player = Make("Player", prefabs, x: -4);
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<Rigidbody2D>();
        Box(player, 0, 0, 0.8f, 0.8f);
        Load(player.AddComponent<Player>(), ("_crashSound", new AudioClip { name = "Crash" }));
        GameObject first = MakeObstacle(prefabs, "First", 0, 4);
        GameObject start = Make("Start", first);
        start.tag = "Start";
        Box(start, 0, 0, 1, 4, true);
        // Background layers are 18 wide, with their trigger at the right end, 100 above the obstacles.
        GameObject[] layers = Enum.GetValues<ParalaxPart.Part>().Select(part => Load(
            Box(Make(part.ToString(), prefabs), 18, 0, 0.2f, 1, true).gameObject.AddComponent<ParalaxPart>(), ("_part", part)).gameObject).ToArray();
        Array.ForEach(layers, layer => layer.tag = layer.name);
        List<PlayerSkin> skins = new (string Name, int Requirement)[] { ("Default", 0), ("Red", 5), ("Gold", 30) }
            .Select(s => Load(new PlayerSkin { name = s.Name }, ("_skin", new Sprite { name = s.Name }), ("_scoreRequirement", s.Requirement))).ToList();

        GameObject game = Make("Game", null);
        GameManager manager = Make("GameManager", game).AddComponent<GameManager>();
        GameObject sound = Make("Sound", game);
        sound.AddComponent<AudioSource>();
        Make("SoundEffects", sound).AddComponent<AudioSource>();
        GameObject obstacles = Make("Obstacles", game);
        ObstacleSpawner spawner = Box(Make("ObstacleSpawner", game, x: -1), 0, 0, 0.2f, 10, true).gameObject.AddComponent<ObstacleSpawner>();
        Box(Make("ObstacleDeleter", game, x: -11), 0, 0, 0.2f, 10, true).gameObject.AddComponent<ObstacleDeleter>();
        Box(Make("Ceiling", game, y: 5.5f), 0, 0, 20, 1);
        Box(Make("Floor", game, y: -5.5f), 0, 0, 20, 1);
        ParalaxSpawner paralax = Load(Box(Make("ParalaxSpawner", game, x: -9, y: 100), 0, 0, 0.2f, 1, true).gameObject.AddComponent<ParalaxSpawner>(),
            ("_spawner", true), ("_paralaxParts", layers));
        Box(Make("ParalaxDeleter", game, x: -26.5f, y: 100), 0, 0, 0.2f, 1, true).gameObject.AddComponent<ParalaxSpawner>();

        GameObject canvas = Make("Canvas", null);
        GameObject menuPanel = Make("MainMenu", canvas);
        MainMenu menu = menuPanel.AddComponent<MainMenu>();
        TextMeshProUGUI highScore = Text("HighScore", menuPanel, "");
        Image skinImage = Make("Skin", menuPanel).AddComponent<Image>();
        GameObject skinLock = Make("SkinLock", menuPanel, false);
        TextMeshProUGUI requirement = Text("Requirement", skinLock, "");
        Button next = MakeButton("Next", menuPanel, null), prev = MakeButton("Prev", menuPanel, null);
        GameObject settings = Make("SettingsPanel", canvas, false);
        GameObject popup = Make("ClearScorePopup", canvas, false);
        MakeButton("Start", menuPanel, manager.StartGame);
        MakeButton("Settings", menuPanel, () => settings.SetActive(true));
        MakeButton("ClearScore", menuPanel, () => manager.ClearHighScore());
        MakeButton("Quit", menuPanel, manager.Quit);
        Slider music = Make("Music", settings).AddComponent<Slider>(), effects = Make("Effects", settings).AddComponent<Slider>();
        MakeButton("Close", settings, () => settings.SetActive(false));
        MakeButton("Yes", popup, () => { manager.ClearHighScore(true); menu.ResetLockedSkins(); });
        MakeButton("No", popup, () => popup.SetActive(false));
        GameObject gameOver = Make("GameOver", canvas, false);
        EndGameScreen endScreen = gameOver.AddComponent<EndGameScreen>();
        TextMeshProUGUI finalScore = Text("FinalScore", gameOver, ""), best = Text("Best", gameOver, "");
        GameObject alert = Text("NewHighScore", gameOver, "New high score!", false).gameObject;
        GameObject buttons = Make("Buttons", gameOver, false);
        MakeButton("Restart", buttons, manager.RestartGame);
        MakeButton("Menu", buttons, manager.QuitToMenu);
        TextMeshProUGUI score = Text("Score", canvas, "00", false);

        Load(spawner, ("_firstObstacle", first), ("_obstacleParent", obstacles.transform),
            ("_easyObstacles", new List<GameObject> { MakeObstacle(prefabs, "Easy", 1.5f, 4) }),
            ("_mediumObstacles", new List<GameObject> { MakeObstacle(prefabs, "Medium", 1, 3) }),
            ("_hardObstacles", new List<GameObject> { MakeObstacle(prefabs, "Hard", 0, 2) }));
        Load(sound.AddComponent<AudioHandler>(), ("_bgmVolumeSlider", music), ("_sfxVolumeSlider", effects),
            ("_menuMusic", new AudioClip { name = "MenuMusic" }), ("_backgroundMusic", new AudioClip { name = "GameMusic" }));
        Load(menu, ("_playerSkins", skins), ("_highScore", highScore), ("_skinRequirement", requirement), ("_skinLock", skinLock),
            ("_nextSkin", next), ("_prevSkin", prev), ("_skin", skinImage), ("_defaultSkin", skins[0]));
        Load(endScreen, ("_buttons", buttons), ("_finalScore", finalScore), ("_highScore", best));
        Load(manager, ("_playerPrefab", player), ("_newScoreAlert", alert), ("_clearScorePopup", popup), ("_settings", settings),
            ("_skinLockScreen", skinLock), ("_gameOverMenu", endScreen), ("_startMenu", menu), ("_spawner", spawner),
            ("_paralaxSpawner", paralax), ("_scoreText", score));
        Engine.Step(Step);
    }

    private static T Load<T>(T target, params (string Field, object Value)[] fields)
    {
        foreach ((string field, object value) in fields)
        {
            typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }
        return target;
    }

    private static GameObject Make(string name, GameObject parent, bool active = true, float x = 0, float y = 0)
    {
        GameObject made = new GameObject(name);
        made.transform.SetParent(parent?.transform);
        made.transform.localPosition = new Vector3(x, y, 0);
        made.SetActive(active);
        return made;
    }

    private static TextMeshProUGUI Text(string name, GameObject parent, string text, bool active = true)
    {
        TextMeshProUGUI made = Make(name, parent, active).AddComponent<TextMeshProUGUI>();
        made.text = text;
        return made;
    }

    private static Button MakeButton(string name, GameObject parent, Action onClick)
    {
        GameObject made = Make(name, parent);
        Load(made.AddComponent<UIButton>(), ("_clickSound", _click));
        Button button = made.AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    private static Collider2D Box(GameObject owner, float x, float y, float width, float height, bool trigger = false)
    {
        Collider2D box = owner.AddComponent<Collider2D>();
        box.offset = new Vector2(x, y);
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    // Starts right of the screen; its root is the wall above the gap, a child the wall below it.
    private static GameObject MakeObstacle(GameObject prefabs, string name, float gapY, float gap)
    {
        GameObject obstacle = Make(name, prefabs, x: 10);
        obstacle.tag = "Obstacle";
        obstacle.AddComponent<Obstacle>();
        float top = gapY + gap / 2, bottom = gapY - gap / 2;
        Box(obstacle, 0, (5 + top) / 2, 1, 5 - top);
        Box(Make("Bottom", obstacle), 0, (bottom - 5) / 2, 1, bottom + 5);
        return obstacle;
    }
}

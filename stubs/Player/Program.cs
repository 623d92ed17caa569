// Stand-in for the Unity player, not Unity: builds the game's three scenes in code (no scene or
// asset files; art is a Renderer with no picture), runs the engine stand-in's frames and reads
// commands, one a line: click X Y, key Escape, wait SECONDS, show.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

static class Program
{
    static void Main(string[] args)
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        string[] size = (args.Length > 0 ? args[0] : "800x600").Split('x');
        Start(int.Parse(size[0]), int.Parse(size[1]), "PlayerPrefs.txt");
        Run(Console.In);
    }

    internal static void Start(int width, int height, string prefsFile)
    {
        Engine.Reset(width, height);
        PlayerPrefs.Open(prefsFile);
        Engine.scenes["startGame"] = BuildStartGame;
        Engine.scenes["MainMenu"] = BuildMainMenu;
        Engine.scenes["GameScene"] = BuildGameScene;
        Application.LoadLevel("startGame");
        Engine.Load();
    }

    // Reads commands until the input ends or the game quits, then saves PlayerPrefs, as Unity does.
    internal static void Run(TextReader input)
    {
        // No frames run between commands, so game time stands still while input is read; a Unity
        // player keeps running frames on its own.
        for (string line; !Application.quitting && (line = input.ReadLine()) != null;) Execute(line);
        PlayerPrefs.Save();
    }

    static void Execute(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int x, y;
        float seconds;
        if (words.Length == 3 && words[0] == "click" && int.TryParse(words[1], out x) && int.TryParse(words[2], out y))
        {
            Input.mousePosition = new Vector3(x, y, 0);
            Input.mouseDown = true;
            Engine.Frame();
        }
        else if (words.Length == 2 && words[0] == "key" && words[1] == "Escape")
        {
            Input.keyDown = KeyCode.Escape;
            Engine.Frame();
        }
        else if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], out seconds) && seconds >= 0)
            for (int i = 0; i < Math.Round(seconds / Time.deltaTime) && !Application.quitting; i++) Engine.Frame();
        else if (words.Length == 1 && words[0] == "show")
            Show();
        else if (words.Length > 0)
            Console.WriteLine("cannot read: " + line);
    }

    static void Show()
    {
        Console.WriteLine("scene " + Application.loadedLevelName);
        foreach (GameObject go in Engine.Live())
        {
            var renderer = go.GetComponent<Renderer>();
            var text = go.GetComponent<TextMesh>();
            if ((renderer == null || !renderer.enabled) && text == null) continue;
            Vector3 at = Camera.main.WorldToScreenPoint(go.transform.position);
            string line = string.Format("{0} at {1:0},{2:0} scale {3:0.##}", PathOf(go.transform), at.x, at.y, go.transform.lossyScale.x);
            if (renderer != null && renderer.sharedMaterial != null)
                line += string.Format(" offset {0:0.##},{1:0.##}", renderer.sharedMaterial.offset.x, renderer.sharedMaterial.offset.y);
            if (text != null) line += " text \"" + text.text + "\"";
            Console.WriteLine(line);
        }
    }

    static string PathOf(Transform transform)
    {
        return transform.parent == null ? transform.name : PathOf(transform.parent) + "/" + transform.name;
    }

    static void BuildStartGame()
    {
        MainCamera();
        new GameObject("GamePlay").AddComponent<GamePlay>();
    }

    static void BuildMainMenu()
    {
        MainCamera();
        new GameObject("SoundManager").AddComponent<SoundManager>().NoteSounds =
            new[] { new AudioClip { name = "noteC" }, new AudioClip { name = "noteE" }, new AudioClip { name = "noteG" } };
        new GameObject("MainMenu").AddComponent<MainMenu>();
        GameObject play = Button("ButtonPlay", 0.6f, 0.7f);
        play.AddComponent<Renderer>();
        play.AddComponent<PlayButton>();
        GameObject sound = Button("ButtonSound", 0.25f, 0.6f);
        var buttons = new GameObject("ButtonManager").AddComponent<ButtonManager>();
        buttons.SoundOnRenderer = Child(sound, "SoundOn").AddComponent<Renderer>();
        buttons.SoundOffRenderer = Child(sound, "SoundOff").AddComponent<Renderer>();
    }

    static void BuildGameScene()
    {
        MainCamera();
        new GameObject("GameScene").AddComponent<GameScene>();
        new GameObject("GameManager").AddComponent<GameManager>();
        new GameObject("NoteGenerator").AddComponent<NoteGenerator>().notePrefabs =
            new[] { Note("NoteC", 0.1f, 0.15f), Note("NoteE", 0.12f, 0.18f), Note("NoteG", 0.15f, 0.2f) };

        var burst = new GameObject("Burst") { tag = "Player" };
        burst.AddComponent<Collider>().radius = 0.2f;
        burst.AddComponent<Renderer>().sharedMaterial = new Material();
        Animate(burst, Clip("animBurst", 1, 4));
        var sheet = burst.AddComponent<SpriteAnimator>();
        sheet.RowCount = 2;
        sheet.ColumnCount = 4;
        sheet.LastFrame = 8;
        sheet.FrameDuration_Sec = 0.1f;
        sheet.PlayAutomatically = true;
        new GameObject("PlayerControls").AddComponent<PlayerControls>().playerPrefab = Engine.Prefab(burst);

        var black = new GameObject("BlackTransition");
        black.AddComponent<Renderer>();
        Animate(black, Clip("animBlackFadeOut", 1, 1), Clip("animBlackFadeIn", 1, 1));
        var levelEndMenu = new GameObject("LevelEndMenu");
        var label = new GameObject("ChainReactionCount");
        Anchor(label, 0.5f, 0.93f);
        var ui = new GameObject("UIManager").AddComponent<UIManager>();
        ui.BlackTransition = black;
        ui.LevelEndMenu = levelEndMenu;
        ui.LevelEndText = Child(levelEndMenu, "LevelEndText").AddComponent<TextMesh>();
        ui.ChainReactionCount = label.AddComponent<TextMesh>();
        levelEndMenu.SetActive(false);
    }

    static void MainCamera()
    {
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 0, -10);
    }

    static GameObject Button(string name, float viewportY, float radius)
    {
        var button = new GameObject(name) { tag = "Button" };
        button.AddComponent<Collider>().radius = radius;
        Anchor(button, 0.5f, viewportY);
        return button;
    }

    // Fills ViewportAnchor's serialized fields, as Unity does from the scene.
    static void Anchor(GameObject go, float viewportX, float viewportY)
    {
        var anchor = go.AddComponent<ViewportAnchor>();
        foreach (var field in new[] { ("viewportX", viewportX), ("viewportY", viewportY), ("depth", 10f) })
            typeof(ViewportAnchor).GetField(field.Item1, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(anchor, field.Item2);
    }

    static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    static GameObject Note(string name, float slowest, float fastest)
    {
        var note = new GameObject(name);
        var behaviour = note.AddComponent<NoteBehaviour>();
        behaviour.movementSpeedInterval = new Vector2(slowest, fastest);
        behaviour.rotationSpeed = 30;
        note.AddComponent<Collider>().radius = 0.25f;
        note.AddComponent<AudioSource>();
        Animate(note, Clip("animSwing", 2, 1), Clip("animGrowUp", 1.5f, 8));
        Child(note, "Graphics").AddComponent<Renderer>();
        return Engine.Prefab(note);
    }

    static AnimationClip Clip(string name, float length, float scaleTo)
    {
        return new AnimationClip { name = name, length = length, scaleTo = scaleTo };
    }

    // The first clip is the default one.
    static void Animate(GameObject go, params AnimationClip[] clips)
    {
        var animation = go.AddComponent<Animation>();
        animation.clip = clips[0];
        foreach (var clip in clips) animation.AddClip(clip, clip.name);
    }
}

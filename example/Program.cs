// The Unity player's part: the game's scenes in build order, built in code from their names with the scripts
// and their serialized values, frames, and typed commands standing for keys, clicks and collisions.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
    public const float FrameTime = 0.02f;
    public static bool quit;
    static Scene shown;

    static Game() { Application.quitting += () => quit = true; }

    public static void Main()
    {
        Directory.SetCurrentDirectory(AppContext.BaseDirectory);
        Start();
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            try { Run(line); }
            catch (Exception e) { Console.WriteLine(e.Message); }
        }
    }

    public static void Start()
    {
        quit = false;
        List<string> scenes = new List<string> { "MainMenu" };
        scenes.AddRange(Enumerable.Range(1, 23).Select(w => "World" + w));
        scenes.Add("WorldSelect");
        scenes.AddRange(Enumerable.Range(0, 23 * 25).Select(i => "World" + (i / 25 + 1) + "-Level" + (i % 25 + 1)));
        SceneManager.Init(scenes, Build);
        shown = null;
        Frame();
    }

    public static void Run(string line)
    {
        string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0) { return; }
        int frames = 1;
        switch (a[0])
        {
            case "key": Input.Press(Enum.Parse<KeyCode>(a[1])); break;
            case "button": Input.Press(a[1]); break;
            case "select": EventSystem.current.SetSelectedGameObject(GameObject.Find(a[1]) ?? throw new ArgumentException(a[1] + " is not shown")); break;
            case "click":
                foreach (GameObject o in SceneManager.GetActiveScene().GetRootGameObjects()) { o.SendMessage(a[1], a.ElementAtOrDefault(2)); }
                break;
            case "touch": GameObject.Find(a[1]).SendMessage("OnTriggerEnter2D", GameObject.Find(a.ElementAtOrDefault(2) ?? "Player").GetComponent<Collider2D>()); break;
            case "move": GameObject.Find("Player").transform.position = new Vector3(float.Parse(a[1]), float.Parse(a[2]), 0f); break;
            case "wait": frames = Math.Max(1, (int)Math.Round(float.Parse(a[1]) / FrameTime)); break;
            case "show": Show(); break;
            default: Console.WriteLine("commands: key NAME, button NAME, select N, click METHOD [ARG], touch OBJECT [BY], move X Y, wait SECONDS, show"); return;
        }
        for (int i = 0; i < frames && !quit; i++) { Frame(); }
    }

    // A new scene runs its first frame at once, as in Unity, where frames don't wait for input.
    static void Frame()
    {
        if (SceneManager.GetActiveScene() != shown)
        {
            shown = SceneManager.GetActiveScene();
            Console.WriteLine("== " + shown.name);
        }
        PlayerLoop.RunFrame(FrameTime);
        if (SceneManager.GetActiveScene() != shown) { Frame(); }
    }

    static void Show()
    {
        foreach (GameObject o in SceneManager.GetActiveScene().GetRootGameObjects())
        {
            string s = o.name + (o.activeSelf ? "" : " (inactive)");
            if (o.GetComponent<TextMeshProUGUI>() is TextMeshProUGUI text) { s += " \"" + text.text + "\" " + text.color; }
            if (o.GetComponent<Image>() is Image image) { s += " " + image.color + " sprite " + image.sprite; }
            if (o.GetComponent<RawImage>() is RawImage raw) { s += " uvRect " + raw.uvRect; }
            if (o.GetComponent<Rigidbody2D>() is Rigidbody2D body) { s += " at " + o.transform.position + " " + body.constraints; }
            if (o.GetComponent<CinemachineVirtualCameraBase>() is CinemachineVirtualCameraBase vcam) { s += " camera at " + vcam.State.RawPosition; }
            if (o.GetComponent<CinemachineConfiner2D>() is CinemachineConfiner2D confiner) { s += ", confiner cache invalidated " + confiner.cacheInvalidations + " time(s)"; }
            if (EventSystem.current?.currentSelectedGameObject == o) { s += " (selected)"; }
            Console.WriteLine("  " + s);
        }
    }

    static void Build(string scene)
    {
        if (scene == "MainMenu")
        {
            Add<MainMenu>("MainMenu");
            BGLooping looping = Add<BGLooping>("Background");
            Set(looping, "_img", looping.gameObject.AddComponent<RawImage>());
            Set(looping, "_x", 10f);
            Set(looping, "_y", 5f);
            BGSpriteChanger changer = Add<BGSpriteChanger>("Planet");
            changer.im = changer.gameObject.AddComponent<Image>();
            changer.bgSprites = Sprites("Planet", 3);
            changer.im.sprite = changer.bgSprites[0];
            Set(changer, "fps", 0.5f);
        }
        else if (scene == "WorldSelect")
        {
            CircleColor circle = Add<CircleColor>("CircleColor");
            Fields<TextMeshProUGUI>(circle, "titleText", "completedText", "scoreText");
            Fields<Image>(circle, "worldBG", "titleBG", "infosBG", "worldThumbnail");
            for (int w = 1; w <= 23; w++)
            {
                Button button = Add<Button>(w.ToString());
                button.gameObject.AddComponent<Image>();
                circle.buttonList.Add(button);
                circle.buttonListActive.Add(button.gameObject);
            }
            circle.thumbnailList = Sprites("Thumbnail", 23);
            circle.changeChapter = new GameObject("changeChapter");
            circle.changeChapter.SetActive(false);
            circle.levelsToClear = 20;
            (circle.scoreLimit_1, circle.scoreLimit_2, circle.scoreLimit_3) = (50, 125, 250);
            Add<EventSystem>("EventSystem").SetSelectedGameObject(circle.buttonListActive[0]);
        }
        else if (!scene.Contains("-"))
        {
            LevelSelect select = Add<LevelSelect>("LevelSelect");
            select.worldID = int.Parse(scene.Substring(5));
            Fields<TextMeshProUGUI>(select, "titleText", "levelCompletedText", "scoreText", "nameLevel", "pbLevel", "ttbLevel", "ttbeLevel", "ttbuLevel");
            Fields<Image>(select, "bgLevel", "ttbuBG");
            for (int l = 1; l <= 25; l++)
            {
                GameObject button = Add<Button>(l.ToString()).gameObject;
                button.AddComponent<Image>();
                select.buttonList.Add(button);
            }
            select.spriteList = Sprites("Level", 5);
            select.levelsToClear = 20;
            (select.scoreLimit_1, select.scoreLimit_2, select.scoreLimit_3) = (50, 125, 250);
            Add<EventSystem>("EventSystem").SetSelectedGameObject(select.buttonList[0]);
        }
        else
        {
            Rigidbody2D player = Add<Rigidbody2D>("Player");
            player.gameObject.tag = "Player";
            player.gameObject.AddComponent<Collider2D>();
            Rigidbody2D box = Add<Rigidbody2D>("Box");
            box.gameObject.AddComponent<Collider2D>();
            TimerUI timer = Add<TimerUI>("Overlay");
            Set(timer, "timerText", timer.gameObject.AddComponent<TextMeshProUGUI>());
            Finish finish = Add<Finish>("Finish");
            finish.overlayLevel = timer.gameObject;
            Fields<TextMeshProUGUI>(finish, "timeText");
            Fields<Image>(finish, "timeBG");
            finish.endMenu = new GameObject("endMenu");
            finish.endMenu.SetActive(false);
            finish.RBList = new List<Rigidbody2D> { player, box };
            finish.sceneToGo = -1;
            finish.TUI = timer;
            KillPlayer spikes = Add<KillPlayer>("Spikes");
            spikes.RBList = finish.RBList;
            spikes.deathCooldown = 1f;
            FinishSecret secret = Add<FinishSecret>("Secret");
            secret.sceneToGo = -1;
            secret.winCooldown = 1f;
            CinemachineVirtualCamera vcam = Add<CinemachineVirtualCamera>("Camera");
            vcam.Follow = player.transform;
            CameraLock cameraLock = vcam.gameObject.AddComponent<CameraLock>();
            cameraLock.fixY = true;
            cameraLock.m_YPosition = 2f;
            vcam.gameObject.AddComponent<CinemachineConfiner2D>();
            vcam.gameObject.AddComponent<CameraInitializer>();
        }
    }

    static T Add<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    static void Fields<T>(object script, params string[] names) where T : Component, new()
    {
        foreach (string name in names) { Set(script, name, Add<T>(name)); }
    }

    // As Unity's loader does for [SerializeField] fields, private ones too.
    static void Set(object script, string field, object value)
    {
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(script, value);
    }

    static List<Sprite> Sprites(string name, int count) => Enumerable.Range(1, count).Select(i => new Sprite { name = name + " " + i }).ToList();
}

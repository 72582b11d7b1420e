// The start: the engine's host part and no more. It builds the three scenes as the scene files
// would, runs frames, feeds typed input and collisions, and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    const float FrameTime = 1f / 60;

    // What each button's click is wired to, as the scene files would.
    static readonly Dictionary<Button, Action> wired = new Dictionary<Button, Action>();

    static void Main()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Boot();
        Console.WriteLine(Screen());
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length > 0)
            {
                Run(line);
                Console.WriteLine(quit ? "quit" : Screen());
            }
        }
    }

    // Registers the scenes in build order, loads scene 0 and runs until the menu has started.
    public static void Boot()
    {
        SceneManager.builders.AddRange(new Action[] { BootScene, MenuScene, GameScene });
        SceneManager.LoadScene(0);
        Engine.Frame(FrameTime);
        Engine.Frame(FrameTime);
    }

    // One command, then a frame (wait: as many frames as its seconds take).
    public static void Run(string command)
    {
        string[] words = command.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string argument = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "tap":
                Input.PressMouse();
                break;
            case "click":
                var button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == argument && b.interactable);
                if (button == null)
                {
                    Console.WriteLine("no button " + argument + " can be pressed");
                    return;
                }
                EventSystem.current.Click(button.gameObject);
                wired[button]();
                break;
            case "hit":
                if (!Hit(argument))
                {
                    Console.WriteLine("nothing to hit: " + argument);
                    return;
                }
                break;
            case "wait":
                for (int n = (int)Math.Round(float.Parse(argument, CultureInfo.InvariantCulture) / FrameTime); n > 0; n--)
                {
                    Engine.Frame(FrameTime);
                }
                return;
            case "key":
                Input.PressKey(Enum.Parse<KeyCode>(argument));
                break;
            default:
                Console.WriteLine("commands: tap, click NAME, hit enemy|plane|Finish, wait SECONDS, key D");
                return;
        }
        Engine.Frame(FrameTime);
    }

    // The ball lands on that part of the top remaining platform, or on the finish.
    static bool Hit(string tag)
    {
        var tower = Object.FindObjectOfType<rotator>();
        if (tower == null)
        {
            return false;
        }
        Transform top = null, finish = null;
        for (int n = 0; n < tower.transform.childCount; n++)
        {
            var part = tower.transform.GetChild(n);
            if (part.gameObject.tag == "Finish")
            {
                finish = part;
            }
            else if (top == null || part.position.y > top.position.y)
            {
                top = part;
            }
        }
        var platform = tag == "Finish" ? finish : top;
        var hit = platform == null || tag == "Finish" ? platform : Enumerable.Range(0, platform.childCount).Select(platform.GetChild).FirstOrDefault(c => c.gameObject.tag == tag);
        if (hit == null)
        {
            return false;
        }
        var ball = player.Instance.transform;
        ball.position = new Vector3(ball.position.x, platform.position.y, ball.position.z);
        var collision = new Collision(hit.gameObject);
        ball.gameObject.SendMessage("OnCollisionEnter", collision);
        ball.gameObject.SendMessage("OnCollisionExit", collision);
        return true;
    }

    public static string Screen()
    {
        var lines = new List<string> { "scene " + SceneManager.GetActiveScene().buildIndex };
        var menu = Object.FindObjectOfType<levelSelect>();
        if (menu != null)
        {
            lines.Add("levels that can be pressed: " + menu.allLevels.Count(b => b.interactable) + " of " + menu.allLevels.Length);
        }
        if (ui.Instance != null)
        {
            var panels = new[] { ui.Instance.startPanel, ui.Instance.gamePanel, ui.Instance.winPanel, ui.Instance.losePanel, ui.Instance.revivePanel };
            lines.Add("panels: " + string.Join(", ", panels.Where(p => p.activeInHierarchy).Select(p => p.name)));
            lines.Add("texts: " + string.Join(" | ", Object.FindObjectsOfType<Text>().Select(t => t.text).Where(t => !string.IsNullOrEmpty(t))));
            lines.Add(string.Format(CultureInfo.InvariantCulture, "ball {0:0.00}, camera {1:0.00}", player.Instance.transform.position.y, Object.FindObjectOfType<camFollow>().transform.position.y));
        }
        return string.Join(Environment.NewLine, lines);
    }

    static void BootScene()
    {
        new GameObject("SceneManagerSelf").AddComponent<SceneManagerSelf>();
        var ads = new GameObject("Ads");
        var admob = ads.AddComponent<AdmobInterface>();
        admob.bannerID = "banner-id";
        admob.fullID = "interstitial-id";
        admob.videoID = "video-id";
        admob.bannerPosition = AdmobInterface.BannerPosition.BOTTOM_CENTER;
        ads.AddComponent<ADS>();
    }

    static void MenuScene()
    {
        var menu = new GameObject("levelSelect").AddComponent<levelSelect>();
        menu.allLevels = new Button[200];
        for (int n = 0; n < 200; n++)
        {
            menu.allLevels[n] = AddButton(menu.transform, "Button", menu.buttonClick);
        }
    }

    static void GameScene()
    {
        var ball = new GameObject("player");
        ball.transform.position = new Vector3(0, 1, 0);
        var game = ball.AddComponent<player>();
        ball.AddComponent<Rigidbody>();
        ball.AddComponent<AudioSource>();
        var body = new GameObject("ball");
        body.transform.parent = ball.transform;
        body.AddComponent<Animator>();
        game.prefab = new GameObject[12];
        for (int n = 0; n < 12; n++)
        {
            game.prefab[n] = new GameObject("platform" + n);
            new GameObject("enemy") { tag = "enemy" }.transform.parent = game.prefab[n].transform;
            new GameObject("plane") { tag = "plane" }.transform.parent = game.prefab[n].transform;
        }
        game.finish = new GameObject("finish") { tag = "Finish" };
        game.winParticle = new GameObject("winParticle");
        game.crushes = new GameObject("crushes");
        game.playerParticles = new GameObject("playerParticles");
        game.enemyMat = new Material();
        game.planeMat = new Material();
        game.baseMat = new Material();
        game.winMat = new Material();
        game.fail = new AudioClip();
        game.win = new AudioClip();
        game.bounce = new AudioClip();
        game.destroy = new AudioClip();

        new GameObject("rotator").AddComponent<rotator>();

        var win = new GameObject("win");
        win.transform.position = new Vector3(0, 5, 0);
        var camera = new GameObject("camera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<camFollow>().win = win.transform;

        var canvas = new GameObject("ui").AddComponent<ui>();
        canvas.startPanel = AddPanel(canvas.transform, "startPanel", true);
        canvas.gamePanel = AddPanel(canvas.transform, "gamePanel", false);
        canvas.winPanel = AddPanel(canvas.transform, "winPanel", false);
        canvas.losePanel = AddPanel(canvas.transform, "losePanel", false);
        canvas.revivePanel = AddPanel(canvas.transform, "revivePanel", false);
        canvas.levelTxt = new[] { AddText(canvas.startPanel.transform, "levelTxt") };
        canvas.BestScoreTxt = new[] { AddText(canvas.startPanel.transform, "bestTxt"), AddText(canvas.winPanel.transform, "bestTxt"), AddText(canvas.losePanel.transform, "bestTxt") };
        canvas.currentScoreTxt = new[] { AddText(canvas.gamePanel.transform, "scoreTxt") };
        game.l = AddText(canvas.gamePanel.transform, "l");
        AddButton(canvas.startPanel.transform, "play", canvas.play);
        AddButton(canvas.gamePanel.transform, "pause", canvas.pause);
        AddButton(canvas.winPanel.transform, "NextLevel", canvas.NextLevel);
        AddButton(canvas.losePanel.transform, "restart", canvas.restart);
        AddButton(canvas.revivePanel.transform, "ShowReward", canvas.ShowReward);
        AddButton(canvas.revivePanel.transform, "ReTry", canvas.ReTry);
        AddButton(canvas.transform, "quit", canvas.quit);

        var data = new GameObject("DataManager").AddComponent<DataManager>();
        data.targetData = new[] { 10, 20, 30 };
        data.scenePrice = new[] { 50, 100 };
        data.coinStartIndex = 0;
        data.coinEndIndex = 2;
        data.spinnerFaces = new List<Sprite>();
    }

    static GameObject AddPanel(Transform parent, string name, bool active)
    {
        var panel = new GameObject(name);
        panel.transform.parent = parent;
        panel.SetActive(active);
        return panel;
    }

    static Text AddText(Transform parent, string name)
    {
        return AddPanel(parent, name, true).AddComponent<Text>();
    }

    // A button with its label as child 0.
    static Button AddButton(Transform parent, string name, Action onClick)
    {
        var button = AddPanel(parent, name, true).AddComponent<Button>();
        AddText(button.transform, "Text").text = name;
        wired[button] = onClick;
        return button;
    }
}

// Stands in for the Unity editor's scenes and the player's input: it registers the build list,
// builds each scene as its scene file would, and turns typed commands into time, taps, keys,
// animation events and triggers.
using System;
using System.Globalization;
using System.Linq;
using ControlFreak2;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Build indices follow the order of the Adds: 0 CutScene, 1 Menu, then Levels 1 to 3 at 2 to
    /// 4, so "load 2" builds Mission(3, 2, false), and Menu builds no objects.
    /// </summary>
    static Program()
    {
        Application.identifier = "com.example.mission";
        SceneManager.scenes.Add(("CutScene", Intro));
        SceneManager.scenes.Add(("Menu", () => { }));
        SceneManager.scenes.Add(("Level 1", () => Mission(3, 2, false)));
        SceneManager.scenes.Add(("Level 2", () => Mission(4, 3, false)));
        SceneManager.scenes.Add(("Level 3", () => Mission(2, 1, true)));
    }

    /// <summary>
    /// Scene 0 is loaded before any input is read; reading stops when ReadLine returns null at the
    /// end of input.
    /// </summary>
    public static void Main()
    {
        Command("load 0");
        for (string line; (line = Console.ReadLine()) != null;) Command(line);
    }

    /// <summary>
    /// Any exception becomes one printed error line instead of ending the run; script methods are
    /// called through MethodInfo.Invoke, which wraps their exceptions in TargetInvocationException,
    /// so the inner message is printed when there is one.
    /// </summary>
    public static void Command(string line)
    {
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Splitting drops empty entries, so repeated spaces are harmless and a blank line does
        // nothing.
        if (w.Length == 0) return;
        try
        {
            switch (w[0])
            {
                // The invariant culture keeps "1.9" parseable in any locale; Run rounds to whole
                // 0.02 s frames, so "wait 1.9" runs 95 frames.
                case "wait": PlayerLoop.Run(float.Parse(w[1], CultureInfo.InvariantCulture)); break;
                // A fourth word reaches the receiver as an int when it parses, otherwise as a
                // string: "send GameManager IpadButtons 1" passes the int 1.
                case "send": Find(w[1]).SendMessage(w[2], w.Length < 4 ? null : int.TryParse(w[3], out int n) ? n : w[3]); break;
                // Press marks frame frameCount + 1 and Frame increments frameCount first, so
                // GetKeyDown is true in this one frame's Updates only.
                case "key": CF2Input.Press(Enum.Parse<KeyCode>(w[1])); PlayerLoop.Frame(); break;
                // The message carries the player's collider, whose object is named FPS Player, the
                // name Objective checks before it shows the pick-up button.
                case "enter": Find(w[1]).SendMessage("OnTriggerEnter", Find("FPS Player").GetComponent<Collider>()); break;
                // No frame runs here; the loss shows only during a later wait.
                case "lose": GameManager.loseFlag = true; break;
                // LoadScene only records the index and the frame run here loads it at its end, so
                // the new scene's Awake and OnEnable have run when the command returns, but its
                // Start waits for the next frame.
                case "load": SceneManager.LoadScene(int.Parse(w[1])); PlayerLoop.Frame(); break;
                case "show": Show(); break;
                default: throw new ArgumentException("unknown command " + w[0]);
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("error: " + (e.InnerException ?? e).Message);
        }
    }

    /// <summary>
    /// Inactive objects and children of inactive parents don't match, so a name that isn't found
    /// gives an error line instead of a null dereference.
    /// </summary>
    static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException("no active object " + name);

    static void Show()
    {
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
        // Each active object is printed with the first it carries of a Text's text, a Slider's
        // value or an Image's fill, checked in that order.
        foreach (var o in PlayerLoop.objects.Where(o => o.activeInHierarchy))
            Console.WriteLine("  " + o.name + (o.GetComponent<Text>() is Text t ? ": " + t.text
                : o.GetComponent<Slider>() is Slider s ? ": " + s.value : o.GetComponent<Image>() is Image i ? ": " + i.fillAmount : ""));
    }

    /// <summary>
    /// While a scene is being built, SetActive's refresh is held back, so Awake and OnEnable run
    /// only once the whole scene, parent links included, exists.
    /// </summary>
    static GameObject Obj(string name, bool active = true, GameObject parent = null)
    {
        var o = new GameObject(name);
        o.SetActive(active);
        o.transform.parent = parent?.transform;
        return o;
    }

    static Text Txt(string name, GameObject parent = null) => Obj(name, true, parent).AddComponent<Text>();

    /// <summary>
    /// Soldier starts as a child of Helicopter with its Animator disabled; SoldierPos at z 40 is
    /// where the cut scene test expects the soldier after the jump.
    /// </summary>
    static void Intro()
    {
        var c = Obj("CutScene").AddComponent<CutScene>();
        c.HeliCam = Obj("HeliCam");
        c.JumpCam = Obj("JumpCam", false);
        c.JumpCam.AddComponent<AnimFalse>();
        c.soldiercam = Obj("SoldierCam", false);
        c.soldier = Obj("Soldier", true, Obj("Helicopter"));
        c.soldier.AddComponent<Animator>().enabled = false;
        c.warp1 = Obj("Warp1");
        c.warp2 = Obj("Warp2", false);
        c.btnJump = Obj("BtnJump", false);
        c.btnBattle = Obj("BtnBattle", false);
        c.soldiorPos = Obj("SoldierPos");
        c.soldiorPos.transform.position = new Vector3(0, 0, 40);
        c.HowPlay = Obj("HowPlay", false);
        c.txtHow = Txt("txtHow", c.HowPlay);
        c.LoadingScreen = Obj("LoadingScreen", false);
        // Loading calls LoadScene in OnEnable, so activating this screen is what changes the
        // scene.
        c.LoadingScreen.AddComponent<Loading>();
    }

    // The three missions are alike but for their counts; Level 3 ends with the password crack.
    static void Mission(int enemies, int objectives, bool crack)
    {
        var gm = Obj("GameManager").AddComponent<GameManager>();
        gm.WinPanel = Obj("WinPanel", false);
        gm.LoosePanel = Obj("LoosePanel", false);
        gm.PausePanel = Obj("PausePanel", false);
        gm.DescriptionBox = Obj("DescriptionBox");
        gm.txtDesc = Txt("txtDesc", gm.DescriptionBox);
        gm.Bell = Obj("Bell", false);
        gm.Screen = Obj("Tablet", false);
        gm.txtTime = Txt("txtTime", gm.Screen);
        gm.IpadObjective = Obj("IpadObjective", false, gm.Screen);
        gm.txtObjectiveText = Txt("txtObjectiveText", gm.IpadObjective);
        gm.HowToPlay = Obj("HowToPlay", false, gm.Screen);
        gm.PickUpButton = Obj("PickUpButton", false);
        gm.HealthSlider = Obj("HealthSlider").AddComponent<Slider>();
        gm.txtHealthPercent = Txt("txtHealthPercent");
        gm.txtProgress = Txt("txtProgress");
        gm.ProgressImage = Obj("ProgressImage").AddComponent<Image>();
        gm.CFPanel = new[] { Obj("CFMovePanel"), Obj("CFFirePanel") };
        gm.LoadingScreen = Obj("LoadingScreen", false);
        gm.LoadingScreen.AddComponent<Loading>();
        // Indexed by level: Level 2 shows the second text, as the tablet test expects.
        gm.objectivess = new[] { "Clear the camp and recover the maps.", "Take the base and find the radio codes.", "Take the bunker and crack the laptop's password." };

        var count = Obj("EnemiesCount").AddComponent<EnemiesCount>();
        count.txtTotal = Txt("txtTotal");
        count.txtKilled = Txt("txtKilled");
        count.enemies = Enumerable.Range(1, enemies).Select(i => Obj("Enemy" + i)).ToArray();
        // Only Objective1 starts active; with 2 objectives, Objective2 waits inactive.
        count.objective = Enumerable.Range(1, objectives).Select(i => Obj("Objective" + i, i == 1)).ToArray();
        foreach (var o in count.objective)
        {
            o.AddComponent<Objective>();
            o.AddComponent<Collider>();
        }
        if (crack)
        {
            var animation = Obj("Crack", false);
            animation.AddComponent<Animator>();
            animation.AddComponent<AnimFalse>();
            // Append makes a new array, so the inactive Crack becomes the last objective, after
            // Objective1 in Level 3.
            count.objective = count.objective.Append(animation).ToArray();
            Obj("PassCrack").AddComponent<PassCrack>();
        }

        var notification = Obj("Notification").AddComponent<Notification>();
        notification.EnemText = new[] { "Enemy down!", "Another one down!" };
        notification.ObjText = new[] { "Objective complete!", "Second objective complete!", "Third objective complete!" };
        var sound = Obj("SoundManager").AddComponent<SoundManager>();
        sound.source = sound.gameObject.AddComponent<AudioSource>();
        sound.gameplay = new AudioClip { name = "gameplay music" };
        sound.panel = new AudioClip { name = "panel music" };
        Obj("AdsManager").AddComponent<AdsManager>();
        // Objective and the enter command both depend on this exact name.
        var player = Obj("FPS Player");
        player.AddComponent<FPSPlayer>();
        player.AddComponent<Collider>();
    }
}

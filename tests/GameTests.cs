/*
 * Plays command sequences through Program.Command and checks what the scene then shows: active
 * objects, texts, slider and fill values, Time.timeScale, PlayerPrefs and the active build index.
 * Every test begins with a load command, which rebuilds the scene's objects, but a load resets
 * neither PlayerPrefs nor Time.timeScale nor the game's static fields, so tests that read a
 * PlayerPrefs key set it first. Timings are pinned from both sides: a wait just short of an event,
 * then a short wait past it.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The game keeps static state (Instance fields, GameManager's flags, Notification's counters).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Level 1, build index 2, has 3 enemies and 2 objectives; this kills all three, picks both in
    /// turn and stops 1.9 s later, 0.2 s before the win panel is expected.
    /// </summary>
    static readonly string[] WinLevel1 = { "load 2", "wait 1", "send EnemiesCount EnemyDied", "send EnemiesCount EnemyDied",
        "send EnemiesCount EnemyDied", "enter Objective1", "send GameManager Picked", "enter Objective2", "send GameManager Picked", "wait 1.9" };

    // Plays the example's commands and returns what they print.
    static string Run(params string[] commands)
    {
        // The console is swapped for a StringWriter because Command reports failures by printing
        // an error line rather than throwing; the no-error check turns such a line into a test
        // failure.
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        foreach (var command in commands) Program.Command(command);
        Console.SetOut(console);
        Assert.DoesNotContain("error", output.ToString());
        return output.ToString();
    }

    /// <summary>
    /// Find sees only objects active in the hierarchy, so a child of an inactive parent, such as
    /// IpadObjective while Tablet is closed, counts as not shown.
    /// </summary>
    static bool Shown(string name) => GameObject.Find(name) != null;
    static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;
    static bool Crosshair => GameObject.Find("FPS Player").GetComponent<FPSPlayer>().crosshairEnabled;

    [Fact]
    public void CutScenePlaysIntoTheMenu()
    {
        // PlayerPrefs is static and shared by all tests, so Cut is reset before checking that the
        // cut scene sets it to 1.
        PlayerPrefs.SetInt("Cut", 0);
        // 6.9 s is 345 frames; the jump button must appear within the next 0.1 s, not before.
        Run("load 0", "wait 6.9");
        Assert.False(Shown("BtnJump"));
        Run("wait 0.1");
        Assert.True(Shown("BtnJump"));
        Run("send CutScene Jump");
        Assert.True(Shown("JumpCam") && !Shown("HeliCam") && !Shown("BtnJump") && !Shown("Soldier"));
        var soldier = CutScene.Instance.soldier.transform;
        Assert.Null(soldier.parent);
        Assert.Equal(new Vector3(0, 0, 40), soldier.position);
        Run("send JumpCam CutSceneFunc", "wait 1.9");
        Assert.True(Shown("Soldier") && Shown("SoldierCam") && !Shown("JumpCam") && !Shown("BtnBattle"));
        Assert.NotEqual(new Vector3(0, 0, 40), soldier.position);
        Run("wait 10");
        Assert.True(Shown("BtnBattle"));
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Run("wait 0.2");
        Assert.Equal(1, PlayerPrefs.GetInt("Cut"));
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void MissionStartsWithItsHud()
    {
        string output = Run("load 2", "wait 9.9");
        // The total is shown with two digits, 3 enemies as 03.
        Assert.Equal("03", Text("txtTotal"));
        Assert.Equal(100, GameObject.Find("HealthSlider").GetComponent<Slider>().value);
        Assert.Equal("100%", Text("txtHealthPercent"));
        Assert.Equal("Level 1 is in Progress...", Text("txtDesc"));
        Assert.Contains("play gameplay music", output);
        Assert.False(Shown("PickUpButton") || Shown("LoadingScreen") || Shown("Bell"));
        Run("wait 0.1");
        Assert.True(Shown("Bell"));
    }

    [Fact]
    public void KillsAreCountedAndTyped()
    {
        Run("load 2", "wait 1", "send EnemiesCount EnemyDied", "wait 1");
        Assert.Equal("01", Text("txtKilled"));
        // Progress counts enemies and objectives together: Level 1 has 3 + 2 = 5 items, so one
        // kill is 1/5, shown as 20% and a fill of 0.2.
        Assert.Equal("20%", Text("txtProgress"));
        Assert.Equal(0.2f, GameObject.Find("ProgressImage").GetComponent<Image>().fillAmount);
        Assert.Equal("Enemy down!", Text("txtDesc"));
        Run("send EnemiesCount EnemyDied", "wait 1", "send EnemiesCount EnemyDied", "wait 1");
        Assert.Equal("Enemy down!", Text("txtDesc"));
    }

    [Fact]
    public void ObjectivesArePickedInOrder()
    {
        Run("load 2", "wait 1", "enter Objective1");
        Assert.True(Shown("PickUpButton"));
        Assert.False(Shown("Objective2"));
        Run("send GameManager Picked", "wait 1");
        Assert.False(Shown("PickUpButton") || Shown("Objective1"));
        Assert.True(Shown("Objective2"));
        // One picked objective out of the same five items is also 20%.
        Assert.Equal("20%", Text("txtProgress"));
        Assert.Equal("Objective complete!", Text("txtDesc"));
    }

    [Fact]
    public void WinningShowsThePanelAndUnlocksOnlyTheNewestLevel()
    {
        PlayerPrefs.SetInt("Level", 0);
        Run(WinLevel1);
        Assert.False(Shown("WinPanel"));
        Run("wait 0.2");
        Assert.True(Shown("WinPanel"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(1, PlayerPrefs.GetInt("Level"));
        // Winning Level 1 again leaves Level at 1, so a replay unlocks nothing past the newest
        // level.
        Run(WinLevel1);
        Run("wait 0.2");
        Assert.True(Shown("WinPanel"));
        Assert.Equal(1, PlayerPrefs.GetInt("Level"));

        // The load command runs Awake and OnEnable but no Start, so emptying the enemy list here
        // takes effect before the new scene's first Start and Update; with no enemies, picking the
        // two objectives is enough to win.
        Run("load 2");
        EnemiesCount.Instance.enemies = new GameObject[0];
        Run("wait 1", "enter Objective1", "send GameManager Picked", "enter Objective2", "send GameManager Picked", "wait 2.1");
        Assert.True(Shown("WinPanel"));
    }

    [Fact]
    public void DyingShowsTheLossPanel()
    {
        // Unlike the win, the loss leaves Time.timeScale at 1.
        Run("load 2", "wait 1", "lose", "wait 1.9");
        Assert.False(Shown("LoosePanel"));
        Run("wait 0.2");
        Assert.True(Shown("LoosePanel"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void EscapePausesClosesTheTabletAndIsIgnoredOnceTheMissionEnds()
    {
        // Each key command is read during exactly one frame, so each Escape toggles the pause
        // once.
        Run("load 2", "wait 1", "key Escape");
        Assert.True(Shown("PausePanel"));
        Assert.Equal(0, Time.timeScale);
        Assert.False(Crosshair);
        Run("key Escape");
        Assert.False(Shown("PausePanel"));
        Assert.Equal(1, Time.timeScale);
        Assert.True(Crosshair);

        // With the tablet on its objective page, the first Escape closes only that page and the
        // second closes the tablet.
        Run("send GameManager IpadClick", "send GameManager IpadButtons 1", "key Escape");
        Assert.True(Shown("Tablet") && !Shown("IpadObjective"));
        Run("key Escape");
        Assert.False(Shown("Tablet") || Shown("PausePanel"));

        // Once the loss panel shows, Escape no longer opens the pause panel.
        Run("lose", "key Escape", "wait 2.1", "key Escape");
        Assert.True(Shown("LoosePanel") && !Shown("PausePanel"));
    }

    [Fact]
    public void TabletShowsItsPagesAndBringsTheBellBack()
    {
        // Build index 3 is Level 2; 10.5 s is past the time the bell first shows, between 9.9 and
        // 10 s after a load.
        Run("load 3", "wait 10.5", "send GameManager IpadClick");
        Assert.True(Shown("Tablet"));
        Assert.False(Shown("Bell") || Shown("CFMovePanel") || Crosshair);
        Run("send GameManager IpadButtons 1");
        Assert.Equal("Take the base and find the radio codes.", Text("txtObjectiveText"));
        // Button 5 steps back one page each time: from the objective page before HowToPlay opens,
        // from HowToPlay to the tablet's front, and from there it closes the tablet.
        Run("send GameManager IpadButtons 5", "send GameManager IpadButtons 2");
        Assert.True(Shown("HowToPlay") && !Shown("IpadObjective"));
        Run("send GameManager IpadButtons 5");
        Assert.True(Shown("Tablet") && !Shown("HowToPlay"));
        // Closing the tablet restores the move panel and crosshair at once, but the bell returns
        // only between 19.9 and 20.1 s later.
        Run("send GameManager IpadButtons 5", "wait 19.9");
        Assert.True(Shown("CFMovePanel") && Crosshair);
        Assert.False(Shown("Tablet") || Shown("Bell"));
        Run("wait 0.2");
        Assert.True(Shown("Bell"));
    }

    /// <summary>
    /// Each case is a button message, the PlayerPrefs flag it must set to 1 (or none) and the build
    /// index it must end on: Home leads to the Menu at 1, and Replay reloads Level 2 at 3.
    /// </summary>
    [Theory]
    [InlineData("Next", "next", 1)]
    [InlineData("Weapon", "showWeapon", 1)]
    [InlineData("Home", null, 1)]
    [InlineData("Replay", null, 3)]
    public void NavigationLoadsThroughTheLoadingScreen(string button, string flag, int scene)
    {
        if (flag != null) PlayerPrefs.SetInt(flag, 0);
        Run("load 3", "wait 1", "send GameManager " + button);
        Assert.True(Shown("LoadingScreen"));
        // Showing the screen runs Loading's OnEnable, which only requests the load; the load
        // happens at the end of the next frame, 0.02 s.
        Run("wait 0.02");
        Assert.False(Shown("LoadingScreen"));
        Assert.Equal(scene, SceneManager.GetActiveScene().buildIndex);
        if (flag != null) Assert.Equal(1, PlayerPrefs.GetInt(flag));
    }

    [Fact]
    public void CrackAnimationCompletesLevel3()
    {
        // Build index 4 is Level 3, with 2 enemies and 1 objective; its Crack animation is the
        // extra last objective that picking Objective1 reveals.
        Run("load 4", "wait 1", "send EnemiesCount EnemyDied", "send EnemiesCount EnemyDied", "enter Objective1", "send GameManager Picked");
        Assert.True(Shown("Crack"));
        Run("send Crack Level3", "send Crack SetThisFalse", "wait 2.1");
        Assert.False(Shown("Crack"));
        Assert.True(Shown("WinPanel"));
    }

    [Fact]
    public void RateUsOpensTheStorePage()
    {
        // The store URL carries the identifier set in Program's static constructor.
        Assert.Contains("open URL market://details?id=com.example.mission", Run("load 2", "send GameManager RateUs"));
    }
}

/*
 * Drives the console player through `Program.Start` and `Program.Run` with typed commands such as
 * show, click, wait and key, and checks the text it prints to the console. Every test calls `Play`
 * before `Run`, so each one begins from a fresh start that reads and writes its own preferences
 * file. Helpers find objects by parsing show lines ("name at x,y"), and they move notes by
 * converting screen points into world space. Console output and static state (`CBBinding`,
 * `GamePlay`, `LevelManager`, `Engine`) are shared by the whole process, which is why the tests do
 * not run in parallel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Chartboost;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test runs the console player on its own scenes, as a user types to it, and reads what it prints.
public class GameTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for every test, so each test gets its own empty temp file;
    /// `Play` reuses it across restarts and `Dispose` deletes it.
    /// </summary>
    readonly string prefs = Path.GetTempFileName();
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        // Redirecting the console here catches every line the player prints during this test.
        Console.SetOut(output);
        // These ad stub fields are static and outlive earlier tests, so they are reset before
        // every test.
        CBBinding.impressionVisible = false;
        CBBinding.interstitialsShown = 0;
    }

    public void Dispose() { File.Delete(prefs); }

    string Play(string commands, int width = 800, int height = 600)
    {
        Program.Start(width, height, prefs);
        return Run(commands);
    }

    string Run(string commands)
    {
        // The buffer is cleared first, so the result holds only what this batch of commands
        // printed.
        output.GetStringBuilder().Clear();
        Program.Run(new StringReader(commands));
        return output.ToString();
    }

    // The click command for the named object's position in what show printed.
    static string ClickOn(string shown, string name)
    {
        // Multiline lets ^ match at the start of each printed line, and Escape makes the "/" and
        // "(" in names literal; "ButtonPlay at 400,360" gives "click 400 360".
        Match at = Regex.Match(shown, "^" + Regex.Escape(name) + @" at (-?\d+),(-?\d+)", RegexOptions.Multiline);
        Assert.True(at.Success, name + " is not shown");
        return "click " + at.Groups[1] + " " + at.Groups[2];
    }

    static List<(int x, int y)> NotePositions(string shown)
    {
        // Only cloned notes under Notes are matched, through their Graphics child, and positions
        // keep the order in which show printed them.
        return Regex.Matches(shown, @"^Notes/\w+\(Clone\)/Graphics at (-?\d+),(-?\d+)", RegexOptions.Multiline)
            .Select(m => (int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value))).ToList();
    }

    static List<GameObject> Notes() { return Engine.objects.Where(go => go.GetComponent<NoteBehaviour>() != null).ToList(); }

    /// <summary>
    /// The z of 10 is the depth given to the camera, so a screen point such as (400, 300) lands on
    /// the note plane.
    /// </summary>
    static void Put(GameObject go, float x, float y) { go.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(x, y, 10)); }

    /// <summary>
    /// Clicks ButtonPlay at the position the menu printed and returns the first show from the game
    /// scene.
    /// </summary>
    string StartGame() { return Run(ClickOn(Run("show"), "ButtonPlay") + "\nshow"); }

    // From the menu: starts a level, puts `tapped` notes at the tap and the rest far from it, taps,
    // and runs until the level end menu shows.
    string PlayLevel(int tapped)
    {
        StartGame();
        List<GameObject> notes = Notes();
        // With tapped 3, notes sit at (200,300), (210,300) and (220,300) near the tap, and the
        // others in a column at x 720 (for example, i 3 goes to y 90).
        for (int i = 0; i < notes.Count; i++)
            if (i < tapped) Put(notes[i], 200 + 10 * i, 300);
            else Put(notes[i], 720, 30 + 20 * i);
        string shown = Run("click 200 300");
        // At most 40 half-second waits, so the level gets 20 seconds to reach its end menu.
        for (int i = 0; i < 40 && !shown.Contains("LevelEndText"); i++) shown = Run("wait 0.5\nshow");
        return shown;
    }

    [Fact]
    public void LaunchGoesThroughStartGameToTheMenu()
    {
        // The flag is static, so it is cleared before each check that the player passed through
        // startGame.
        GamePlay.started = false;
        Assert.StartsWith("scene MainMenu", Play("show"));
        Assert.True(GamePlay.started);
        foreach (string scene in new[] { "MainMenu", "GameScene" })
        {
            GamePlay.started = false;
            Application.LoadLevel(scene);
            // Loading either scene directly must return to MainMenu within 0.02 s.
            Assert.StartsWith("scene MainMenu", Run("wait 0.02\nshow"));
            Assert.True(GamePlay.started, scene + " did not send the player to startGame");
        }
    }

    [Fact]
    public void SoundButtonSwapsIconsAndTheVolumeIsRestoredOnTheNextStart()
    {
        string click = ClickOn(Play("show"), "ButtonSound/SoundOn");
        string shown = Run(click + "\nclick 20 580\nshow");
        Assert.Contains("ButtonSound/SoundOff", shown);
        Assert.DoesNotContain("SoundOn", shown);
        Assert.Equal(0, AudioListener.volume);

        // The second `Play` restarts with the same preferences file, so the muted state must be
        // read back from it.
        shown = Play("show");
        Assert.Contains("ButtonSound/SoundOff", shown);
        Assert.Equal(0, AudioListener.volume);
        Assert.Contains("ButtonSound/SoundOn", Run(click + "\nshow"));
        Assert.Equal(1, AudioListener.volume);
    }

    [Theory]
    [InlineData(800, 600, 24)]
    [InlineData(1280, 720, 26)]
    public void PlayLoadsTheGameWithNotesForTheScreenShape(int width, int height, int notes)
    {
        Play("", width, height);
        string shown = StartGame();
        Assert.StartsWith("scene GameScene", shown);
        Assert.Equal(notes, NotePositions(shown).Count);
        // At 800x600 the label is expected at 400,558, which is height 600 times 0.93.
        Assert.Contains("ChainReactionCount at " + width / 2 + "," + Math.Round(height * 0.93) + " scale 1 text \"Chain Reaction : 0 / 3\"", shown);
    }

    [Theory]
    [InlineData(800, 600, new[] { 29, 34, 39, 43 })]
    [InlineData(1280, 720, new[] { 32, 38, 44, 49 })]
    public void EachLevelAddsNotesAndTargetAndTheNoteStepDropsEveryThirdLevel(int width, int height, int[] notes)
    {
        Play("", width, height);
        // The levels are reset so that counting starts from level 1 whatever earlier starts saved.
        LevelManager.Instance.ResetLevels();
        foreach (int level in Enumerable.Range(1, 4))
        {
            LevelManager.Instance.SetLevel();
            Assert.Equal(level, LevelManager.currentLevelNumber);
            Assert.Equal(notes[level - 1], LevelManager.totalNoteCount);
            // The target rises by 3 per level, giving 6, 9, 12 and 15; the note counts rise by 5,
            // 5, 5, 4 at 800x600 and by 6, 6, 6, 5 at 1280x720.
            Assert.Equal(3 + 3 * level, LevelManager.minChainReactionCount);
        }
    }

    [Fact]
    public void NotesDriftAndBounceOffTheScreenEdges()
    {
        Play("");
        List<(int x, int y)> before = NotePositions(StartGame());
        List<(int x, int y)> after = NotePositions(Run("wait 2\nshow"));
        Assert.Equal(24, after.Count);
        // After 2 s, every note must have moved from its first printed position.
        Assert.All(before.Zip(after), pair => Assert.NotEqual(pair.First, pair.Second));

        List<GameObject> notes = Notes();
        // Even notes are pushed into the top right corner and odd ones into the bottom left; one
        // second later, all must still lie between 9 and 791 on x and between 9 and 591 on y.
        for (int i = 0; i < notes.Count; i++) Put(notes[i], i % 2 == 0 ? 788 : 12, i % 2 == 0 ? 588 : 12);
        Assert.All(NotePositions(Run("wait 1\nshow")), note => Assert.True(note.x >= 9 && note.x <= 791 && note.y >= 9 && note.y <= 591, note.ToString()));
    }

    [Fact]
    public void OneTapSetsOffAChainReaction()
    {
        Play("");
        StartGame();
        GameObject tapped = Notes()[0], neighbour = Notes()[1];
        Put(tapped, 400, 300);
        Put(neighbour, 496, 300); // out of the burst's reach, in reach of the grown note
        // The second click, 0.1 s later, must not start a second burst, because only one tap
        // counts per level.
        string shown = Run("click 400 300\nwait 0.1\nclick 100 500\nshow");
        Assert.Single(Regex.Matches(shown, "^Burst", RegexOptions.Multiline));
        Assert.Matches("Chain Reaction : [1-9]", shown);

        // After 1.2 s the grown notes are still alive, so the level has not ended yet.
        shown += Run("wait 1.2");
        Assert.False(GameManager.Instance.IsLevelEnd);
        shown += Run("wait 2\nshow");
        Assert.True(tapped == null && neighbour == null, "a grown note was not destroyed");
        int count = LevelManager.Instance.reactionedNoteCount;
        Assert.True(count >= 2);
        // Each note that reacted plays exactly one note sound, so the sound lines must equal the
        // count.
        Assert.Equal(count, Regex.Matches(shown, "^sound note", RegexOptions.Multiline).Count);
        Assert.Contains("Chain Reaction : " + count + " / 3", shown);
    }

    [Fact]
    public void ReachingTheTargetWinsAndTheNextLevelIsHarder()
    {
        Play("");
        // Three tapped notes meet the level 1 target of 3; the next level is expected with 29
        // notes and a target of 6.
        string shown = PlayLevel(3);
        Assert.Contains("BlackTransition", shown);
        Assert.Contains("LevelEndMenu/LevelEndText at 400,300 scale 1 text \"Level 1 Completed\"", shown);
        shown = Run("wait 2.1\nshow");
        Assert.StartsWith("scene GameScene", shown);
        Assert.Equal(29, NotePositions(shown).Count);
        Assert.Contains("Chain Reaction : 0 / 6", shown);
    }

    [Fact]
    public void FallingShortLosesCountsTheLossAndEveryThirdShowsAnAd()
    {
        // The saved loss count starts at 1, so the two losses below bring it to 2 and then 3.
        File.WriteAllText(prefs, "GameOn=1");
        Play("");
        foreach (int losses in new[] { 2, 3 })
        {
            // Two tapped notes fall short of the target of 3, so the level is lost.
            string shown = PlayLevel(2);
            Assert.Contains("BlackTransition", shown);
            Assert.Contains("text \"Game Over!\"", shown);
            Assert.Contains("scene MainMenu", Run("wait 2.1\nshow"));
            Assert.Contains("GameOn=" + losses, File.ReadAllText(prefs));
            // The interstitial counter was reset in the constructor, so the third loss is the only
            // one that shows an ad.
            Assert.Equal(losses == 3 ? 1 : 0, CBBinding.interstitialsShown);
        }
    }

    [Fact]
    public void EscapeGoesBackFromTheGameAndQuitsFromTheMenu()
    {
        Play("");
        StartGame();
        Assert.StartsWith("scene MainMenu", Run("key Escape\nshow"));
        // Escape on the menu prints nothing more, not even the show output, and sets the quit
        // flag.
        Assert.Empty(Run("key Escape\nshow"));
        Assert.True(Application.quitting);
    }

    [Fact]
    public void EachGameSceneFadesOutAndHidesTheOverlay()
    {
        Play("");
        // The overlay is centred on the 800x600 screen while the game scene fades in.
        Assert.Contains("BlackTransition at 400,300", StartGame());
        Assert.DoesNotContain("BlackTransition", Run("wait 2\nshow"));
    }

    [Theory]
    [InlineData(800, 600)]
    [InlineData(1280, 720)]
    public void AnchorsKeepTheButtonsAtTheirViewportPoints(int width, int height)
    {
        string shown = Play("show", width, height);
        // At 800x600 this expects ButtonPlay at 400,360 and the sound button at 400,150.
        Assert.Contains("ButtonPlay at " + width / 2 + "," + Math.Round(height * 0.6), shown);
        Assert.Contains("ButtonSound/SoundOn at " + width / 2 + "," + Math.Round(height * 0.25), shown);
    }

    [Theory]
    [InlineData(0, 0, 8, new[] { 0, 1, 2, 3, 4, 5, 6, 7 })]
    [InlineData(1, 2, 6, new[] { 0, 1, 2, 3, 4, 5, 2, 3, 4, 5, 2 })]
    [InlineData(2, 0, 4, new[] { 0, 1, 2, 3, 2, 1, 0, 1, 2 })]
    public void SpriteSheetStepsThroughItsCellsInOrder(int mode, int first, int last, int[] cells)
    {
        Play("wait 1");
        var sheet = Engine.Prefab(new GameObject("Sheet"));
        var material = new Material();
        sheet.AddComponent<Renderer>().sharedMaterial = material;
        var animator = sheet.AddComponent<SpriteAnimator>();
        animator.RowCount = 2;
        animator.ColumnCount = 4;
        animator.FirstFrame = first;
        animator.LastFrame = last;
        animator.FrameDuration_Sec = 0.1f;
        animator.AnimationMode = (SpriteAnimator.AnimationModes)mode; // Once, Default, PingPong
        animator.PlayAutomatically = true;
        Object.Instantiate(sheet, Vector3.zero, Quaternion.identity);

        var seen = new List<int>();
        for (int i = 0; i < 150; i++)
        {
            Engine.Frame();
            // The sheet has 4 columns, so offset.x times 4 gives the column; an offset.y below
            // 0.25 marks the lower row, that is cells 4 to 7.
            int cell = (int)Math.Round(material.offset.x * 4) + (material.offset.y < 0.25f ? 4 : 0);
            // Repeated cells are collapsed, so frames that do not change the offset are not
            // counted.
            if (seen.Count == 0 || seen[seen.Count - 1] != cell) seen.Add(cell);
        }
        // Once mode must stop at its last cell, so it is compared in full; the looping modes are
        // compared only over a prefix of the 150 frames.
        Assert.Equal(cells, mode == 0 ? seen : seen.Take(cells.Length));
    }

    [Fact]
    public void PlayButtonPulses()
    {
        string scale = @"ButtonPlay at \d+,\d+ scale (\S+)";
        // The scale is compared as printed text, at the start and 0.2 s later.
        Assert.NotEqual(Regex.Match(Play("show"), scale).Groups[1].Value, Regex.Match(Run("wait 0.2\nshow"), scale).Groups[1].Value);
    }

    [Fact]
    public void MenuClicksWaitWhileAnAdIsVisible()
    {
        string click = ClickOn(Play("show"), "ButtonSound/SoundOn");
        CBBinding.impressionVisible = true;
        // While the ad is visible, the click is held and the icon stays on.
        Assert.Contains("ButtonSound/SoundOn", Run(click + "\nwait 0.5\nshow"));
        CBBinding.impressionVisible = false;
        // Once the ad is gone, the held click applies on the next frame.
        Assert.Contains("ButtonSound/SoundOff", Run("wait 0.02\nshow"));
        // A click waiting out the ad is dropped once the pointer has left every button.
        CBBinding.impressionVisible = true;
        // The second click at x 900 is outside the 800-wide screen, so it leaves every button, and
        // the held sound click must not apply.
        Run(click + "\nclick 900 300");
        CBBinding.impressionVisible = false;
        Assert.Contains("ButtonSound/SoundOff", Run("wait 0.02\nshow"));
    }
}

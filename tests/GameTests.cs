/*
 * Plays the game through typed command strings sent to Program.Run, and advances it frame by frame
 * with Engine.Frame until a condition holds. The tests check the scene index, components on active
 * objects, suns, health and sprites, and the console text, where sounds appear as "sound: ..."
 * lines. The constructor resets the static state the game shares, namely culture, console writer,
 * prefs file, quit flag, time and mouse, then loads scene 0, so every test starts on the menu.
 * Parallel runs are disabled for the assembly because that state is static.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test a job of the game, through the example's scenes, played with its typed commands.</summary>
public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance per test, so the sound checks only see text written during this
    /// test.
    /// </summary>
    private readonly StringWriter output = new();

    public GameTests()
    {
        // Interpolated commands such as $"click {rest.x} {rest.y}" format floats with the current
        // culture, so this keeps a dot as the decimal separator.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Console.SetOut(output);
        // The prefs file is deleted so that no saved level carries over, and LoadGame with nothing
        // saved then stays on the menu.
        PlayerPrefs.file = Path.Combine(Path.GetTempPath(), "lawn-defence-tests.txt");
        File.Delete(PlayerPrefs.file);
        // A previous test may have quit, paused or moved the mouse, and these statics would
        // otherwise keep those values.
        Application.quitting = false;
        (Time.timeScale, Time.time) = (1, 0);
        Input.mousePosition = default;
        Scenes.Register();
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Commands run in order on the calling thread; game time moves only through commands such as
    /// "wait" or through Until.
    /// </summary>
    private static void Run(params string[] commands) => Array.ForEach(commands, Program.Run);
    private static void Until(Func<bool> condition)
    {
        // The 20000-frame cap turns a condition that never comes true into a failed assertion
        // rather than a hung test.
        for (int frames = 0; frames < 20000 && !condition(); frames++) Engine.Frame();
        Assert.True(condition());
    }
    private static int Scene => SceneManager.GetActiveScene().buildIndex;
    /// <summary>
    /// Objects are filtered by activeInHierarchy before GetComponent, and objects without T are
    /// dropped; One throws when nothing matches.
    /// </summary>
    private static T[] All<T>() where T : Component =>
        Engine.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).Where(c => c != null).ToArray();
    private static T One<T>() where T : Component => All<T>().First();
    private static Zombie FirstZombie()
    {
        // Until fails the test if no zombie appears within the frame cap.
        Until(() => All<Zombie>().Length > 0);
        Engine.Frame();
        return One<Zombie>();
    }
    /// <summary>
    /// Positions are compared exactly, so x and y must be exact tile centres such as (-3, 1);
    /// Single throws unless one tile matches.
    /// </summary>
    private static Tile TileAt(float x, float y) => All<Tile>().Single(t => t.transform.position.x == x && t.transform.position.y == y);

    /// <summary>
    /// The default of 50 suns is exactly a Sunflower's price: planting one leaves 0, as the card
    /// test checks.
    /// </summary>
    private static Manager Level(int suns = 50)
    {
        Run("press NewGame");
        return Lane(suns);
    }

    /// <summary>Sends every zombie of the level down row 0 (tiles at y 1) and sets the suns, as the scene sets both.</summary>
    private static Manager Lane(int suns)
    {
        var spawn = One<ZombieSpawn>();
        spawn.spawnPoint = spawn.spawnPoint.Take(1).ToArray();
        var manager = One<Manager>();
        // Suns are overwritten after the scene has started, so prices are checked against a known
        // amount.
        manager.suns = suns;
        return manager;
    }

    [Fact]
    public void NewGameOpensLevelOne()
    {
        Run("press NewGame");
        Assert.Equal(1, Scene);
    }

    [Fact]
    public void LoadGameOpensTheSavedLevelOrStaysOnTheMenu()
    {
        // With no save the press leaves scene 0; after levelSave is set to 2, the same press opens
        // scene 2.
        Run("press LoadGame");
        Assert.Equal(0, Scene);
        PlayerPrefs.SetInt("levelSave", 2);
        Run("press LoadGame");
        Assert.Equal(2, Scene);
    }

    [Fact]
    public void LoadGameOpensTheSavedLevelAfterARestart()
    {
        // The child process gets XDG_CONFIG_HOME pointed at a fresh directory whose
        // lawn-defence/playerprefs.txt already holds the save, so it opens level 2 only if it
        // takes its prefs path from that variable.
        var config = Directory.CreateTempSubdirectory().FullName;
        PlayerPrefs.file = Path.Combine(config, "lawn-defence", "playerprefs.txt");
        PlayerPrefs.SetInt("levelSave", 2);
        var start = new ProcessStartInfo("dotnet", typeof(Program).Assembly.Location) { RedirectStandardInput = true, RedirectStandardOutput = true };
        start.Environment["XDG_CONFIG_HOME"] = config;
        using var game = Process.Start(start);
        game.StandardInput.Write("press LoadGame\nshow\n");
        // Closing input ends the command stream, and ReadToEnd then waits for the child to close
        // its output; "show" prints the line that holds "scene 2,".
        game.StandardInput.Close();
        Assert.Contains("scene 2,", game.StandardOutput.ReadToEnd());
    }

    [Fact]
    public void QuitEndsTheGame()
    {
        Run("press Quit");
        Assert.True(Application.quitting);
    }

    [Fact]
    public void CameraPansRightOnARightClickAndBackOnALeftClick()
    {
        Run("press NewGame", "rclick");
        var camera = Camera.main.transform;
        Assert.True(camera.position.x >= 6.6f);
        Run("click 0 5");
        Assert.True(camera.position.x <= 0);
        // The 5000 ms wait turns a click that never returns while paused into a failed assertion
        // instead of a stuck run.
        Assert.True(Task.Run(() => Run("press Pause", "rclick")).Wait(5000), "a right click while paused never ends");
        Assert.True(camera.position.x >= 6.6f);
        Assert.True(Task.Run(() => Run("click 0 5")).Wait(5000), "a left click while paused never ends");
        Assert.True(camera.position.x <= 0);
    }

    [Fact]
    public void SkySunFallsRestsIsCollectedAndGoesTenSecondsAfterResting()
    {
        var manager = Level();
        Until(() => All<Sun>().Length > 0);
        var sun = One<Sun>().transform;
        float top = sun.position.y;
        Run("wait 1");
        Assert.True(sun.position.y < top);
        Until(() => All<Sun>().Length > 1);
        var next = All<Sun>()[1];
        float spawned = Time.time;
        Run("wait 1.1");
        var rest = sun.position;
        Run("wait 0.5");
        Assert.Equal(rest.y, sun.position.y);
        Run($"click {rest.x} {rest.y}");
        // Collecting one sun adds 25: 50 becomes 75.
        Assert.Equal(75, manager.suns);
        Assert.Contains("sound: sun", output.ToString());

        Run("wait 9");
        // Taking the fall as one unit per second from the same top height, the time spent falling
        // equals the distance fallen. For example, top 6 and a rest at y 2 gives a rest 4 s after
        // spawning, and the sun must vanish 10 s (±0.1) after that.
        float rested = spawned + top - next.transform.position.y;
        Until(() => next == null);
        Assert.InRange(Time.time - rested, 9.9f, 10.1f);
    }

    [Fact]
    public void SunflowerMakesSunAfterEightSecondsThenEveryTwentyFour()
    {
        Level();
        Run("press Sunflower", "click -3 1");
        // Only suns flagged flowerProduce are counted, so sky suns do not disturb the count.
        int FlowerSuns() => All<Sun>().Count(s => s.flowerProduce);
        Run("wait 7.9");
        Assert.Equal(0, FlowerSuns());
        Run("wait 0.2");
        Assert.Equal(1, FlowerSuns());
        // At 31.9 s the first flower sun has gone and the second is not yet made; it appears at 32
        // s, which is 8 + 24.
        Run("wait 23.8");
        Assert.Equal(0, FlowerSuns());
        Run("wait 0.2");
        Assert.Equal(1, FlowerSuns());
    }

    [Fact]
    public void CardsSelectAffordablePlantsAndTilesTakeOnePlant()
    {
        var manager = Level();
        Assert.Equal("100", All<PlantCard>().Single(c => c.gameObject.name == "Peashooter").priceText.text);
        Run("press Peashooter");
        // With 50 suns the 100-sun Peashooter cannot be afforded, so the selection stays on the
        // "Temp" placeholder.
        Assert.Equal("Temp", manager.currentPlant.tag);
        Run("press Sunflower", "move -3 1");
        var tile = TileAt(-3, 1);
        var preview = tile.GetComponent<SpriteRenderer>();
        Assert.True(preview.enabled);
        Assert.Equal("sunflower", preview.sprite.name);
        Run("click -3 1");
        Assert.Equal(0, manager.suns);
        Assert.Equal("Sunflower", tile.plant.name);
        // A plant sits half a unit below its tile's centre (tile y 1, plant y 0.5); shovel clicks
        // later aim at 0.5.
        Assert.Equal(0.5f, tile.plant.transform.position.y);

        manager.suns = 50;
        // The tile already holds the Sunflower, so the WallNut is not placed and no suns are
        // spent.
        Run("press WallNut", "click -3 1");
        Assert.Equal(50, manager.suns);
        Assert.Equal("Sunflower", tile.plant.name);
        Run("rclick");
        Assert.Equal("Temp", manager.currentPlant.tag);
    }

    [Fact]
    public void PeasTakeOneHealthFromAZombieInTheirLane()
    {
        Level(100);
        Run("press Peashooter", "click -3 1");
        var zombie = FirstZombie();
        // One pea takes health from 10 to 9, and a plain pea leaves the sprite white.
        Until(() => zombie.health < 10);
        Assert.Equal(9, zombie.health);
        Assert.Equal(Color.white, zombie.GetComponent<SpriteRenderer>().color);
    }

    [Fact]
    public void SnowPeasSlowAZombieAndTurnItBlueForEightSeconds()
    {
        Level(175);
        Run("press SnowPea", "click -3 1");
        var zombie = FirstZombie();
        var look = zombie.GetComponent<SpriteRenderer>();
        Until(() => zombie.health < 10);
        // Digging up the snow pea stops new shots, but peas already in flight may still hit.
        Run("press Shovel", "click -3 0.5");
        Assert.Equal(9, zombie.health);
        Assert.Equal(Color.blue, look.color);
        float x = zombie.transform.position.x;
        Run("wait 1");
        // In one second the slowed zombie moves between 0.12 and 0.13 units.
        Assert.InRange(x - zombie.transform.position.x, 0.12f, 0.13f);

        float health = zombie.health, hit = Time.time;
        // The last hit time is updated on every health change, because a late pea restarts the
        // eight-second chill.
        Until(() =>
        {
            if (zombie.health != health) (health, hit) = (zombie.health, Time.time);
            return look.color == Color.white;
        });
        Assert.InRange(Time.time - hit, 7.9f, 8.1f);
    }

    [Fact]
    public void WallNutShowsDamageAt48And24()
    {
        Level();
        Run("press WallNut", "click -3 1");
        var nut = TileAt(-3, 1).plant.GetComponent<Plant>();
        var looks = nut.GetComponent<Animator>().states;
        Until(() => nut.health <= 49);
        // The short wait lets the animator take its new state before states is checked.
        Run("wait 0.02");
        Assert.DoesNotContain("state2", looks);
        Until(() => nut.health <= 48);
        Run("wait 0.02");
        Assert.Contains("state2", looks);
        Assert.DoesNotContain("state3", looks);
        Until(() => nut.health <= 24);
        Run("wait 0.02");
        Assert.Contains("state3", looks);
    }

    [Fact]
    public void CherryBombExplodesAfterASecondOnNearZombiesAndFreesItsTile()
    {
        Level(150);
        var zombie = FirstZombie();
        // Below x 6.4 the zombie is near tile 5, inside the bomb's reach.
        Until(() => zombie.transform.position.x < 6.4f);
        Run("press CherryBomb", "click 5 1", "wait 0.9");
        Assert.True(TileAt(5, 1).hasPlant);
        Assert.Equal(10, zombie.health);
        Run("wait 0.2");
        // The test treats a destroyed zombie as equal to null.
        Assert.True(zombie == null);
        Run("wait 0.5");
        Assert.False(TileAt(5, 1).hasPlant);
        Assert.Empty(All<CherryBoom>());
    }

    [Fact]
    public void PotatoMineArmsAfterFifteenSecondsAndBlowsUpAZombie()
    {
        Level();
        Run("press PotatoMine", "click 5 1");
        var mine = All<Mine>().Single().gameObject;
        // The mine stays inactive at 14.9 s and is active at 15.1 s.
        Run("wait 14.9");
        Assert.False(mine.activeInHierarchy);
        Run("wait 0.2");
        Assert.True(mine.activeInHierarchy);
        var zombie = FirstZombie();
        Until(() => zombie == null);
        Assert.True(TileAt(5, 1).hasPlant);
        Run("wait 0.5");
        Assert.False(TileAt(5, 1).hasPlant);
        Assert.Contains("sound: boom", output.ToString());
    }

    [Fact]
    public void ShovelDigsUpAPlantAndARightClickCancelsIt()
    {
        Level();
        Run("press Sunflower", "click -3 1", "press Shovel");
        Assert.Equal("shovel", Cursor.texture.name);
        Run("rclick", "click -3 0.5");
        Assert.Null(Cursor.texture);
        Assert.True(TileAt(-3, 1).hasPlant);
        Run("press Shovel", "click -3 0.5");
        Assert.Null(Cursor.texture);
        Assert.False(TileAt(-3, 1).hasPlant);
        Assert.Empty(All<Plant>());
    }

    [Fact]
    public void ZombiesComeInWavesWalkAndEatThePlantInFront()
    {
        Level();
        var bar = One<ZombieSpawn>().progressBar;
        Run("press WallNut", "click -3 1");
        var nut = TileAt(-3, 1).plant.GetComponent<Plant>();
        float start = Time.time;
        Until(() => All<Zombie>().Length > 0);
        // The first zombie comes 20 s (±0.1) after planting, the bar then reads 1 of 3, and all
        // three have come 29.1 s later.
        Assert.InRange(Time.time - start, 19.9f, 20.1f);
        Run("wait 1");
        Assert.Equal(1, bar.value);
        Assert.Equal(3, bar.maxValue);
        var zombie = One<Zombie>();
        Assert.Equal("basic zombie", zombie.GetComponent<SpriteRenderer>().sprite.name);
        Run("wait 29.1");
        Assert.Equal(3, All<Zombie>().Length);
        Assert.Equal(3, bar.value);
        Until(() => nut.health < 72);
        float x = zombie.transform.position.x;
        // A zombie that is eating stays in place while the nut's health falls to 70.
        Run("wait 1.5");
        Assert.Equal(x, zombie.transform.position.x);
        Assert.Equal(70, nut.health);
    }

    [Fact]
    public void ZombieLosesItsConeAt10ShowsDeathAt0AndGoesThreeSecondsLater()
    {
        Level(100);
        Run("press Peashooter", "click -3 1");
        Until(() => All<Zombie>().Length > 0);
        var zombie = One<Zombie>();
        // The type is swapped to the cone type just after spawning, before the sprite is checked.
        zombie.type = One<ZombieSpawn>().typeArrays[1];
        var look = zombie.GetComponent<SpriteRenderer>();
        Run("wait 0.02");
        Assert.Equal("cone zombie", look.sprite.name);
        Until(() => zombie.health <= 10);
        Run("wait 0.02");
        Assert.Equal("basic zombie", look.sprite.name);
        Until(() => zombie.health <= 0);
        // The shovel removes the peashooter so that no later pea touches the dead zombie, which
        // must stay for 3 s.
        Run("press Shovel", "click -3 0.5");
        Assert.Equal("basic zombie dead", look.sprite.name);
        Run("wait 2.9");
        Assert.True(zombie != null);
        Run("wait 0.2");
        Assert.True(zombie == null);
    }

    [Fact]
    public void ZombieSetsOffTheLawnMowerWhichKillsItsLane()
    {
        Level();
        var mowers = All<LawnMover>();
        // With no plants, the first zombie sets off row 0's mower, which clears all three zombies;
        // the other mowers stay at -4.2.
        Until(() => mowers[0].transform.position.x > -4.2f);
        Run("wait 3");
        Assert.Empty(All<Zombie>());
        Assert.Equal(3, One<ZombieSpawn>().zombieSpawned);
        Assert.All(mowers.Skip(1), m => Assert.Equal(-4.2f, m.transform.position.x));
        Assert.Contains("sound: lawnmower", output.ToString());
    }

    [Fact]
    public void ZombieReachingTheHouseLosesTheGame()
    {
        PlayerPrefs.SetInt("levelSave", 2);
        Run("press LoadGame");
        // Level 2 is played with no plants, so the zombie reaches the house.
        Lane(50);
        var death = One<Lose>().deathAni;
        Until(() => output.ToString().Contains("sound: lose"));
        float lost = Time.time;
        Assert.Contains("sound: scream", output.ToString());
        Assert.Contains("deathAni", death.states);
        Until(() => Scene == 0);
        Assert.InRange(Time.time - lost, 4.9f, 5.1f);
    }

    [Fact]
    public void ClearingALevelSavesAndOpensTheNextThenTheMenu()
    {
        Level(200);
        Run("press Peashooter", "click -3 1", "press Peashooter", "click -2 1");
        // Two peashooters kill all three zombies; the next level opens 5 s (±0.1) later and
        // levelSave becomes 2.
        Until(() => One<ZombieSpawn>().zombieSpawned == 3 && All<Zombie>().Length == 0);
        float cleared = Time.time;
        Until(() => Scene == 2);
        Assert.InRange(Time.time - cleared, 4.9f, 5.1f);
        Assert.Equal(2, PlayerPrefs.GetInt("levelSave"));

        // One zombie is enough to clear level 2, after which the game returns to the menu and the
        // save stays at 2.
        One<ZombieSpawn>().zombieMax = 1;
        Lane(200);
        Run("press Peashooter", "click -3 1", "press Peashooter", "click -2 1");
        Until(() => Scene == 0);
        Assert.Equal(2, PlayerPrefs.GetInt("levelSave"));
    }

    [Fact]
    public void PauseStopsTimeAndMusicReturnResumesAndMainMenuLeaves()
    {
        Run("press NewGame", "wait 1", "press Pause");
        var music = One<Lose>().GetComponent<AudioSource>();
        float time = Time.time;
        Run("wait 1");
        // While paused, "wait 1" does not advance Time.time, the music stops and one AdjustMenu is
        // active.
        Assert.Equal(time, Time.time);
        Assert.False(music.isPlaying);
        Assert.True(All<AdjustMenu>().Length == 1);
        Run("press Return", "wait 1");
        Assert.True(Time.time > time);
        Assert.True(music.isPlaying);
        Assert.Empty(All<AdjustMenu>());
        Run("press Pause", "press MainMenu");
        Assert.Equal(0, Scene);
    }
}

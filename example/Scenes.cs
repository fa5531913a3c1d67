// What the editor's scenes and prefabs would hold, built in code: prefabs first (assets), then the scenes
// in build order: 0 the menu, 1 and 2 the levels.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Layers become masks as 1 &lt;&lt; layer, so the plant mask is 64 and the tile mask 256.
    /// </summary>
    private const int PlantLayer = 6, ZombieLayer = 7, TileLayer = 8, SunLayer = 9;
    /// <summary>The y of each lawn row: a tile's y less 0.5, where Manager puts plants.</summary>
    private static readonly float[] rows = { 0.5f, -0.5f, -1.5f, -2.5f, -3.5f };
    /// <summary>
    /// These are built before any scene load, so they stay out of the scene's objects and reach it
    /// only through Instantiate; temp is what the manager starts with as its current plant.
    /// </summary>
    private static GameObject temp, sun, zombie;
    private static ZombieType[] types;
    /// <summary>
    /// Each plant prefab with its price, in the order the level's cards are made.
    /// </summary>
    private static readonly List<(GameObject prefab, int price)> cards = new();

    public static void Register()
    {
        // A second call would add the scenes and cards again, so once build settings hold scenes
        // it does nothing.
        if (SceneManager.sceneCountInBuildSettings > 0) return;
        temp = new GameObject("Temp") { tag = "Temp" };
        sun = Make("Sun", layer: SunLayer);
        sun.AddComponent<Sun>();
        Look(sun, "sun");
        Box(sun, 0.8f);

        zombie = Make("Zombie", tag: "Zombie", layer: ZombieLayer);
        var z = zombie.AddComponent<Zombie>();
        z.plantMask = 1 << PlantLayer;
        z.groansClip = new[] { Clip("groan") };
        z.eatClip = Clip("eat");
        zombie.AddComponent<AudioSource>();
        zombie.AddComponent<SpriteRenderer>();
        Box(zombie, 0.8f);
        // The three zombie kinds share speed, range and damage and differ only in health: 10, 28
        // and 65.
        types = new[] { Type("basic", 10), Type("cone", 28), Type("bucket", 65) };

        cards.Add((Shooter("Peashooter", Bullet("Pea", "pea")), 100));
        var flower = Plant("Sunflower", 6);
        var sunFlower = flower.AddComponent<SunFlower>();
        sunFlower.sun = sun;
        // The prefab sits at the origin, so the child's world (0, 0.3) is also its local offset,
        // which Instantiate keeps under each clone.
        sunFlower.sunLocation = Make("SunLocation", 0, 0.3f, flower).transform;
        cards.Add((flower, 50));
        var nut = Plant("WallNut", 72);
        nut.AddComponent<Wallnut>().animator = nut.AddComponent<Animator>();
        cards.Add((nut, 50));
        var cherry = Plant("CherryBomb", 6);
        var boom = cherry.AddComponent<CherryBoom>();
        boom.animator = cherry.AddComponent<Animator>();
        boom.boom = Clip("boom");
        // The blast area is a child tagged Cherry with a 3 by 3 box centred on the plant.
        boom.explode = Make("Explode", 0, 0, cherry, "Cherry");
        Box(boom.explode, 3);
        cards.Add((cherry, 150));
        var potato = Plant("PotatoMine", 6);
        // Setting the growing trigger sends MineReady to the potato's scripts.
        Animate(potato, "growing", "MineReady");
        var mine = Make("Mine", 0, 0, potato, "PotatoMine");
        potato.AddComponent<PotatoMine>().mineExplode = mine;
        mine.AddComponent<AudioSource>();
        var trigger = mine.AddComponent<Mine>();
        trigger.potatoMine = potato;
        trigger.boom = Clip("boom");
        // The box is wider than tall: 1.6 across and 0.8 high.
        Box(mine, 1.6f, 0.8f);
        cards.Add((potato, 25));
        cards.Add((Shooter("SnowPea", Bullet("SnowPea", "frozen pea")), 175));

        // Build order gives index 0 the menu, 1 a level with zombieMax 3 and 2 one with 10; each
        // entry is a builder, so the scene is rebuilt fresh at every load.
        SceneManager.buildSettings.Add(Menu);
        SceneManager.buildSettings.Add(() => Level(3));
        SceneManager.buildSettings.Add(() => Level(10));
    }

    private static void Menu()
    {
        // The button objects carry the names the host's press command looks for: press NewGame
        // calls NewGame on this MenuManager.
        var menu = Make("Menu").AddComponent<MenuManager>();
        Wire("NewGame", menu.NewGame);
        Wire("LoadGame", menu.LoadGame);
        Wire("Quit", menu.Quit);
    }

    private static void Level(int zombieMax)
    {
        var camera = Make("Main Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<CamControl>();
        var tiles = Make("Tiles");
        for (int r = 0; r < 5; r++)
            for (int c = 0; c < 9; c++)
            {
                // Column c and row r give x = c - 3 and y = 1 - r, so the grid runs from (-3, 1)
                // at the top left to (5, -3) at the bottom right.
                var tile = Make("Tile", -3 + c, 1 - r, tiles, layer: TileLayer);
                tile.AddComponent<Tile>();
                tile.AddComponent<SpriteRenderer>().enabled = false;
                Box(tile, 1);
            }
        var manager = Make("GameManager", tag: "GameManager");
        manager.AddComponent<AudioSource>();
        var m = manager.AddComponent<Manager>();
        m.currentPlant = temp;
        m.tiles = tiles.transform;
        m.tileMask = 1 << TileLayer;
        m.suns = 50;
        m.sunText = Make("SunText").AddComponent<TextMeshProUGUI>();
        m.sunMask = 1 << SunLayer;
        m.plantSFX = Clip("plant");
        m.sunClip = Clip("sun");

        // Each card is named after its prefab, so press Peashooter clicks that card; its picture
        // is the sprite Look gave the prefab.
        foreach (var (prefab, price) in cards)
        {
            var card = Make(prefab.name);
            card.AddComponent<Button>();
            var plantCard = card.AddComponent<PlantCard>();
            plantCard.plantObject = prefab;
            plantCard.plantSprite = prefab.GetComponent<SpriteRenderer>().sprite;
            plantCard.icon = card.AddComponent<Image>();
            plantCard.price = price;
            plantCard.priceText = card.AddComponent<TextMeshProUGUI>();
        }
        var shovel = Make("Shovel");
        shovel.AddComponent<Button>();
        var s = shovel.AddComponent<Shovel>();
        s.shovel = Asset<Sprite>("shovel");
        s.plant = 1 << PlantLayer;
        s.tiles = tiles.transform;
        // The field is private, so it is set by reflection, as the editor fills a serialized
        // field; the lookup depends on Shovel keeping this exact field name.
        typeof(Shovel).GetField("cursorTextArray", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(s, new[] { Asset<Texture2D>("shovel") });
        Make("SunSpawn").AddComponent<SunSpawn>().sun = sun;

        var spawn = Make("ZombieSpawn");
        var zs = spawn.AddComponent<ZombieSpawn>();
        // One spawn point per row at x = 9, to the right of the last tile column at x = 5.
        zs.spawnPoint = rows.Select(y => Make("SpawnPoint", 9, y, spawn).transform).ToArray();
        zs.zombie = zombie;
        zs.typeArrays = types;
        // Every kind is given the same probability of 1.
        zs.zombieTypes = types.Select(t => new ZombieTypeProb { type = t, probability = 1 }).ToArray();
        zs.zombieMax = zombieMax;
        zs.progressBar = Make("Progress").AddComponent<Slider>();
        foreach (var y in rows)
        {
            // One mower per row at x = -4.2, to the left of the first tile column at x = -3.
            var mower = Make("LawnMover", -4.2f, y, tag: "LawnMover");
            mower.AddComponent<LawnMover>().lawnClip = Clip("lawnmower");
            mower.AddComponent<AudioSource>();
            Look(mower, "lawnmower");
            Box(mower, 0.8f);
        }
        var house = Make("House", -5.5f, -1.5f);
        // The box is 1 wide and 6 tall around y = -1.5, so it spans y from -4.5 to 1.5 and covers
        // every row from 0.5 down to -3.5.
        Box(house, 1, 6);
        house.AddComponent<AudioSource>();
        var lose = house.AddComponent<Lose>();
        lose.deathAni = house.AddComponent<Animator>();
        lose.loseMusic = Clip("lose");
        lose.scream = Clip("scream");
        lose.theme = Clip("theme");

        var pause = Make("Pause");
        pause.AddComponent<Button>();
        var pauseMenu = Make("PauseMenu");
        var adjust = pause.AddComponent<Adjust>();
        adjust.adjustMenu = pauseMenu;
        adjust.death = house;
        var adjustMenu = pauseMenu.AddComponent<AdjustMenu>();
        adjustMenu.obj = pause;
        // Return and MainMenu are children of PauseMenu, so they are active, and found by press,
        // only while it is.
        Wire("Return", adjustMenu.Return, pauseMenu);
        Wire("MainMenu", adjustMenu.MainMenu, pauseMenu);
    }

    /// <summary>
    /// The sprite name is the lowercased prefab name, so WallNut looks for wallnut.
    /// </summary>
    private static GameObject Plant(string name, float health)
    {
        var plant = Make(name, layer: PlantLayer);
        plant.AddComponent<Plant>().health = health;
        plant.AddComponent<AudioSource>();
        Look(plant, name.ToLower());
        Box(plant, 0.8f);
        return plant;
    }

    private static GameObject Shooter(string name, GameObject bullet)
    {
        var plant = Plant(name, 6);
        var shooter = plant.AddComponent<BasicShooter>();
        shooter.animator = Animate(plant, "shoot", "InstantiateBullet");
        shooter.bullet = bullet;
        shooter.bulletOrigin = Make("BulletOrigin", 0.3f, 0, plant).transform;
        shooter.shootMask = 1 << ZombieLayer;
        shooter.shootSound = new[] { Clip("shoot") };
        return plant;
    }

    private static GameObject Bullet(string tag, string sprite)
    {
        // The name doubles as the tag, so Pea and SnowPea bullets differ by tag.
        var bullet = Make(tag, tag: tag);
        bullet.AddComponent<Pea>().animator = Animate(bullet, "collision", "PeaCollision");
        Look(bullet, sprite);
        Box(bullet, 0.2f);
        return bullet;
    }

    /// <summary>
    /// Sprite names come from the kind, as in cone zombie and cone zombie dead; sprite and
    /// normalSprite are two separate assets with the same name.
    /// </summary>
    private static ZombieType Type(string name, float health) => new ZombieType
    {
        name = name, health = health, speed = 0.25f, range = 0.6f, eatCoolDown = 1, damage = 1, hitClips = new[] { Clip("hit") },
        sprite = Asset<Sprite>(name + " zombie"), normalSprite = Asset<Sprite>(name + " zombie"), deathSprite = Asset<Sprite>(name + " zombie dead"),
    };

    /// <summary>
    /// The position is set before the parent, and the parent setter keeps world position, so x and
    /// y are world coordinates even for children.
    /// </summary>
    private static GameObject Make(string name, float x = 0, float y = 0, GameObject parent = null, string tag = "Untagged", int layer = 0)
    {
        var g = new GameObject(name) { tag = tag, layer = layer };
        g.transform.position = new Vector3(x, y, 0);
        if (parent != null) g.transform.parent = parent.transform;
        return g;
    }

    /// <summary>
    /// A height of 0 or less gives a square, so Box(g, 0.8f) is 0.8 by 0.8.
    /// </summary>
    private static void Box(GameObject g, float width, float height = 0) =>
        g.AddComponent<BoxCollider2D>().size = new Vector2(width, height > 0 ? height : width);

    private static void Look(GameObject g, string sprite) => g.AddComponent<SpriteRenderer>().sprite = Asset<Sprite>(sprite);

    private static Animator Animate(GameObject g, string trigger, string animationEvent)
    {
        var animator = g.AddComponent<Animator>();
        animator.events[trigger] = animationEvent;
        return animator;
    }

    /// <summary>
    /// With a parent, the button shares that object's active state.
    /// </summary>
    private static void Wire(string name, UnityAction call, GameObject parent = null) =>
        Make(name, parent: parent).AddComponent<Button>().onClick.AddListener(call);

    /// <summary>
    /// An asset is a bare object carrying only its name, which is all show prints of sprites, clips
    /// and textures.
    /// </summary>
    private static T Asset<T>(string name) where T : Object, new() => new T { name = name };
    private static AudioClip Clip(string name) => Asset<AudioClip>(name);
}

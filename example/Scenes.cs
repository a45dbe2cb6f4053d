// The Unity editor's part: the two scenes and their prefabs, with the values the inspector holds.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// Index 0 is the splash that Program loads first, and index 1 is the game.
    /// </summary>
    public static void Register()
    {
        Engine.AddScene(0, Splash);
        Engine.AddScene(1, Game);
    }

    static void Splash()
    {
        // The banner is set while Engine.loading holds, so PreLoader's Awake, which Load runs
        // after this builder returns, already sees it.
        Make<PreLoader>("PreLoader").banner = Make<GUITexture>("banner");
    }

    /// <summary>
    /// Objects are made in this order and Engine keeps that order, so Awake, Start and Update reach
    /// Main before Preferences, LevelManager, NGUIManager and the rest.
    /// </summary>
    static void Game()
    {
        Make<Camera>("Main Camera");
        Make<Main>("Main");
        Preferences preferences = Make<Preferences>("Preferences");
        preferences.score = new int[3];
        preferences.truckUnlock = new int[5];

        LevelManager level = Make<LevelManager>("LevelManager");
        GameObject runner = Runner();
        // One runner prefab fills all five slots, so every index refers to the same runner.
        level.players = new[] { runner, runner, runner, runner, runner };
        level.add_clock = Pickup("clock", "Clock", "Clock", 8);
        level.add_powerUp = new List<GameObject> { Pickup("battery", "battery", "battery", 8) };
        // The Enemy is added after Pickup has already made the obstacle a prefab, so it gets no
        // Awake, and its ragDoll prefab carries a Rigidbody, which Engine moves each frame.
        GameObject obstacle = Pickup("obstacle", "zombie", "Enemy", 10);
        obstacle.AddComponent<Enemy>().ragDoll = Prefab<RagDestruction, Rigidbody>("body");
        // Only the first entry's collider is tagged ZombieCoin, which is the tag Bullet reacts to;
        // the obstacle's collider is tagged Enemy.
        level.add_zombie = new List<GameObject> { Pickup("zombie", "zombie", "ZombieCoin", 6), obstacle };
        level.add_coin = Pickup("coin", "coin1", "coin1", 8);
        // Every pattern fills all three lanes, -3, 0 and 3, with each lane holding either enemies
        // or add-ons.
        level.callArray = new[]
        {
            new CallArray { enemy_position = new float[] { 0 }, addcall_position = new float[] { -3, 3 } },
            new CallArray { enemy_position = new float[] { -3, 3 }, addcall_position = new float[] { 0 } },
            new CallArray { enemy_position = new float[] { 3 }, addcall_position = new float[] { -3, 0 } },
        };
        level.enemySpeedMin = 0.8f;
        level.enemySpeedMax = 1.2f;

        NGUIManager ui = Make<NGUIManager>("NGUIManager");
        // Every public GameObject field gets an empty object named after the field, and every
        // GameObject[] field gets five UISprite objects named field0 to field4; Status prints
        // panels by these names, such as mainMenu.
        foreach (FieldInfo field in typeof(NGUIManager).GetFields())
        {
            if (field.FieldType == typeof(GameObject))
            {
                field.SetValue(ui, new GameObject(field.Name));
            }
            else if (field.FieldType == typeof(GameObject[]))
            {
                field.SetValue(ui, Enumerable.Range(0, 5).Select(i => Make<UISprite>(field.Name + i).gameObject).ToArray());
            }
        }
        // These widget fields are not GameObjects, so the reflection loop leaves them null and
        // they are set here.
        ui.fuelBar = Make<UISlider>("fuelBar");
        ui.gameScore_HUD = Make<UILabel>("gameScore_HUD");
        ui.gameScore_gameover = Make<UILabel>("gameScore_gameover");
        ui.totalScore_gameover = Make<UILabel>("totalScore_gameover");
        ui.totalScore_selection = Make<UILabel>("totalScore_selection");

        Make<NextPeerManager>("NextPeerManager");
        SoundManager sound = Make<SoundManager>("SoundManager");
        sound.Menu = sound.gameObject.AddComponent<AudioSource>();
        sound.Level = sound.gameObject.AddComponent<AudioSource>();
        sound.ShootFx = sound.gameObject.AddComponent<AudioSource>();
        sound.ZombieHitFx = sound.gameObject.AddComponent<AudioSource>();
        sound.GasFillUpFx = sound.gameObject.AddComponent<AudioSource>();
        Make<InputManager>("InputManager");
    }

    /// <summary>
    /// The runner: its fire animation, the point bullets leave from, and the collider that picks up.
    /// </summary>
    static GameObject Runner()
    {
        // The runner is tagged Player and made a prefab at the end, so neither it nor its children
        // run in the scene itself.
        GameObject runner = new GameObject("runner") { tag = "Player" };
        Player player = runner.AddComponent<Player>();
        player.CheckTime = 30;
        player.controller = runner.AddComponent<CharacterController>();
        // Children sit at local z offsets: bulletPos is one unit ahead of the runner, and the
        // other children are at its origin.
        player.animationObject = Child(runner, "animation", 0);
        Animation animation = player.animationObject.AddComponent<Animation>();
        // Clip lengths are in seconds; the Animation stub uses them to end a clip or to start a
        // queued one.
        animation.AddClip("walk", 1);
        animation.AddClip("standandfire", 0.5f);
        animation.AddClip("death01", 1);
        animation.AddClip("getStruck", 0.5f);
        player.bulletPos = Child(runner, "bulletPos", 1);
        player.bullet = Prefab<Bullet, Collider>("bullet");
        GameObject scanner = Child(runner, "scanner", 0);
        // The scanner's plain collider, with the default radius of 0.5, is what triggers, and
        // Engine skips pairs under one root, so it never meets the runner's own parts.
        scanner.AddComponent<Collider>();
        scanner.AddComponent<PlayerHitScanner>();
        Engine.MakePrefab(runner);
        return runner;
    }

    /// <summary>
    /// A PowerUp that scrolls toward the player, with a shadow that follows it and a tagged child
    /// collider.
    /// </summary>
    static GameObject Pickup(string name, string tag, string colliderTag, float speed)
    {
        GameObject root = new GameObject(name) { tag = tag };
        PowerUp powerUp = root.AddComponent<PowerUp>();
        powerUp.speedAcceleration = speed;
        powerUp.controller = root.AddComponent<CharacterController>();
        powerUp.Shadow = Child(root, "Shadow", 0);
        powerUp.Shadow.AddComponent<Projetor>().target = root.transform;
        GameObject hit = Child(root, colliderTag, 0);
        hit.tag = colliderTag;
        // A radius of 1 plus the bullet's default of 0.5 makes a hit when the centres come closer
        // than 1.5 units.
        hit.AddComponent<Collider>().radius = 1;
        // MakePrefab runs last, so every child is taken out of the scene along with the root.
        Engine.MakePrefab(root);
        return root;
    }

    /// <summary>
    /// The prefab is built while the scene loads, so AddComponent wakes nothing, and MakePrefab
    /// then keeps Load from waking it.
    /// </summary>
    static GameObject Prefab<TScript, TPart>(string name) where TScript : Component, new() where TPart : Component, new()
    {
        GameObject prefab = new GameObject(name);
        prefab.AddComponent<TScript>();
        prefab.AddComponent<TPart>();
        Engine.MakePrefab(prefab);
        return prefab;
    }

    static GameObject Child(GameObject parent, string name, float z)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.transform.localPosition = new Vector3(0, 0, z);
        return child;
    }

    static T Make<T>(string name) where T : Component, new()
    {
        return new GameObject(name).AddComponent<T>();
    }
}

// The start: plays Unity's part. It builds the game scene as build index 1 and runs one frame for
// each line of standard input, printing the HUD after each.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    const float DeltaTime = 0.5f;
    static Text[] hud;

    public static void Main(string[] args)
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Load(args.FirstOrDefault() ?? "rifle");
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Step(line));
        }
    }

    /// <summary>
    /// Runs one frame from a line of input and returns the HUD as the frame left it. The words are
    /// the buttons held, "gyro X Y Z" the gyro's rotation rate, and the UI buttons Restart and Exit,
    /// pressed at the end of the frame.
    /// </summary>
    public static string Step(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int gyro = Array.IndexOf(words, "gyro");
        Input.gyro.rotationRateUnbiased = gyro < 0 ? Vector3.zero : new Vector3(Word(words, gyro + 1), Word(words, gyro + 2), Word(words, gyro + 3));
        string shown = null;
        Engine.Frame(DeltaTime, words, () =>
        {
            shown = Hud();
            ExitAndRestart buttons = Object.FindObjectOfType<ExitAndRestart>();
            if (words.Contains("Restart")) buttons.Restart();
            if (words.Contains("Exit")) buttons.Exit();
        });
        return shown;
    }

    static float Word(string[] words, int i) =>
        float.TryParse(words.ElementAtOrDefault(i), NumberStyles.Float, CultureInfo.InvariantCulture, out float value) ? value : 0f;

    /// <summary>
    /// Registers the scene with the weapon named (rifle or pistol) as build index 1 and loads it.
    /// </summary>
    public static void Load(string weapon)
    {
        Engine.scenes[1] = () => BuildScene(weapon);
        SceneManager.LoadScene(1);
        Engine.Frame(0f, new string[0]);
    }

    static string Hud() => string.Join(" | ", hud.Select(t => t.text).Where(t => t != "")) +
        " | Zombies: " + GameObject.FindGameObjectsWithTag("Zombies").Length;

    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject o = new GameObject(name);
        o.transform.parent = parent;
        o.transform.position = new Vector3(x, y, z);
        return o;
    }

    static T Add<T>(string name, Transform parent = null) where T : Component, new() => Make(name, parent).AddComponent<T>();

    // Prefabs are kept inactive; their clones start active.
    static GameObject Prefab(string name, string tag = "Untagged")
    {
        GameObject o = Make(name);
        o.tag = tag;
        o.SetActive(false);
        return o;
    }

    public static void BuildScene(string weapon)
    {
        GameObject playerObject = Make("Player");
        Player player = playerObject.AddComponent<Player>();
        playerObject.AddComponent<WeaponManager>();
        player.playServiceManager = playerObject.AddComponent<GooglePlayServiceManager>();
        player.firstPerson = Add<Camera>("FirstPersonCamera", playerObject.transform);
        player.firstPerson.gameObject.tag = "MainCamera";
        player.firstPerson.gameObject.AddComponent<CamGyro>();
        player.weaponCam = Add<Camera>("WeaponCamera", playerObject.transform);
        player.deathCam = Add<Camera>("DeathCamera", playerObject.transform);
        player.scoreText = Add<Text>("ScoreText");
        player.healthText = Add<Text>("HealthText");
        player.killsText = Add<Text>("KillsText");
        player.gameOverText = Add<Text>("GameOverText");

        GameObject gun = Make(weapon, player.firstPerson.transform);
        gun.AddComponent<AudioSource>();
        gun.AddComponent<PlayerAnimator>();
        gun.AddComponent<Animator>();
        Text ammoText = Add<Text>("AmmoText");
        ParticleSystem muzzleFlash = Add<ParticleSystem>("MuzzleFlash", gun.transform);
        ParticleSystem bloodSplatter = Prefab("BloodSplatter").AddComponent<ParticleSystem>();
        if (weapon == "pistol")
        {
            Pistol pistol = gun.AddComponent<Pistol>();
            (pistol.ammoText, pistol.muzzleFlash, pistol.bloodSplatter, pistol.fireDeagle) = (ammoText, muzzleFlash, bloodSplatter, new AudioClip());
            gun.AddComponent<WeaponType>().weaponType = PlayerAnimator.PISTOL;
        }
        else
        {
            Fire fire = gun.AddComponent<Fire>();
            (fire.ammoText, fire.muzzleFlash, fire.bloodSplatter, fire.fireAR) = (ammoText, muzzleFlash, bloodSplatter, new AudioClip());
            fire.weaponType = gun.AddComponent<WeaponType>();
            fire.weaponType.weaponType = PlayerAnimator.AR;
        }
        hud = new[] { player.scoreText, player.healthText, player.killsText, ammoText, player.gameOverText };

        GameObject zombie = Prefab("Zombie", "Zombies");
        zombie.AddComponent<Zombies>();
        zombie.AddComponent<Rigidbody>();
        zombie.AddComponent<Collider>();
        GameObject head = Make("Head", zombie.transform, 0, 0.8f, 0);
        head.tag = "Head";
        head.AddComponent<Collider>().radius = 0.3f;

        GameObject manager = Make("GameManager");
        WaveSpawner spawner = manager.AddComponent<WaveSpawner>();
        manager.AddComponent<ExitAndRestart>();
        spawner.zombie = zombie;
        spawner.waves = new[]
        {
            new WaveSpawner.Wave { name = "Wave 1", count = 2, rate = 1f },
            new WaveSpawner.Wave { name = "Wave 2", count = 4, rate = 1f },
        };
        // Ahead of the camera, which looks along z.
        spawner.spawnPoints = new[] { Make("SpawnPoint", null, 0, 0, 10).transform, Make("SpawnPoint", null, 0, 0, 14).transform };

        // Off to the right and to the left, reached by turning with the gyro.
        Make("PowerUp", null, 10, 0, 0).AddComponent<Collider>().gameObject.tag = "PowerUp";
        Make("WeaponPickup", null, -10, 0, 0).AddComponent<Collider>().gameObject.tag = "Weapon";
    }
}

/*
 * xUnit tests that play whole frames through Program.Step and then check the game's static
 * counters, the objects found by tag, the HUD string Step returns and the records kept by the Play
 * Games stub. Parallel runs are turned off because Engine's object list, Input,
 * PlayGamesPlatform.Instance and the game's statics are single shared copies, so two tests at once
 * would run each other's frames. Begin brings the scene to a fresh state, FirstZombie waits out
 * the first wave's countdown, and Count tells apart objects that share a tag by their name.
 */
using System;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds scene 1 through the example and drives it one input line a frame. The game's
// statics are shared, so each starts behind the game's own Restart.
public class JobTests
{
    static readonly PlayGamesPlatform playGames = PlayGamesPlatform.Instance;

    static void Begin(string weapon = "rifle")
    {
        Program.Load(weapon);
        Program.Step("Restart");
        Program.Step("");
        // These statics and the Play Games records live outside the scene, so rebuilding scene 1
        // leaves them as the last test left them.
        Fire.reloading = Pistol.reloading = false;
        playGames.scores.Clear();
        playGames.achievements.Clear();
    }

    static Zombies FirstZombie()
    {
        // The wave countdown is timeBetweenWaves, 5 s, which is about ten 0.5 s frames; the 20
        // frames only bound the wait.
        for (int i = 0; i < 20 && GameObject.FindGameObjectWithTag("Zombies") == null; i++) Program.Step("");
        return GameObject.FindGameObjectWithTag("Zombies").GetComponent<Zombies>();
    }

    static int Count(string tag, string name) => GameObject.FindGameObjectsWithTag(tag).Count(o => o.name == name);

    [Fact]
    public void RifleShotHitsTheZombieAtTheCentreForTheDamageRolledOnce()
    {
        Begin();
        Zombies zombie = FirstZombie();
        Program.Step("Fire1");
        // The damage is not known ahead, so it is read from the first shot and the second must
        // take exactly as much again.
        float damage = 100f - zombie.health;
        Assert.InRange(damage, 25f, 99f);
        Assert.Equal(29, Fire.ammo);
        Assert.True(Fire.Instance.muzzleFlash.isPlaying);
        Assert.True(Fire.Instance.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(1, Count("Untagged", "BloodSplatter"));
        // The shot adds to the zombie's velocity along the camera's forward, which is +z toward
        // the spawn points.
        Assert.True(zombie.GetComponent<Rigidbody>().velocity.z > 0);
        Program.Step("Fire1");
        Assert.Equal(100f - 2 * damage, zombie.health, 3);
    }

    [Fact]
    public void HeadshotCountsOnceAndTurnsTheHeadOff()
    {
        Begin();
        Zombies zombie = FirstZombie();
        // The head sits 0.8 above the zombie's centre, so Atan2 gives its elevation in radians;
        // the gyro gives a rate, so dividing by the 0.5 s frame turns the camera by exactly that
        // angle in one frame.
        float pitch = MathF.Atan2(0.8f, zombie.transform.position.z) / 0.5f;
        Program.Step($"Fire1 gyro {pitch} 0 0");
        Assert.Equal(1, Player.headShots);
        Assert.False(GameObject.FindGameObjectWithTag("Head").GetComponent<Collider>().enabled);
        Program.Step("Fire1");
        Assert.Equal(1, Player.headShots);
        // With the head's collider off, the pitched ray passes about 0.8 above the body's centre,
        // outside its 0.5 radius, so the second shot hits nothing and the headshot itself took no
        // health.
        Assert.Equal(100f, zombie.health);
    }

    [Fact]
    public void RifleReloadsOnItsOwnWhenEmpty()
    {
        Begin();
        Fire.ammo = 1;
        Program.Step("Fire1");
        // The one round left is fired, the magazine is empty, and the reload happens in the same
        // frame.
        Assert.Equal((30, 9, true), (Fire.ammo, Fire.mags, Fire.reloading));
        Assert.Contains("30 / Mags: 9", Program.Step(""));
    }

    [Fact]
    public void ReloadButtonOnlyWhenNotFullAndWithMagsLeftAndItBlocksFire()
    {
        Begin();
        Program.Step("Reload");
        // A full magazine makes Reload do nothing.
        Assert.Equal((30, 10, false), (Fire.ammo, Fire.mags, Fire.reloading));
        Program.Step("Fire1");
        Program.Step("Reload");
        Assert.Equal((30, 9, true), (Fire.ammo, Fire.mags, Fire.reloading));
        // The frame after a reload fires nothing; the next Fire1 frame fires again.
        Program.Step("Fire1");
        Assert.Equal(30, Fire.ammo);
        Program.Step("Fire1");
        Assert.Equal(29, Fire.ammo);
        Fire.mags = 0;
        Fire.ammo = 0;
        Program.Step("Reload");
        Assert.Equal((0, 0, false), (Fire.ammo, Fire.mags, Fire.reloading));
    }

    [Fact]
    public void PistolShootsTenDamageOnceASecondAndReloads()
    {
        Begin("pistol");
        FirstZombie();
        // The nearest zombie takes the shot.
        Func<float> damage = () => GameObject.FindGameObjectsWithTag("Zombies").Sum(z => 100f - z.GetComponent<Zombies>().health);
        // Holding Fire1 over three 0.5 s frames gives shots on the first and third only, which is
        // one shot a second.
        Program.Step("Fire1");
        Assert.Equal((10f, 6), (damage(), Pistol.ammo));
        Program.Step("Fire1");
        Assert.Equal((10f, 6), (damage(), Pistol.ammo));
        Program.Step("Fire1");
        Assert.Equal((20f, 5), (damage(), Pistol.ammo));
        Program.Step("Reload");
        Assert.Equal((7, 9), (Pistol.ammo, Pistol.mags));
    }

    [Fact]
    public void PistolShotAtThePowerUpDestroysAZombieAndThePowerUp()
    {
        Begin("pistol");
        FirstZombie();
        int zombies = GameObject.FindGameObjectsWithTag("Zombies").Length;
        // A yaw rate of -π rad/s over 0.5 s turns the player 90 degrees to the right, toward the
        // PowerUp at x 10.
        Program.Step($"Fire1 gyro 0 {-MathF.PI} 0");
        Assert.Equal(zombies - 1, GameObject.FindGameObjectsWithTag("Zombies").Length);
        Assert.Null(GameObject.FindGameObjectWithTag("PowerUp"));
    }

    [Fact]
    public void PistolShotAtTheWeaponPicksItUpAndHidesIt()
    {
        Begin("pistol");
        GameObject weapon = GameObject.FindGameObjectWithTag("Weapon");
        // A yaw rate of +π turns 90 degrees to the left, toward the WeaponPickup at x -10.
        Program.Step($"Fire1 gyro 0 {MathF.PI} 0");
        Assert.Equal(new[] { weapon }, UnityEngine.Object.FindObjectOfType<WeaponManager>().Weapons);
        Assert.False(weapon.activeSelf);
    }

    [Fact]
    public void WavesCountDownSpawnWaitUntilClearedAndAdvance()
    {
        Begin();
        WaveSpawner spawner = UnityEngine.Object.FindObjectOfType<WaveSpawner>();
        Assert.Equal(WaveSpawner.SPAWN_STATE.COUNTING, spawner.state);
        FirstZombie();
        // Wave 1 has two zombies at rate 1, so the second comes 1 s, two frames, after the first
        // and the spawner then waits.
        for (int i = 0; i < 3; i++) Program.Step("");
        Assert.Equal((2, WaveSpawner.SPAWN_STATE.WAITING), (GameObject.FindGameObjectsWithTag("Zombies").Length, spawner.state));
        GameObject.FindGameObjectWithTag("Zombies").GetComponent<Zombies>().health = 0;
        // A zombie at zero health destroys itself in its own Update, and the destroy only lands at
        // the end of that frame, so a second frame is needed before the spawner can see the
        // change.
        Program.Step("");
        Program.Step("");
        // One zombie is still alive, so the spawner still waits on the first wave.
        Assert.Equal((spawner.waves[0], WaveSpawner.SPAWN_STATE.WAITING), (spawner.wave, spawner.state));
        GameObject.FindGameObjectWithTag("Zombies").GetComponent<Zombies>().health = 0;
        Program.Step("");
        Program.Step("");
        // With none left the spawner moves to the second wave and starts counting again.
        Assert.Equal((spawner.waves[1], WaveSpawner.SPAWN_STATE.COUNTING), (spawner.wave, spawner.state));
        // The countdown needs about nine more frames, and wave 2's four zombies two frames apart
        // need seven more, so all four are out within the 20.
        for (int i = 0; i < 20; i++) Program.Step("");
        Assert.Equal(4, GameObject.FindGameObjectsWithTag("Zombies").Length);
    }

    [Fact]
    public void ZombiesWalkToThePlayerBiteAndDieAtZeroHealth()
    {
        Begin();
        Zombies zombie = FirstZombie();
        // The spawn points are at z 10 and 14 with the player at the origin, so this is the
        // zombie's distance.
        float distance = zombie.transform.position.z;
        Program.Step("");
        Assert.True(zombie.transform.position.z < distance);
        // At 1.5 units a second a zombie covers 0.75 a frame and reaches the 1.5 reach from z 14
        // in about 17 frames; after 1 s, two frames, in reach it bites for 10.
        for (int i = 0; i < 30 && Player.health == 100f; i++) Program.Step("");
        Assert.Equal(90f, Player.health);
        zombie.health = 0;
        Program.Step("");
        Assert.Equal((1, 10), (Player.bodyCount, Player.score));
        Assert.DoesNotContain(zombie.gameObject, GameObject.FindGameObjectsWithTag("Zombies"));
    }

    [Fact]
    public void HudShowsScoreHealthKillsAndAmmo()
    {
        Begin();
        Player.score = 40;
        // The game-over text is still empty, so Hud leaves it out, and no zombie has spawned yet
        // during the countdown.
        Assert.Equal("Score: 40 | Health: 100 | Kills: 0 | 30 / Mags: 10 | Zombies: 0", Program.Step(""));
    }

    [Fact]
    public void DeathShowsTheGameOverTextSwitchesToTheDeathCamAndReportsScores()
    {
        Begin();
        Player.score = 30;
        Player.headShots = 2;
        Player.health = 0;
        Assert.Contains("You're zombie food!", Program.Step(""));
        Player player = Player.Instance;
        Assert.Equal((false, false, true), (player.firstPerson.enabled, player.weaponCam.enabled, player.deathCam.enabled));
        Assert.Equal(30, playGames.scores["LEADERBOARD_SCORE_ID"]);
        Assert.Equal(2, playGames.scores["LEADERBOARD_HEADSHOTS_ID"]);
        for (int i = 0; i < 5; i++) Program.Step("");
        // The message is still there on the seventh frame after death and gone by the eighth.
        Assert.Contains("zombie food", Program.Step(""));
        Assert.DoesNotContain("zombie food", Program.Step(""));
    }

    [Fact]
    public void LeaderboardsAndAchievementsAreNotReportedWhileSignedOut()
    {
        Begin();
        playGames.SignOut();
        Player.bodyCount = 1;
        Player.health = 0;
        Program.Step("");
        // The stub records scores and achievements only while signed in, so nothing is kept
        // although the death and the first kill would report.
        Assert.Empty(playGames.scores);
        Assert.Empty(playGames.achievements);
    }

    [Fact]
    public void AchievementsReportOnTheirExactCounts()
    {
        Begin();
        Player.bodyCount = 1;
        Player.headShots = 5;
        Program.Step("");
        Player.bodyCount = 6;
        Player.headShots = 16;
        Program.Step("");
        // Achievements are kept in a HashSet, which has no order, so they are sorted before
        // comparing.
        Assert.Equal(new[] { "ACHIEVEMENT_BEHEADER_ID", "ACHIEVEMENT_FIRST_BLOOD_ID" }, playGames.achievements.OrderBy(a => a));
    }

    [Fact]
    public void RestartReloadsSceneOneWithEverythingReset()
    {
        Begin();
        FirstZombie();
        Program.Step("Fire1");
        Player.health = 0;
        Player.headShots = 3;
        Program.Step("Restart");
        // The HUD is back to the values of a fresh scene although the shot, the death and the
        // headshots happened before Restart.
        Assert.Equal("Score: 0 | Health: 100 | Kills: 0 | 30 / Mags: 10 | Zombies: 0", Program.Step(""));
        Assert.Equal((0, 30, 10), (Player.headShots, Fire.ammo, Fire.mags));
        WaveSpawner spawner = UnityEngine.Object.FindObjectOfType<WaveSpawner>();
        Assert.Equal((spawner.waves[0], WaveSpawner.SPAWN_STATE.COUNTING), (spawner.wave, spawner.state));
        Assert.Equal((true, false), (Player.Instance.firstPerson.enabled, Player.Instance.deathCam.enabled));
    }

    [Fact]
    public void ExitQuitsTheGame()
    {
        Begin();
        bool quit = false;
        // A named delegate so it can be removed again; quitting is static and would otherwise keep
        // this handler after the test.
        Action quitting = () => quit = true;
        Application.quitting += quitting;
        Program.Step("Exit");
        Application.quitting -= quitting;
        Assert.True(quit);
    }

    [Fact]
    public void GyroTurnsTheParentAndPitchesTheCamera()
    {
        Begin();
        Transform camera = Camera.main.transform;
        // Radians a second over a 0.5 s frame: 30 degrees up and 90 to the right.
        Program.Step($"gyro {MathF.PI / 3} {-MathF.PI} 0");
        Assert.Equal(1f, camera.parent.forward.x, 3);
        // The camera's forward is pitched 30 degrees up, so its y is sin 30 degrees, 0.5, and its
        // level part now points along x, leaving z at zero.
        Assert.Equal(0.5f, camera.forward.y, 3);
        Assert.Equal(0f, camera.forward.z, 3);
    }

    [Fact]
    public void AnimatorGetsTheWeaponAndFireFlagsEveryFrame()
    {
        Begin();
        Animator animator = Fire.Instance.GetComponent<Animator>();
        Assert.Equal(PlayerAnimator.AR, animator.GetInteger("WeaponType_int"));
        Fire.ammo = 1;
        Program.Step("Fire1");
        Program.Step("");
        // These flags are checked one frame after the empty magazine's reload and are clear again
        // two frames later.
        Assert.Equal((true, true, true), (animator.GetBool("Reload_b"), animator.GetBool("FullAuto_b"), animator.GetBool("Shoot_b")));
        Program.Step("");
        Program.Step("");
        Assert.Equal((false, false, false), (animator.GetBool("Reload_b"), animator.GetBool("FullAuto_b"), animator.GetBool("Shoot_b")));
        Assert.Equal(PlayerAnimator.NORMAL, animator.GetInteger("Animation_int"));
    }
}

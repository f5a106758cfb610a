using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BasicScriptTests : EngineTest
{
    [Fact]
    public void AssignTagToChildren_TagsEveryChild()
    {
        var parent = Make("Trees");
        parent.AddComponent<AssignTagToChildren>().newTag = "Tree";
        var children = new[] { Make("Oak"), Make("Pine") };
        foreach (var child in children) child.transform.SetParent(parent.transform);

        // Both children are parented before this frame runs, so the script already finds them.
        Engine.Step(0.02f);

        Assert.All(children, child => Assert.Equal("Tree", child.tag));
    }

    [Fact]
    public void BlinkingLight_FollowsTheSine()
    {
        var lamp = Make("Neon");
        var light = lamp.AddComponent<Light>();
        var blinking = lamp.AddComponent<BlinkingLight>();
        blinking.flickerSpeed = 3f;

        for (var frame = 0; frame < 20; frame++)
        {
            Engine.Step(0.05f);
            // The expected value is rebuilt from Time.time after the step, so the script must use
            // that same time. At 0.05 s, sin(0.15) ≈ 0.1494 gives (1.1494)/2 ≈ 0.5747 and 0.2 +
            // 0.8 × 0.5747 ≈ 0.6598, compared to four decimal places.
            Assert.Equal(Mathf.Lerp(0.2f, 1f, (Mathf.Sin(Time.time * 3f) + 1f) / 2f), light.intensity, 4);
        }
    }

    /// <summary>
    /// The points become the path's children in argument order.
    /// </summary>
    static GameObject Path(params Vector3[] points)
    {
        var path = Make("Path");
        path.AddComponent<Waypoints>();
        foreach (var point in points) Make("Point", point).transform.SetParent(path.transform);
        return path;
    }

    [Fact]
    public void CarFollower_DrivesToEachWaypointFacingIt_ThenStartsAgain()
    {
        var car = Make("Car").AddComponent<CarFollower>();
        car.path = Path(new Vector3(0, 0, 10), new Vector3(10, 0, 10)).GetComponent<Waypoints>();
        car.rotationSpeed = 100f;
        car.stoppingDistance = 0f;

        // The checks trace 5 units per second. The car is halfway to (0,0,10) at 1 s and reaches
        // it at 2 s. It is halfway to (10,0,10) at 3 s, facing +x, and reaches it at 4 s. Then it
        // heads back to the first point, so at 5 s it is at (5,0,10) again but facing -x.
        Engine.Run(1f);
        Near(new Vector3(0, 0, 5), car.transform.position);
        Near(Vector3.forward, car.transform.forward);
        Engine.Run(2f);
        Near(new Vector3(5, 0, 10), car.transform.position);
        Near(Vector3.right, car.transform.forward);
        Engine.Run(2f);
        Near(new Vector3(5, 0, 10), car.transform.position);
        Near(-Vector3.right, car.transform.forward);
    }

    [Fact]
    public void CarFollowerReverse_FacesAwayFromTheWaypoint()
    {
        var car = Make("Car").AddComponent<CarFollowerReverse>();
        car.path = Path(new Vector3(0, 0, 10)).GetComponent<Waypoints>();
        car.rotationSpeed = 100f;

        // The car covers the same 5 units in 1 s as the forward follower, but it ends with its
        // forward pointing along -z, away from its target.
        Engine.Run(1f);

        Near(new Vector3(0, 0, 5), car.transform.position);
        Near(-Vector3.forward, car.transform.forward);
    }

    static GameObject EnemyPrefab() => Engine.Prefab(Make("Enemy", default, "Enemy").AddComponent<Enemy>().gameObject);

    [Fact]
    public void EnemyManager_PoolsInactiveCopies_SpawnsAndDespawns()
    {
        var manager = Make("Manager").AddComponent<EnemyManager>();
        manager.enemyPrefab = EnemyPrefab();
        manager.poolSize = 2;
        Engine.Step(0.02f);
        // An empty result shows that neither the prefab nor the pooled copies count as live
        // enemies before a spawn.
        Assert.Empty(Object.FindObjectsOfType<Enemy>());

        // Three spawns but a pool of 2: the third finds no free copy, so the copy at index 1 holds
        // the second spawn's (1,0,0).
        for (var i = 0; i < 3; i++) manager.SpawnEnemy(new Vector3(i, 0, 0));
        var spawned = Object.FindObjectsOfType<Enemy>();
        Assert.Equal(2, spawned.Length);
        Assert.Equal(new Vector3(1, 0, 0), spawned[1].transform.position);

        manager.DespawnEnemy(spawned[0].gameObject);
        Assert.Single(Object.FindObjectsOfType<Enemy>());
        // The freed copy spawned[0] is reused, moved to (7,0,0) and reactivated.
        manager.SpawnEnemy(new Vector3(7, 0, 0));
        Assert.Equal(new Vector3(7, 0, 0), spawned[0].transform.position);
        Assert.True(spawned[0].gameObject.activeSelf);
    }

    [Fact]
    public void EnemySpawner_SpawnsAliveEnemies_AndDespawnsOnlyLiveOnes()
    {
        var spawner = Make("Spawner").AddComponent<EnemySpawner>();
        spawner.enemyPrefab = EnemyPrefab();
        // Marking the prefab dead lets the checks show that each spawned copy comes out alive.
        spawner.enemyPrefab.GetComponent<Enemy>().isNowDead = true;
        spawner.maxEnemies = 2;
        Engine.Step(0.02f);

        spawner.SpawnEnemy(new Vector3(0, 0, 4));
        spawner.SpawnEnemy(new Vector3(0, 0, 8));
        spawner.SpawnEnemy(new Vector3(0, 0, 12));
        var enemies = Object.FindObjectsOfType<Enemy>();
        Assert.Equal(2, enemies.Length);
        Assert.All(enemies, enemy => Assert.False(enemy.isNowDead));

        // Only the live enemy is deactivated; the one marked dead stays active.
        enemies[0].isNowDead = true;
        spawner.DespawnEnemy(enemies[0].gameObject);
        spawner.DespawnEnemy(enemies[1].gameObject);
        Assert.True(enemies[0].gameObject.activeSelf);
        Assert.False(enemies[1].gameObject.activeSelf);
    }

    [Fact]
    public void MainMenu_PlayGame_LoadsSceneOne()
    {
        var loaded = -1;
        // The handler is added first so that the load, made during the next frame, is recorded.
        SceneManager.sceneLoaded += (scene, mode) => loaded = scene.buildIndex;
        Make("Menu").AddComponent<MainMenu>().PlayGame();

        Engine.Step(0.02f);

        Assert.Equal(1, loaded);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Empty(Object.FindObjectsOfType<MainMenu>());
    }

    [Fact]
    public void MouseComponent_LocksCursor_PitchesWithinLimits_AndTurnsTheBody()
    {
        var body = Make("Body");
        var mouse = Make("Camera").AddComponent<MouseComponent>();
        mouse.playerBody = body.transform;
        Input.axes["Mouse X"] = 9f;
        // A Mouse Y far past any limit tests the clamp: the camera pitches to straight down and no
        // further.
        Input.axes["Mouse Y"] = -1000f;

        Engine.Step(0.1f);

        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Near(Vector3.down, mouse.transform.forward);
        // Mouse X turns the body, not the camera, a quarter turn this frame, taking its forward
        // from +z to +x.
        Near(Vector3.right, body.transform.forward);
    }

    [Fact]
    public void PlayRandomSound_PlaysOneOfTheClipsEveryDelay()
    {
        var player = Make("Radio").AddComponent<PlayRandomSound>();
        player.randomSound = player.gameObject.AddComponent<AudioSource>();
        player.audioSources = new[] { new AudioClip(), new AudioClip() };
        player.clipDelay = 1;

        Engine.Run(0.9f);
        Assert.False(player.randomSound.isPlaying);
        Engine.Run(0.2f);
        Assert.True(player.randomSound.isPlaying);
        Assert.Contains(player.randomSound.clip, player.audioSources);

        // Clearing the clip and waiting another delay shows a clip is picked again, not only once.
        player.randomSound.clip = null;
        Engine.Run(1f);
        Assert.Contains(player.randomSound.clip, player.audioSources);
    }

    [Fact]
    public void ExternalLinks_OpensThePrivacyPolicy()
    {
        var links = Make("Links").AddComponent<ExternalLinks>();

        var log = Log(links.OpenPrivacyPolicy);

        Assert.Contains("OpenURL: https://privacy-policy.example/", log);
    }
}

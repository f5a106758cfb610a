// The start: does the engine's part. It builds the two scenes in code, presses Play on the main menu,
// walks the player through the spawn zone to the end, punching when an enemy is close, and prints the log.
using AK.Wwise;
using Cinemachine;
using PolyStang;
using StarterAssets;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

static class Program
{
    static void Main()
    {
        Engine.Start();
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            Debug.Log("== scene " + scene.buildIndex + " loaded");
            if (scene.buildIndex == 0) BuildMenu();
            else BuildGame();
        };
        SceneManager.LoadScene(0);
        Engine.Step(0.02f);
        Object.FindObjectOfType<ExternalLinks>().OpenPrivacyPolicy();
        Object.FindObjectOfType<MainMenu>().PlayGame();
        Engine.Step(0.02f);

        var player = GameObject.FindWithTag("Player");
        var punch = player.GetComponent<ThirdPersonController>();
        var winnerText = Object.FindObjectOfType<GameEndTrigger>().winnerText;
        var shown = false;
        for (var frame = 0; frame < 3000 && Time.timeScale > 0f; frame++)
        {
            var enemy = System.Array.Find(Object.FindObjectsOfType<Enemy>(), e => !e.IsDead() && Vector3.Distance(e.transform.position, player.transform.position) < 2.5f);
            punch.IsPunchPressed = enemy != null && Time.time % 1f < 0.5f;
            if (enemy == null) player.GetComponent<CharacterController>().Move(Vector3.forward * 2f * 0.02f);
            if (frame % 25 == 0) player.SendMessage("OnFootstep", new AnimationEvent { animatorClipInfo = new AnimatorClipInfo { weight = 1f } });
            Engine.Step(0.02f);
            if (winnerText.activeSelf && !shown) Debug.Log($"== winner text shown at {Time.time:F1} s");
            shown |= winnerText.activeSelf;
        }
        Debug.Log($"== menu shown: {Object.FindObjectOfType<MenuController>().menuPanel.activeSelf}, time scale {Time.timeScale}, cursor {Cursor.lockState}");
        Debug.Log("== sounds posted: " + string.Join(", ", System.Linq.Enumerable.Distinct(System.Linq.Enumerable.Select(AkUnitySoundEngine.playing.Values, s => s.eventName))));
        Debug.Log("== surface: " + AkUnitySoundEngine.switches[(player, "Surface")]);
    }

    static GameObject Make(string name, Vector3 position, string tag = "Untagged")
    {
        var made = new GameObject(name) { tag = tag };
        made.transform.position = position;
        return made;
    }

    static BoxCollider Box(GameObject owner, Vector3 size, bool isTrigger = false)
    {
        var box = owner.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = isTrigger;
        return box;
    }

    static void BuildMenu()
    {
        var menu = Make("Main Menu", Vector3.zero);
        menu.AddComponent<MainMenu>();
        menu.AddComponent<ExternalLinks>();
    }

    static void BuildGame()
    {
        Box(Make("Ground", new Vector3(0, -0.5f, 25), "Concrete"), new Vector3(20, 1, 60));
        var controller = new RuntimeAnimatorController { name = "EnemyController" };

        var player = Make("Player", new Vector3(0, 1, 0), "Player");
        player.AddComponent<PlayerHealth>().heartbeatSound = new AK.Wwise.Event { Name = "Play_Heartbeat" };
        player.AddComponent<PlayerCombat>();
        var collision = player.AddComponent<PlayerCollision>();
        collision.CooldownTime = 1f;
        collision.DamageFromCars = 20;
        player.AddComponent<PlayerSounds>();
        var footsteps = player.AddComponent<FootstepSound>();
        footsteps.footstepEvent = new AK.Wwise.Event { Name = "Play_Footstep" };
        footsteps.concreteSwitch = new Switch { GroupName = "Surface", Name = "Concrete" };
        footsteps.metalSwitch = new Switch { GroupName = "Surface", Name = "Metal" };
        player.AddComponent<PushPhysics>();
        player.AddComponent<CharacterController>();
        player.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { name = "PlayerController" };
        player.AddComponent<ThirdPersonController>();
        player.AddComponent<StarterAssetsInputs>();
        player.AddComponent<PlayerInput>();
        player.AddComponent<AudioSource>();

        var enemy = Make("Enemy", Vector3.zero, "Enemy");
        enemy.AddComponent<Enemy>();
        enemy.AddComponent<EnemyAI>();
        enemy.AddComponent<EnemyCollision>();
        enemy.AddComponent<NavMeshAgent>();
        enemy.AddComponent<Animator>().runtimeAnimatorController = controller;
        enemy.AddComponent<Rigidbody>().isKinematic = true;
        Box(enemy, new Vector3(1, 2, 1));
        var spawner = Make("Enemy Spawner", new Vector3(0, 1, 30)).AddComponent<EnemySpawner>();
        spawner.enemyPrefab = Engine.Prefab(enemy);
        spawner.maxEnemies = 3;

        var zone = Make("Spawn Zone", new Vector3(0, 1, 10));
        Box(zone, new Vector3(6, 2, 2), true);
        zone.AddComponent<SpawnZone>().spawnPoint = Make("Spawn Point", new Vector3(0, 1, 15)).transform;

        var car = Make("Car", new Vector3(5, 1, 5), "PolyStang");
        Box(car, new Vector3(2, 1.5f, 4));
        car.AddComponent<Rigidbody>().isKinematic = true;
        car.AddComponent<AudioSource>();
        car.AddComponent<CarSounds>();
        var seat = car.AddComponent<GettingInAndOutOfCars>();
        seat.thirdPersonController = player;
        seat.car = car;
        seat.CarControllerG = car.AddComponent<MonoBehaviour>();
        seat.EngineSmoke = Make("Engine Smoke", car.transform.position);
        seat.thirdPersonCamera = Make("Third Person Camera", Vector3.zero).AddComponent<CinemachineVirtualCamera>();
        seat.carCamera = Make("Car Camera", Vector3.zero).AddComponent<CinemachineVirtualCamera>();

        var end = Make("Game End", new Vector3(0, 1, 40));
        Box(end, new Vector3(6, 2, 2), true);
        var trigger = end.AddComponent<GameEndTrigger>();
        trigger.winnerText = Make("Winner Text", Vector3.zero);
        trigger.endSound = new AudioClip { name = "EndSound" };

        var panel = Make("Menu Panel", Vector3.zero);
        panel.SetActive(false);
        Make("Menu", Vector3.zero).AddComponent<MenuController>().menuPanel = panel;
        Make("Music", Vector3.zero).AddComponent<MusicManager>().playMusicEvent = new AK.Wwise.Event { Name = "Play_Music" };
    }
}

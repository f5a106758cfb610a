/*
 * Drives the character scripts through the engine's frame loop: enemy AI, the two follower chases,
 * enemy and player health, and the car seat swap. Each test builds its objects with the EngineTest
 * helpers, then advances time with Engine.Step for one frame or Engine.Run for a span, so every
 * assertion depends on those exact durations. Player health is read back through the PlayerHealth
 * RTPC the sound engine records for the player. Attack and death counts come from Log and Count
 * over console output.
 */
using Cinemachine;
using PolyStang;
using StarterAssets;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using Xunit;

public class CharacterTests : EngineTest
{
    /// <summary>
    /// The tests read the player's health only as this value, keyed by the player object and the
    /// RTPC name.
    /// </summary>
    static float HealthHeard(GameObject player) => AkUnitySoundEngine.rtpcs[(player, "PlayerHealth")];

    [Fact]
    public void EnemyAI_IdlesOutOfRange_ChasesInRange_AndAttacksOncePerCooldown()
    {
        var player = MakePlayer();
        var enemy = MakeEnemy("Enemy", new Vector3(0, 0, 10));
        var animator = enemy.GetComponent<Animator>();
        // One frame lets the enemy start. With the player at the origin and the enemy 10 units
        // away, it must be idle with its agent stopped, so 10 lies outside its detection range.
        Engine.Step(0.02f);
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Idle") && enemy.GetComponent<NavMeshAgent>().isStopped);

        enemy.transform.position = new Vector3(0, 0, 4);
        Engine.Run(1f);
        Assert.True(animator.GetBool("isChase"));
        // After a second of chasing from z=4, the enemy has closed to about 1.5 (checked to one
        // decimal place) and stops short of the player.
        Assert.Equal(1.5f, enemy.transform.position.z, 1);

        // Two attack lines in 3.2 s, with health falling from 100 to 80, mean each attack deals
        // 10. The cooldown also allows a second attack but not a third in that window.
        var log = Log(() => Engine.Run(3.2f));
        Assert.Equal(2, Count(log, "Enemy attacks the player!"));
        Assert.Equal(80f, HealthHeard(player));
        Assert.True(animator.GetBool("isAttack"));
    }

    [Fact]
    public void EnemyAI_HoldsBackWhilePunched_PausesAfterAHit_AndStopsWhenThePlayerIsDead()
    {
        var player = MakePlayer();
        var punch = player.GetComponent<ThirdPersonController>();
        punch.IsPunchPressed = true;
        var enemy = MakeEnemy("Enemy", new Vector3(0, 0, 1));
        var ai = enemy.GetComponent<EnemyAI>();
        // With the punch held and the enemy only 1 unit away, three seconds pass with no attack
        // logged: the enemy holds back while being punched.
        Assert.DoesNotContain("attacks", Log(() => Engine.Run(3f)));

        punch.IsPunchPressed = false;
        enemy.transform.position = new Vector3(0, 0, 4);
        // PauseChase freezes the enemy. It is still at z=4 after 1.4 s and moving toward the
        // player by 1.6 s, so the pause ends between those two times.
        ai.PauseChase();
        Engine.Run(1.4f);
        Assert.Equal(4f, enemy.transform.position.z);
        Engine.Run(0.2f);
        Assert.True(enemy.transform.position.z < 4f);

        // 100 damage empties a full health bar. One frame later the enemy has stopped its agent
        // and cleared its chase flag.
        player.GetComponent<PlayerHealth>().TakeDamage(100);
        Engine.Step(0.02f);
        Assert.True(enemy.GetComponent<NavMeshAgent>().isStopped && !enemy.GetComponent<Animator>().GetBool("isChase"));
    }

    [Fact]
    public void EnemyAI_KilledWhilePausedByAHit_StaysWhereItDied()
    {
        MakePlayer();
        var enemy = MakeEnemy("Enemy", new Vector3(0, 0, 4));
        // The 0.2 s run gets the enemy chasing first. The 50 damage then counts both as a hit that
        // pauses the chase and as a killing blow. The enemy must not resume moving from where it
        // died.
        Engine.Run(0.2f);
        enemy.TakeDamage(50, default);
        var died = enemy.transform.position;
        Engine.Run(2f);
        Assert.Equal(died, enemy.transform.position);
    }

    [Fact]
    public void EnemyChaseA_HeadsForThePlayer_ChasingOnlyBeyondTheStoppingDistance()
    {
        var player = Make("Player");
        var enemy = Make("Enemy", new Vector3(0, 0, 5));
        enemy.AddComponent<NavMeshAgent>().stoppingDistance = 2f;
        var animator = enemy.AddComponent<Animator>();
        // EnemyChaseA needs only an agent, an animator and its non-public player field, which
        // Inspector sets by reflection.
        Inspector(enemy.AddComponent<EnemyChaseA>(), "player", player);

        Engine.Run(0.5f);
        // Half a second in, 5 units away and beyond the 2-unit stopping distance, the Chase flag
        // is on and the enemy has moved closer.
        Assert.True(animator.GetBool("Chase"));
        Assert.True(enemy.transform.position.z < 5f);
        Engine.Run(1f);
        Assert.False(animator.GetBool("Chase"));
        // By 1.5 s the enemy has stopped at the stopping distance, z≈2 from the player at the
        // origin, and the Chase flag is off.
        Assert.Equal(2f, enemy.transform.position.z, 1);
    }

    [Fact]
    public void MouseManChase_FollowsAndFacesThePlayer_ThenDancesCloseBy()
    {
        Make("Player", new Vector3(0, 0, -5), "Player");
        var mouseMan = Make("Mouse Man");
        mouseMan.AddComponent<NavMeshAgent>();
        var animator = mouseMan.AddComponent<Animator>();
        // MouseManChase gets no field set here. It reaches a player object that carries the Player
        // tag.
        mouseMan.AddComponent<MouseManChase>();

        Engine.Run(1f);
        // After one second it has stopped at z=-3.5, which is 1.5 units short of the player at
        // z=-5. It faces the player along -Z and is not yet dancing.
        Near(new Vector3(0, 0, -3.5f), mouseMan.transform.position);
        Near(-Vector3.forward, mouseMan.transform.forward);
        Assert.False(animator.GetCurrentAnimatorStateInfo(0).IsName("Dancing Twerk"));
        Engine.Run(0.5f);
        // Another half second at that distance enters the Dancing Twerk state.
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Dancing Twerk"));
    }

    [Fact]
    public void Enemy_PunchedDown_BleedsAfterAHit_DiesOnce_AndIsRemoved()
    {
        var player = MakePlayer();
        player.GetComponent<ThirdPersonController>().IsPunchPressed = true;
        player.AddComponent<PlayerCombat>();
        var enemy = MakeEnemy("Enemy", new Vector3(0, 0, 2.5f));
        // A detection range of 0 keeps this enemy from chasing or attacking, so only the player's
        // held punch acts on it. The 20 max health and the 1 s despawn keep the timings short.
        enemy.GetComponent<EnemyAI>().detectionRange = 0f;
        enemy.maxHealth = 20;
        enemy.despawnTimeRegular = 1f;
        enemy.bloodEffect = Engine.Prefab(Make("Blood"));

        // At 1.38 s the enemy already shows its hit flag but no blood yet. Blood appears by 1.48
        // s, so the bleeding lags the hit.
        Engine.Run(1.38f);
        Assert.True(enemy.GetComponent<Animator>().GetBool("isHit"));
        Assert.Empty(Named("Blood(Clone)"));
        Engine.Run(0.1f);
        // The blood spawns at (0, 1.1, 2): 0.5 units from the enemy's centre at z=2.5 toward the
        // player, and raised by 1.1.
        Near(new Vector3(0, 1.1f, 2), Assert.Single(Named("Blood(Clone)")).transform.position);

        // More punches over 1.5 s, plus 10 direct damage after death, must still log exactly one
        // death.
        var log = Log(() =>
        {
            Engine.Run(1.5f);
            enemy.TakeDamage(10, default);
        });
        Assert.Equal(1, Count(log, "Enemy died!"));
        // A dead enemy keeps its object but disables its collider and its AI until the despawn
        // time runs out.
        Assert.True(enemy.isNowDead && !enemy.GetComponent<Collider>().enabled && !enemy.GetComponent<EnemyAI>().enabled);
        Assert.True(enemy.GetComponent<Animator>().GetBool("isDead"));
        Engine.Run(1f);
        // Unity's bool conversion of a destroyed object is false, so this checks that the enemy
        // was destroyed after its 1 s despawn time.
        Assert.False(enemy);
    }

    [Fact]
    public void PlayerHealth_ClampsAndHeals_DiesOnce_AndTheSceneReloads()
    {
        var player = MakePlayer();
        var health = player.GetComponent<PlayerHealth>();
        health.heartbeatSound = new AK.Wwise.Event { Name = "Play_Heartbeat" };
        var reloaded = -1;
        // Records the build index of any scene loaded from here on; -1 means no scene has loaded
        // yet.
        SceneManager.sceneLoaded += (scene, mode) => reloaded = scene.buildIndex;
        // One frame starts PlayerHealth before any damage is taken.
        Engine.Step(0.02f);

        health.TakeDamage(30);
        // 100 - 30 = 70; the same damage also sets the isSmacked flag.
        Assert.Equal(70f, HealthHeard(player));
        Assert.True(player.GetComponent<Animator>().GetBool("isSmacked"));
        health.Heal(50);
        // 70 + 50 = 120, which is clamped to the maximum of 100.
        Assert.Equal(100f, HealthHeard(player));

        // The 150 damage clamps health at 0 rather than -50. The extra damage and the heal that
        // follow death neither log a second death nor raise health.
        var log = Log(() =>
        {
            health.TakeDamage(150);
            health.TakeDamage(10);
            health.Heal(10);
        });
        Assert.Equal(0f, HealthHeard(player));
        Assert.Equal(1, Count(log, "Player died!"));
        Assert.True(health.isPlayerDead && player.GetComponent<Animator>().GetBool("isDead"));

        // Nothing reloads before 3 s and the heartbeat is still playing. By 3.02 s the music zone
        // state is None and all sounds have stopped. The reload of scene index 0 lands on the next
        // frame and destroys the old player.
        Engine.Run(2.98f);
        Assert.Equal(-1, reloaded);
        Assert.NotEmpty(AkUnitySoundEngine.playing);
        Engine.Run(0.04f);
        Assert.Equal("None", AkUnitySoundEngine.states["MusicZoneState"]);
        Assert.Empty(AkUnitySoundEngine.playing);
        Engine.Step(0.02f);
        Assert.Equal(0, reloaded);
        Assert.False(player);
    }

    [Fact]
    public void GettingInAndOutOfCars_GetsInNearTheCar_AndOutLeftOfIt()
    {
        var player = MakePlayer(new Vector3(10, 0, 0));
        var input = player.AddComponent<StarterAssetsInputs>();
        player.AddComponent<PlayerInput>();
        var body = Make("Body");
        body.transform.SetParent(player.transform);
        var car = Make("Car", default, "PolyStang");
        var engine = car.AddComponent<AudioSource>();
        var sounds = car.AddComponent<CarSounds>();
        sounds.crankUpSound = new AudioClip();
        sounds.crankDownSound = new AudioClip();
        var seat = car.AddComponent<GettingInAndOutOfCars>();
        seat.thirdPersonController = player;
        seat.car = car;
        // Only the enabled flag of CarControllerG is checked, so a plain MonoBehaviour is enough.
        seat.CarControllerG = car.AddComponent<MonoBehaviour>();
        seat.EngineSmoke = Make("Smoke");
        seat.thirdPersonCamera = Make("Player Camera").AddComponent<CinemachineVirtualCamera>();
        seat.carCamera = Make("Car Camera").AddComponent<CinemachineVirtualCamera>();
        // This distant enemy's AI must be switched off while the player drives and switched on
        // again after getting out.
        var enemy = MakeEnemy("Enemy", new Vector3(30, 0, 0)).GetComponent<EnemyAI>();
        enemy.GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { name = "Enemy" };

        input.changeView = true;
        // From 10 units away the request is consumed, with changeView reset, but no engine sound
        // plays, so 10 is too far to get in.
        Engine.Step(0.02f);
        Assert.Empty(engine.oneShots);
        Assert.False(input.changeView);

        player.transform.position = new Vector3(2, 0, 0);
        input.changeView = true;
        // From 2 units away entry starts. By 2.58 s the crank-up sound has played once, and the
        // player is on the NoCollision layer with its body, controller and the enemy AI off. The
        // car camera has replaced the player camera.
        Engine.Run(2.58f);
        Assert.Equal(sounds.crankUpSound, Assert.Single(engine.oneShots));
        Assert.Equal(LayerMask.NameToLayer("NoCollision"), player.layer);
        Assert.False(body.activeSelf || player.GetComponent<ThirdPersonController>().enabled || enemy.enabled);
        Assert.True(seat.carCamera.gameObject.activeSelf && !seat.thirdPersonCamera.gameObject.activeSelf && engine.enabled);
        Assert.False(seat.EngineSmoke.activeSelf || seat.CarControllerG.enabled);
        // The smoke and the car controller come on only between 2.58 s and 2.64 s, after the rest
        // of the swap.
        Engine.Run(0.06f);
        Assert.True(seat.EngineSmoke.activeSelf && seat.CarControllerG.enabled);

        input.changeView = true;
        // Getting out plays the crank-down sound and re-enables the enemy within 0.98 s, while the
        // body stays hidden until later.
        Engine.Run(0.98f);
        Assert.Equal(sounds.crankDownSound, engine.oneShots[1]);
        Assert.True(enemy.enabled);
        Assert.False(body.activeSelf);
        Engine.Run(0.06f);
        // By 1.04 s the player stands at (-2, 0, 0), on the car's -X side, with the Player action
        // map, layer, body, controller and camera restored. Every car part is off.
        Near(new Vector3(-2, 0, 0), player.transform.position);
        Assert.Equal("Player", player.GetComponent<PlayerInput>().currentActionMap.name);
        Assert.Equal(LayerMask.NameToLayer("Player"), player.layer);
        Assert.True(body.activeSelf && player.GetComponent<ThirdPersonController>().enabled && seat.thirdPersonCamera.gameObject.activeSelf);
        Assert.False(seat.carCamera.gameObject.activeSelf || seat.CarControllerG.enabled || seat.EngineSmoke.activeSelf || engine.enabled);

        // A request only 1 s after getting out, and another 3 s later, must end with the car
        // controller and the smoke off.
        input.changeView = true;
        Engine.Run(1f);
        input.changeView = true;
        Engine.Run(3f);
        Assert.False(seat.CarControllerG.enabled || seat.EngineSmoke.activeSelf);
    }
}

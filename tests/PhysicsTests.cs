/*
 * Tests the trigger and collision scripts by placing boxes, giving movers a velocity, and letting
 * Engine.Run carry them into trigger zones or other bodies frame by frame. Moving, Zone and
 * Spawner build the recurring pieces: a unit-box body with a velocity, a 4x4x4 trigger carrying
 * the script under test, and an enemy spawner capped at two enemies. Timings follow from the
 * geometry. A unit box leaving the origin at speed 5 toward a zone centred at z=5 touches the
 * zone's face at z=3 after 0.5 s. It clears the far face at z=7 after 1.5 s, so a check at 1 s
 * finds it inside and one at 2 s finds it outside.
 */
using StarterAssets;
using UnityEngine;
using Xunit;

// Each script is started by objects that move into each other through frames.
public class PhysicsTests : EngineTest
{
    // Gives the object a unit box carried by a body at the given velocity.
    static GameObject Moving(GameObject mover, Vector3 velocity)
    {
        Box(mover, Vector3.one);
        mover.AddComponent<Rigidbody>().linearVelocity = velocity;
        return mover;
    }

    /// <summary>
    /// The trigger reaches two units either side of its centre, so a zone at z=5 covers z=3 to 7.
    /// </summary>
    static T Zone<T>(string name, Vector3 at) where T : MonoBehaviour, new()
    {
        var zone = Make(name, at);
        Box(zone, new Vector3(4, 4, 4), true);
        return zone.AddComponent<T>();
    }

    /// <summary>
    /// Builds an Enemy prefab with a unit box and a body, and a spawner that clones it, with
    /// maxEnemies set to 2.
    /// </summary>
    static EnemySpawner Spawner()
    {
        var prefab = Make("Enemy", default, "Enemy");
        prefab.AddComponent<Enemy>();
        Box(prefab, Vector3.one);
        prefab.AddComponent<Rigidbody>();
        var spawner = Make("Spawner").AddComponent<EnemySpawner>();
        spawner.enemyPrefab = Engine.Prefab(prefab);
        spawner.maxEnemies = 2;
        return spawner;
    }

    [Fact]
    public void SpawnZone_PlayerEntering_SpawnsAnEnemyAtTheSpawnPoint()
    {
        Spawner();
        Zone<SpawnZone>("Zone", new Vector3(0, 0, 5)).spawnPoint = Make("Point", new Vector3(3, 0, 9)).transform;
        Moving(Make("Player", default, "Player"), new Vector3(0, 0, 5));

        Engine.Run(1f);

        // The enemy appears at the spawn point, away from the zone, once the player has entered.
        Assert.Equal(new Vector3(3, 0, 9), Assert.Single(Object.FindObjectsOfType<Enemy>()).transform.position);
    }

    [Fact]
    public void DespawnZone_ReturnsLiveEnemiesToThePool_ButNotDeadOnes()
    {
        var spawner = Spawner();
        Zone<DespawnZone>("Zone", new Vector3(0, 0, 5));
        // One frame starts the spawner before SpawnEnemy is called directly.
        Engine.Step(0.02f);
        spawner.SpawnEnemy(default);
        spawner.SpawnEnemy(new Vector3(2, 0, 0));
        var enemies = Object.FindObjectsOfType<Enemy>();
        // Only the second enemy is marked dead, then both are driven into the zone at speed 5.
        // Only the live one ends up deactivated.
        enemies[1].isNowDead = true;
        foreach (var enemy in enemies) enemy.GetComponent<Rigidbody>().linearVelocity = new Vector3(0, 0, 5);

        Engine.Run(1f);

        Assert.False(enemies[0].gameObject.activeSelf);
        Assert.True(enemies[1].gameObject.activeSelf);
    }

    [Fact]
    public void SectionManager_ShowsTheSectionInside_HidesItOutside_AndBringsBackLiveEnemies()
    {
        var section = Make("Section");
        section.SetActive(false);
        var alive = Make("Alive", default, "Enemy").AddComponent<Enemy>();
        var dead = Make("Dead", default, "Enemy").AddComponent<Enemy>();
        dead.isNowDead = true;
        foreach (var enemy in new[] { alive, dead }) enemy.transform.SetParent(section.transform);
        Zone<SectionManager>("Trigger", new Vector3(0, 0, 5)).sectionObject = section;
        var player = Moving(Make("Player", default, "Player"), new Vector3(0, 0, 5));

        // Entering at 0.5 s shows the hidden section, and leaving at 1.5 s hides it again.
        Engine.Run(1f);
        Assert.True(section.activeSelf);
        Engine.Run(1f);
        Assert.False(section.activeSelf);

        alive.gameObject.SetActive(false);
        dead.gameObject.SetActive(false);
        player.GetComponent<Rigidbody>().linearVelocity = new Vector3(0, 0, -5);
        // With both enemies deactivated, the player moves back through the zone. The section shows
        // again, and only the enemy not marked dead is reactivated.
        Engine.Run(1f);
        Assert.True(section.activeSelf);
        Assert.True(alive.gameObject.activeSelf);
        Assert.False(dead.gameObject.activeSelf);
    }

    [Fact]
    public void SectionManager_SecondEntryOrExit_DoesNotSpawnOrDespawnAgain()
    {
        var section = Make("Section");
        var enemy = Make("Enemy", default, "Enemy");
        enemy.AddComponent<Enemy>();
        enemy.transform.SetParent(section.transform);
        Zone<SectionManager>("Trigger", new Vector3(0, 0, 5)).sectionObject = section;
        var player = Moving(Make("Player", new Vector3(0, 0, 20), "Player"), default);
        var car = Moving(Make("Car", new Vector3(0, 0, -20), "PolyStang"), default);
        // Put teleports a mover and runs one frame, so each call is a single enter or exit.
        void Put(GameObject mover, float z)
        {
            mover.transform.position = new Vector3(0, 0, z);
            Engine.Step(0.02f);
        }
        Put(player, 5);
        Put(player, 20);
        // The player enters, leaves and enters again before anything is checked.
        Put(player, 5);

        enemy.SetActive(false);
        // A car entering while the player is already inside counts as a second entry and must not
        // bring back the deactivated enemy.
        Put(car, 5);
        Assert.False(enemy.activeSelf);

        Put(player, 20);
        var late = Make("Late", default, "Enemy");
        late.AddComponent<Enemy>();
        late.SetActive(false);
        late.transform.SetParent(section.transform);
        Put(car, -20);
        // Once the player and the car have both left, a fresh entry brings back Enemy. Late,
        // parented to the section after the earlier entries, stays inactive.
        Put(player, 5);
        Assert.True(enemy.activeSelf);
        Assert.False(late.activeSelf);
    }

    [Fact]
    public void SectionSpawner_ShowsItsSectionOnce_AndAnotherNameDoesNothing()
    {
        var forest = Make("Forest");
        var warehouse = Make("Warehouse");
        forest.SetActive(false);
        warehouse.SetActive(false);
        // Both triggers hold the same two sections; only their names differ.
        foreach (var name in new[] { "ForestTrigger", "OtherTrigger" })
        {
            var spawner = Zone<SectionSpawner>(name, new Vector3(0, 0, 5));
            spawner.forestSection = forest;
            spawner.warehouseSection = warehouse;
        }
        Moving(Make("Player", default, "Player"), new Vector3(0, 0, 5));

        Engine.Run(1f);

        Assert.True(forest.activeSelf);
        Assert.False(warehouse.activeSelf);
        // Once fired, ForestTrigger is gone from the active objects and the warehouse stays
        // hidden. OtherTrigger has changed nothing and remains.
        Assert.Empty(Named("ForestTrigger"));
        Assert.Single(Named("OtherTrigger"));
    }

    [Fact]
    public void ReverbZonesSquare_ZoneIsOnWhileThePlayerIsInside()
    {
        var square = Zone<ReverbZonesSquare>("Square", new Vector3(0, 0, 5));
        square.reverbZone = square.gameObject.AddComponent<AudioReverbZone>();
        square.reverbZone.enabled = false;
        Moving(Make("Player", default, "Player"), new Vector3(0, 0, 5));

        Engine.Run(1f);
        // The reverb zone is on only between entry at 0.5 s and exit at 1.5 s.
        Assert.True(square.reverbZone.enabled);
        Engine.Run(1f);
        Assert.False(square.reverbZone.enabled);
    }

    [Fact]
    public void PreventCarEntry_PushesTheCarBackOut()
    {
        Zone<PreventCarEntry>("Restricted", new Vector3(0, 0, 5));
        var car = Moving(Make("Car", default, "PolyStang"), new Vector3(0, 0, 5));

        var log = Log(() => Engine.Run(1f));

        Assert.Contains("Car is not allowed in the restricted zone!", log);
        // The car's +5 velocity is reversed to -5 on contact. It ends short of z=2.5, where its
        // front would have met the zone's face at z=3.
        Near(new Vector3(0, 0, -5), car.GetComponent<Rigidbody>().linearVelocity);
        Assert.True(car.transform.position.z < 2.5f);
    }

    [Fact]
    public void GameEndTrigger_StopsTheGame_ShowsTheWinnerText_ThenPausesInTheMenu()
    {
        var menu = Make("Menu").AddComponent<MenuController>();
        menu.menuPanel = Make("Panel");
        menu.menuPanel.SetActive(false);
        var end = Zone<GameEndTrigger>("End", new Vector3(0, 0, 5));
        end.endSound = new AudioClip();
        end.winnerText = Make("Winner");
        var reverb = Make("Reverb").AddComponent<AudioReverbZone>();
        var enemy = MakeEnemy("Enemy", new Vector3(20, 0, 0)).GetComponent<EnemyAI>();
        Moving(MakePlayer(), new Vector3(0, 0, 5));
        // One frame with the player still outside leaves the winner text hidden.
        Engine.Step(0.02f);
        Assert.False(end.winnerText.activeSelf);

        // The player enters at 0.5 s. By 1 s the winner text is shown, the reverb and the enemy AI
        // are off, and the end sound has played once as a one-shot.
        Engine.Run(0.98f);
        Assert.True(end.winnerText.activeSelf);
        Assert.False(reverb.enabled);
        Assert.False(enemy.enabled);
        Assert.Equal(end.endSound, Assert.Single(Object.FindObjectOfType<AudioSource>().oneShots));

        // Three seconds later the text is hidden and the menu panel is shown, with time stopped
        // and the cursor unlocked.
        Engine.Run(3f);
        Assert.False(end.winnerText.activeSelf);
        Assert.True(menu.menuPanel.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
    }

    [Fact]
    public void BloodEffects_BleedOnTheSurfaceHit_ForHalfASecond()
    {
        var body = Moving(Make("Body", default, "Untagged"), new Vector3(0, 0, 1));
        body.AddComponent<BloodEffects>().bloodParticle = Engine.Prefab(Make("Blood"));
        Box(Make("Wall", new Vector3(0, 0, 1.5f)), Vector3.one);

        // At 1 unit/s the body's front meets the wall's near face at z=1 after 0.5 s, and the
        // blood spawns at that contact point.
        Engine.Run(0.6f);
        Near(new Vector3(0, 0, 1), Assert.Single(Named("Blood(Clone)")).transform.position);
        // The clone is gone half a second after it appeared.
        Engine.Run(0.5f);
        Assert.Empty(Named("Blood(Clone)"));
    }

    [Fact]
    public void EnemyCollision_PlayerWalkingIn_PushesTheEnemyAway()
    {
        var enemy = Make("Enemy", new Vector3(0, 0, 2));
        Box(enemy, Vector3.one);
        enemy.AddComponent<Rigidbody>().mass = 2f;
        enemy.AddComponent<EnemyCollision>();
        Moving(Make("Player", default, "Player"), new Vector3(0, 0, 1));

        // The player walks at 1 unit/s and reaches the enemy's face at z=1.5 after 1 s. The enemy
        // is then expected to move at exactly (0, 0, 2.5).
        Engine.Run(1.5f);

        Near(new Vector3(0, 0, 2.5f), enemy.GetComponent<Rigidbody>().linearVelocity);
    }

    /// <summary>
    /// Only the deepest child, Hand, gets a Rigidbody, so the body checks cover the root and that
    /// one limb.
    /// </summary>
    static EnemyRagdoll Ragdoll()
    {
        var enemy = Make("Enemy");
        Box(enemy, Vector3.one);
        enemy.AddComponent<Rigidbody>();
        enemy.AddComponent<Animator>();
        var ragdoll = enemy.AddComponent<EnemyRagdoll>();
        ragdoll.bloodEffect = Engine.Prefab(Make("Blood"));
        ragdoll.enemyDeathSound = new AK.Wwise.Event { Name = "Play_EnemyDeath" };
        Make("Limb").transform.SetParent(enemy.transform);
        Make("Hand").transform.SetParent(enemy.transform.GetChild(0));
        enemy.transform.GetChild(0).GetChild(0).gameObject.AddComponent<Rigidbody>();
        return ragdoll;
    }

    [Fact]
    public void EnemyRagdoll_FastCar_KillsLaunchesAndRemovesTheEnemy()
    {
        var ragdoll = Ragdoll();
        // A growl is posted first, so the later check shows that death leaves only the death event
        // playing.
        AkUnitySoundEngine.PostEvent("Play_EnemyGrowl", ragdoll.gameObject);
        // The car's front at x=-2.5 meets the enemy's face at x=-0.5 after 2 units, which is 0.2 s
        // at speed 10.
        Moving(Make("Car", new Vector3(-3, 0, 0), "PolyStang"), new Vector3(10, 0, 0));

        Engine.Run(0.3f);

        var deadEnemy = LayerMask.NameToLayer("DeadEnemy");
        Assert.True(ragdoll.isDead);
        Assert.False(ragdoll.GetComponent<Animator>().enabled);
        // Every transform, root included, moves to the DeadEnemy layer. Every body becomes
        // non-kinematic and is launched upward.
        Assert.All(ragdoll.GetComponentsInChildren<Transform>(), bone => Assert.Equal(deadEnemy, bone.gameObject.layer));
        Assert.All(ragdoll.GetComponentsInChildren<Rigidbody>(), body => Assert.True(body.linearVelocity.y > 0f && !body.isKinematic));
        Assert.Equal(LayerMask.NameToLayer("BloodEffect"), Assert.Single(Named("Blood(Clone)")).layer);
        Assert.Equal("Play_EnemyDeath", Assert.Single(AkUnitySoundEngine.playing.Values).eventName);

        Engine.Run(5f);
        // The ragdoll object has been destroyed within 5 more seconds.
        Assert.False(ragdoll);
    }

    [Fact]
    public void EnemyRagdoll_SlowCarOrOtherBody_DoesNothing()
    {
        var ragdoll = Ragdoll();
        Moving(Make("Car", new Vector3(-3, 0, 0), "PolyStang"), new Vector3(4, 0, 0));
        // A PolyStang car at speed 4 and an untagged truck at speed 10 both hit the enemy. Neither
        // kills it, so a kill needs both the tag and a speed above 4.
        Moving(Make("Truck", new Vector3(3, 0, 0), "Untagged"), new Vector3(-10, 0, 0));

        Engine.Run(1f);

        Assert.False(ragdoll.isDead);
        // Every body, root included, stays kinematic as the ragdoll set it at start.
        Assert.All(ragdoll.GetComponentsInChildren<Rigidbody>(), body => Assert.True(body.isKinematic));
    }

    [Fact]
    public void RagdollBloodEffect_BleedsWhereACarLayerBodyHits()
    {
        var body = Make("Body");
        Box(body, Vector3.one);
        var effect = body.AddComponent<RagdollBloodEffect>();
        effect.bloodEffect = Engine.Prefab(Make("Blood"));
        // carLayer is a layer mask, so it takes one bit shifted by the Car layer index.
        effect.carLayer = 1 << LayerMask.NameToLayer("Car");
        Moving(Make("Crate", new Vector3(0, 0, 3), "Untagged"), new Vector3(0, 0, -5));
        // A crate hits from +Z and a car-layer body from -Z. The single blood clone lies on the -Z
        // side, where the car hit.
        Moving(Make("Car", new Vector3(0, 0, -3), "PolyStang"), new Vector3(0, 0, 5)).layer = LayerMask.NameToLayer("Car");

        Engine.Run(0.5f);

        var blood = Assert.Single(Named("Blood(Clone)"));
        Assert.True(blood.transform.position.z < 0f);
        Assert.Equal(LayerMask.NameToLayer("BloodEffect"), blood.layer);
    }

    [Fact]
    public void PlayerCollision_IceCreamCarHurtsOncePerCooldown()
    {
        var player = Make("Player", default, "Player");
        Box(player, Vector3.one);
        var animator = player.AddComponent<Animator>();
        var health = player.AddComponent<PlayerHealth>();
        var collision = player.AddComponent<PlayerCollision>();
        collision.CooldownTime = 1f;
        collision.DamageFromCars = 30;
        // At speed 5, vans starting 2, 3 and 8 units away reach the player's face at about 0.2,
        // 0.4 and 1.4 s. The 1 s cooldown drops the 0.4 s hit, so two hits of 30 leave 100 - 60 =
        // 40.
        foreach (var distance in new[] { 2f, 3f, 8f }) Moving(Make("Van", new Vector3(0, 0, distance), "IcecreamCar"), new Vector3(0, 0, -5));

        var log = Log(() => Engine.Run(2.5f));

        Assert.Equal(2, Count(log, "Player hit by car!"));
        Assert.Contains("CurrentHealth:40", log);
        Assert.True(animator.GetBool("Hit"));
        Assert.False(animator.GetBool("isSmacked"));
        // A car hit sets Hit rather than isSmacked, and hitByCar is cleared again by the end.
        Assert.False(health.hitByCar);
    }

    [Fact]
    public void PlayerCombat_HeldPunchHitsEnemiesAheadOncePerCooldown_AndDrawsItsSphere()
    {
        var player = MakePlayer();
        player.GetComponent<ThirdPersonController>().IsPunchPressed = true;
        player.AddComponent<PlayerCombat>();
        // Detection range 0 keeps both enemies from moving or attacking, so the punch is the only
        // thing acting.
        foreach (var (name, z) in new[] { ("Ahead", 2.5f), ("Behind", -2.5f) }) MakeEnemy(name, new Vector3(0, 0, z)).GetComponent<EnemyAI>().detectionRange = 0f;

        var log = Log(() => Engine.Run(2.1f));

        // In 2.1 s the enemy ahead is hit twice, and the one behind never. The logged point
        // matches the spot on that enemy's box nearest the sphere centre (0, 1, 1): clamped into y
        // -0.5..0.5 and z 2..3, it gives (0, 0.5, 2).
        Assert.Equal(2, Count(log, "Hit: Ahead at (0.00, 0.50, 2.00)"));
        Assert.DoesNotContain("Behind", log);
        player.SendMessage("OnDrawGizmosSelected");
        // The gizmo is a red wire sphere of radius 2, one unit ahead of and one unit above the
        // player at the origin.
        Assert.Equal((Color.red, new Vector3(0, 1, 1), 2f), Assert.Single(Gizmos.wireSpheres));
    }

    [Fact]
    public void PushPhysics_PushesFreeBodiesSideways_NotThoseBelow()
    {
        var player = Make("Player", new Vector3(0, 1.05f, 0));
        var controller = player.AddComponent<CharacterController>();
        player.AddComponent<PushPhysics>();
        var crate = Make("Crate", new Vector3(0, 1, 1.1f));
        Box(crate, Vector3.one).gameObject.AddComponent<Rigidbody>();
        var floor = Make("Floor", new Vector3(0, -0.5f, 0));
        Box(floor, new Vector3(10, 1, 10)).gameObject.AddComponent<Rigidbody>();

        // Moving into the crate sets its velocity to the horizontal move direction scaled to
        // length 2.
        controller.Move(new Vector3(0.1f, 0, 0.2f));

        Near(new Vector3(0.1f, 0, 0.2f).normalized * 2f, crate.GetComponent<Rigidbody>().linearVelocity);
        controller.Move(new Vector3(0.1f, -0.5f, 0));
        // A move that goes downward into the floor leaves the floor's body at rest.
        Near(Vector3.zero, floor.GetComponent<Rigidbody>().linearVelocity);
    }

    [Fact]
    public void RagdollManager_FreesTheLimbs_ThenRecoversWithTheHitTrigger()
    {
        var body = Make("Body");
        var animator = body.AddComponent<Animator>();
        var root = body.AddComponent<Rigidbody>();
        var controller = body.AddComponent<CharacterController>();
        var manager = body.AddComponent<RagdollManager>();
        var limb = Make("Limb");
        limb.transform.SetParent(body.transform);
        var limbBody = limb.AddComponent<Rigidbody>();
        var limbBox = Box(limb, Vector3.one);
        Engine.Step(0.02f);
        // One frame of startup makes each limb kinematic with its collider off, and leaves the
        // animator running.
        Assert.True(limbBody.isKinematic && !limbBox.enabled && animator.enabled);

        manager.ActivateRagdoll();
        Engine.Run(2.9f);
        // After ActivateRagdoll the limbs are free, and the animator, root body and controller are
        // off for at least 2.9 s.
        Assert.True(!limbBody.isKinematic && limbBox.enabled && !animator.enabled && root.isKinematic && !controller.enabled);
        Engine.Run(0.2f);
        // By 3.1 s everything is restored and the Hit trigger has been set.
        Assert.True(limbBody.isKinematic && !limbBox.enabled && animator.enabled && !root.isKinematic && controller.enabled);
        Assert.True(animator.GetBool("Hit"));
    }
}

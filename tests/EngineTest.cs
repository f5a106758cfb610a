using System;
using System.IO;
using System.Linq;
using System.Reflection;
using StarterAssets;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

// The engine is static state: one test at a time, each on a freshly started engine.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class EngineTest
{
    protected EngineTest() => Engine.Start();

    protected static GameObject Make(string name, Vector3 position = default, string tag = "Untagged")
    {
        var made = new GameObject(name) { tag = tag };
        made.transform.position = position;
        return made;
    }

    protected static BoxCollider Box(GameObject owner, Vector3 size, bool isTrigger = false)
    {
        var box = owner.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = isTrigger;
        return box;
    }

    // The player with the parts the enemies read.
    protected static GameObject MakePlayer(Vector3 position = default)
    {
        var player = Make("Player", position, "Player");
        player.AddComponent<Animator>();
        player.AddComponent<ThirdPersonController>();
        player.AddComponent<PlayerHealth>();
        return player;
    }

    // An enemy as the spawner's prefab holds it.
    protected static Enemy MakeEnemy(string name, Vector3 position)
    {
        var enemy = Make(name, position, "Enemy");
        Box(enemy, Vector3.one);
        enemy.AddComponent<Animator>();
        enemy.AddComponent<NavMeshAgent>();
        enemy.AddComponent<EnemyAI>();
        return enemy.AddComponent<Enemy>();
    }

    protected static GameObject[] Named(string name) => UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.name == name).Select(t => t.gameObject).ToArray();

    protected static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 1e-3f, $"expected {expected}, got {actual}");

    // Sets a private [SerializeField] field, as the Inspector does.
    protected static void Inspector(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);

    // How often the line stands in the log.
    protected static int Count(string log, string line) => log.Split(line).Length - 1;

    // What the run wrote to the log.
    protected static string Log(Action run)
    {
        var console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            run();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }
}

// Stand-in for the Unity engine's built-in components and modules (UnityEngine and its .AI, .UI,
// .SceneManagement and .Audio namespaces): lights, audio sources, the animator, terrain, the
// navigation agent, the slider and scene loading. No sound, image or animation is made; each keeps
// the values it is given. Own code, written from the scripts' calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public class AudioClip : Object { }

    public class AudioReverbZone : Behaviour { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float spatialBlend = 1f;
        public bool isPlaying;
        // The clips PlayOneShot was given, in order: where the real engine would sound them.
        public readonly List<AudioClip> oneShots = new List<AudioClip>();

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) => oneShots.Add(clip);
    }

    public class RuntimeAnimatorController : Object { }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) => state == name;
    }

    // Keeps its parameters and the state last played; triggers stay set.
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        string state;

        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetTrigger(string name) => parameters[name] = true;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var value) && (bool)value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var value) ? (float)value : 0f;
        public void Play(string stateName, int layer = -1, float normalizedTime = 0f) => state = stateName;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { state = state };
    }

    public struct AnimatorClipInfo
    {
        public float weight;
    }

    public class AnimationEvent
    {
        public AnimatorClipInfo animatorClipInfo;
    }

    public class TerrainData : Object
    {
        public Vector3 size;
        // The splat weights, [z, x, layer], as the host paints them.
        public float[,,] alphamaps = new float[1, 1, 1];
        public int alphamapWidth => alphamaps.GetLength(1);
        public int alphamapHeight => alphamaps.GetLength(0);

        public float[,,] GetAlphamaps(int x, int y, int width, int height)
        {
            var map = new float[height, width, alphamaps.GetLength(2)];
            for (var i = 0; i < height; i++)
                for (var j = 0; j < width; j++)
                    for (var layer = 0; layer < map.GetLength(2); layer++) map[i, j, layer] = alphamaps[y + i, x + j, layer];
            return map;
        }
    }

    public class Terrain : Behaviour
    {
        public TerrainData terrainData;
        public static Terrain activeTerrain => Object.FindObjectOfType<Terrain>();
    }

    public class AsyncOperation { }
}

namespace UnityEngine.AI
{
    // Walks straight toward its destination at speed, unless stopped or within the stopping distance.
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool isStopped;
        public Vector3 destination;
        bool hasPath, velocitySet;
        Vector3 lastVelocity;

        // Set by a script, it is this frame's motion.
        public Vector3 velocity
        {
            get => lastVelocity;
            set
            {
                lastVelocity = value;
                velocitySet = true;
            }
        }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return hasPath = true;
        }

        internal void Step(float deltaTime)
        {
            var position = transform.position;
            var walks = hasPath && !isStopped && Vector3.Distance(position, destination) > stoppingDistance;
            var next = velocitySet ? position + lastVelocity * deltaTime : walks ? Vector3.MoveTowards(position, destination, speed * deltaTime) : position;
            velocitySet = false;
            transform.position = next;
            lastVelocity = deltaTime > 0f ? (next - position) / deltaTime : Vector3.zero;
        }
    }
}

namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        public float value;
    }
}

namespace UnityEngine.Audio
{
    // Only so that `using UnityEngine.Audio;` (FootstepSound) finds its namespace.
    public class AudioMixer : Object { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public enum LoadSceneMode { Single }

    // A load takes effect at the next frame; the host builds the scene's objects in sceneLoaded.
    public static class SceneManager
    {
        static int active;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene { buildIndex = active };
        public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            LoadScene(sceneBuildIndex);
            return new AsyncOperation();
        }

        internal static void Loaded(int index)
        {
            active = index;
            sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            active = 0;
            sceneLoaded = null;
        }
    }
}

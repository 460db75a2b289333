// Stand-in for the Unity engine: values, time, saves, sound, web and the UI, scene, navigation and
// advertisement namespaces that the game's scripts use. What the player would see or hear is
// printed or held for the example's `show`.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public record struct Vector2(float x, float y)
    {
        public static Vector2 zero => default;
    }

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 zero => default;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            var d = target - current;
            return d.magnitude <= maxDistanceDelta ? target : current + d * (maxDistanceDelta / d.magnitude);
        }
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    /// <summary>Holds Euler angles, read back within 0..360.</summary>
    public struct Quaternion
    {
        Vector3 angles;
        public Vector3 eulerAngles
        {
            get => new(Wrap(angles.x), Wrap(angles.y), Wrap(angles.z));
            set => angles = value;
        }
        static float Wrap(float a) => (a % 360 + 360) % 360;
        public static Quaternion Euler(float x, float y, float z) => new() { eulerAngles = new(x, y, z) };
        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
        {
            Vector3 a = from.eulerAngles, b = to.eulerAngles;
            // Each Euler angle steps separately, the shorter way round, rather than along one arc
            // as in Unity. From 350 toward 10 with a limit of 5: ((10 - 350) % 360 + 540) % 360 -
            // 180 = 20, clamped to 5, giving 355.
            float Step(float f, float t) => f + Math.Clamp(((t - f) % 360 + 540) % 360 - 180, -maxDegreesDelta, maxDegreesDelta);
            return Euler(Step(a.x, b.x), Step(a.y, b.y), Step(a.z, b.z));
        }
    }

    public record struct Color(float r, float g, float b, float a = 1)
    {
        public static Color red => new(1, 0, 0);
        public static Color green => new(0, 1, 0);
        public static Color white => new(1, 1, 1);
        public static Color grey => new(0.5f, 0.5f, 0.5f);
        public override string ToString() => $"RGBA({r}, {g}, {b}, {a})";
    }

    public record struct Rect(float x, float y, float width, float height);

    public static class Random
    {
        static readonly System.Random random = new();
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// Every frame lasts a fixed 0.02 s of scaled time, where Unity measures the real length of
        /// each frame.
        /// </summary>
        public static float deltaTime => Engine.frameTime * timeScale;
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForEndOfFrame { }

    public class AsyncOperation
    {
        public bool isDone;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static string identifier = "com.example.taxidriver";
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.quit = true;
        }
    }

    /// <summary>Keeps ints in a file in the working folder, so a second start sees the first's saves.</summary>
    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";
        static Dictionary<string, int> Read() =>
            File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new();
        public static int GetInt(string key) => Read().GetValueOrDefault(key);
        public static bool HasKey(string key) => Read().ContainsKey(key);
        public static void SetInt(string key, int value)
        {
            var prefs = Read();
            prefs[key] = value;
            // Each SetInt rewrites the file at once; Unity keeps changes in memory until
            // PlayerPrefs.Save or quit.
            File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
        }
        public static void DeleteAll() => File.Delete(file);
    }

    public class ScriptableObject : Object { }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
    }

    public class HideInInspector : Attribute { }

    public class Collider : Component { }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class Animator : Behaviour
    {
        // Replaced on each change, so a copy made by Instantiate keeps values of its own.
        public SortedDictionary<string, object> values = new();
        /// <summary>
        /// Any parameter name is stored and no state machine runs; Unity warns when the controller
        /// has no parameter of that name.
        /// </summary>
        public void SetInteger(string name, int value) => values = new(values) { [name] = value };
        public void SetBool(string name, bool value) => values = new(values) { [name] = value };
    }

    public class AudioClip : Object { }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public void Play() => Debug.Log("Sound: " + clip.name);
        public void PlayOneShot(AudioClip clip) => Debug.Log("Sound: " + clip.name);
    }

    public class Texture2D : Object
    {
        public readonly int width, height;
        public Texture2D(int width, int height) => (this.width, this.height) = (width, height);
    }

    /// <summary>A sprite made from a texture is named by its size.</summary>
    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new() { name = rect.width + "x" + rect.height };
    }

    /// <summary>Downloads at once with HttpClient, so the machine's http_proxy setting applies.</summary>
    public class WWW
    {
        public readonly string text = "", error;
        readonly byte[] bytes = Array.Empty<byte>();

        /// <summary>
        /// The download finishes inside the constructor and blocks the caller; in Unity a WWW works
        /// in the background and is polled or yielded on.
        /// </summary>
        public WWW(string url)
        {
            try
            {
                using var http = new HttpClient();
                var response = http.GetAsync(url).Result;
                bytes = response.Content.ReadAsByteArrayAsync().Result;
                text = Encoding.UTF8.GetString(bytes);
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
        }

        /// <summary>Width and height come from the PNG header; anything else gives Unity's 8x8 placeholder.</summary>
        public Texture2D texture => bytes.Length >= 24
            ? new(BinaryPrimitives.ReadInt32BigEndian(bytes.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(bytes.AsSpan(20)))
            : new(8, 8);
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Both loads switch at the end of the frame.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.nextScene = sceneName;
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Engine.nextScene = sceneName;
            return Engine.loading = new AsyncOperation();
        }
    }
}

namespace UnityEngine.AI
{
    /// <summary>
    /// Walks straight toward its destination at 3.5 units a second; no navigation mesh. The first
    /// path is ready on the agent's next frame, and until then remainingDistance reads 0.
    /// </summary>
    public class NavMeshAgent : Behaviour
    {
        Vector3 destination;
        bool hasPath;
        public bool isStopped;
        public bool pathPending { get; private set; }
        public float remainingDistance => hasPath ? Vector3.Distance(transform.position, destination) : 0;
        public bool SetDestination(Vector3 target)
        {
            destination = target;
            pathPending = !hasPath;
            return true;
        }
        void Update()
        {
            hasPath |= pathPending;
            pathPending = false;
            if (!isStopped) transform.position = Vector3.MoveTowards(transform.position, destination, 3.5f * Time.deltaTime);
        }
    }
}

namespace UnityEngine.Advertisements
{
    /// <summary>Empty: the game's scripts only name this namespace.</summary>
    public static class Advertisement { }
}

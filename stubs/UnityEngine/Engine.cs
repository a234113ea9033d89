// Stand-in for the Unity engine: math, logging, sound, rendering, animation, resources, JSON and
// the data folder, only the members this game's scripts call, each done in the plainest way.
// There is no audio device or renderer: a played sound and a played clip are only recorded.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => "(" + x + ", " + y + ", " + z + ")";
    }

    public struct Quaternion
    {
        /// <summary>
        /// Only the Euler angles are kept, exactly as given. Unity stores a four-component rotation
        /// and reads angles back normalized to 0–360.
        /// </summary>
        public Vector3 eulerAngles;
        public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
    }

    public static class Mathf
    {
        public static float Floor(float f) => (float)Math.Floor(f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>A whole number from min up to max, max excluded; min when the range is empty.</summary>
        public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class LayerMask
    {
        static readonly string[] builtInLayers = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

        /// <summary>
        /// Only these built-in names resolve. A layer defined in the project's settings gives -1
        /// here, where Unity returns its index.
        /// </summary>
        public static int NameToLayer(string layerName) => Array.IndexOf(builtInLayers, layerName);
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip lastPlayed;

        public void PlayOneShot(AudioClip clip) => lastPlayed = clip;
    }

    public class Renderer : Component
    {
        public int sortingOrder;
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class AnimationState
    {
        public float length;
        public float speed = 1f;
    }

    public class Animation : Component
    {
        [SerializeField] List<AnimationClip> clips = new List<AnimationClip>();
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        string playing;
        float playStart;

        public void AddClip(AnimationClip clip, string newName)
        {
            clip.name = newName;
            clips.Add(clip);
        }

        public AnimationState this[string clipName]
        {
            get
            {
                AnimationClip clip = clips.FirstOrDefault(c => c.name == clipName);
                if (clip == null)
                    return null;
                if (!states.ContainsKey(clipName))
                    states[clipName] = new AnimationState { length = clip.length };
                return states[clipName];
            }
        }

        public bool Play(string clipName)
        {
            if (this[clipName] == null)
                return false;
            playing = clipName;
            playStart = Time.time;
            return true;
        }

        /// <summary>
        /// Ends once the clip's length has passed since Play, ignoring speed and wrap mode. A
        /// looping clip therefore stops here, while in Unity it keeps playing.
        /// </summary>
        public bool IsPlaying(string clipName) => playing == clipName && Time.time - playStart < this[clipName].length;
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        /// <summary>Loads Resources/&lt;path&gt;.csv, .txt or .json from beside the program; null when missing.</summary>
        public static T Load<T>(string path) where T : Object
        {
            foreach (string extension in new[] { ".csv", ".txt", ".json" })
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + extension);
                // Only TextAsset loads. Any other type, such as Sprite or AudioClip, gives null
                // here, unlike Unity.
                if (typeof(T) == typeof(TextAsset) && File.Exists(file))
                    return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) } as T;
            }
            return null;
        }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// The default resolver also writes public properties, which Unity's JsonUtility skips
        /// because it handles fields only.
        /// </summary>
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { AddSerializeFields } },
        };

        /// <summary>Public fields are written as they are; private ones only with [SerializeField].</summary>
        static void AddSerializeFields(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object)
                return;
            foreach (FieldInfo field in info.Type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
            {
                if (field.IsDefined(typeof(SerializeField)))
                {
                    JsonPropertyInfo property = info.CreateJsonPropertyInfo(field.FieldType, field.Name);
                    property.Get = field.GetValue;
                    property.Set = field.SetValue;
                    info.Properties.Add(property);
                }
            }
        }

        public static string ToJson(object obj, bool prettyPrint = false) =>
            JsonSerializer.Serialize(obj, obj.GetType(), new JsonSerializerOptions(options) { WriteIndented = prettyPrint });

        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public static class Application
    {
        /// <summary>The save folder: $UNITY_PERSISTENT_DATA_PATH when set, else a folder in the user's local data.</summary>
        public static string persistentDataPath =>
            Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH") ??
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "game");
    }
}

// Stand-in for the Unity engine's events, UI controls, audio, rendering state, animator,
// PlayerPrefs and Resources: state the host can read, no drawing and no sound.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Listeners run in the order added; one may remove itself while it runs.</summary>
    public abstract class UnityEventBase
    {
        private List<Delegate> listeners = new List<Delegate>();

        protected void Add(Delegate d) => listeners.Add(d);
        protected void Remove(Delegate d) => listeners.Remove(d);
        protected void Call(params object[] args)
        {
            foreach (var d in listeners.ToArray()) d.DynamicInvoke(args);
        }

        internal UnityEventBase Copy()
        {
            var copy = (UnityEventBase)MemberwiseClone();
            copy.listeners = new List<Delegate>(listeners);
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        public void Invoke() => Call();
    }

    public class UnityEvent<T> : UnityEventBase
    {
        public void AddListener(UnityAction<T> call) => Add(call);
        public void RemoveListener(UnityAction<T> call) => Remove(call);
        public void Invoke(T arg) => Call(arg);
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }

    /// <summary>Keeps its value within min and max; onValueChanged fires when the value changes.</summary>
    public class Slider : MonoBehaviour
    {
        private float current, min, max = 1;

        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float minValue { get => min; set { min = value; this.value = current; } }
        public float maxValue { get => max; set { max = value; this.value = current; } }

        public float value
        {
            get => current;
            set
            {
                var clamped = Mathf.Clamp(value, min, max);
                if (clamped == current) return;
                current = clamped;
                onValueChanged.Invoke(current);
            }
        }
    }

    public class Toggle : MonoBehaviour
    {
        private bool on;

        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(on);
            }
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        /// <summary>
        /// In this stub, SetFloat accepts any name and always returns true, and GetFloat returns
        /// false with 0 until that name has been set. Unity's mixer knows only its exposed
        /// parameters and returns false for any other name.
        /// </summary>
        public bool SetFloat(string name, float value) { parameters[name] = value; return true; }
        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
    }
}

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; }

        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    /// <summary>Plays for the clip's length over the pitch, or until stopped; the host hears each Play.</summary>
    public class AudioSource : Behaviour
    {
        private float endsAt = -1;

        public AudioClip clip;
        public float pitch = 1;
        public bool loop;

        public bool isPlaying => endsAt >= 0 && (loop || Time.time < endsAt);

        public void Play()
        {
            endsAt = Time.time + (clip == null ? 0 : clip.length / Math.Abs(pitch));
            EngineHost.SoundsPlayed.Add($"{(clip == null ? name : clip.name)} (pitch {pitch:0.00})");
        }

        public void Stop() => endsAt = -1;
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public Color color = Color.white;

        public Material(string name) { this.name = name; }

        public void SetTextureOffset(string property, Vector2 offset) => offsets[property] = offset;
        public Vector2 GetTextureOffset(string property) => offsets.TryGetValue(property, out var o) ? o : new Vector2(0, 0);
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class MeshRenderer : Renderer { }

    /// <summary>Remembers the state it was told to play, its bools and its speed.</summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public float speed = 1;
        public string state { get; private set; }

        public void Play(string stateName) => state = stateName;
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
    }

    /// <summary>Kept in a file under the user's home, so a second run finds them.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;

        public static string FilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".roadgame", "playerprefs.json");

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        /// <summary>
        /// Every set rewrites the whole file at once. Unity keeps changes in memory until
        /// PlayerPrefs.Save is called or the application quits.
        /// </summary>
        private static void Write(string key, string value)
        {
            Values[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }

        /// <summary>Host: reads the file again at the next call.</summary>
        public static void Reload() => values = null;

        public static void SetFloat(string key, float value) => Write(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
        public static void SetInt(string key, int value) => Write(key, value.ToString());
        public static float GetFloat(string key, float defaultValue = 0) =>
            Values.TryGetValue(key, out var v) ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : defaultValue;
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) ? int.Parse(v) : defaultValue;
    }

    public static class Resources
    {
        /// <summary>Reads Resources/path.json beside the program into a new asset's public fields; null when missing.</summary>
        public static T Load<T>(string path) where T : ScriptableObject, new()
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file)) return null;
            var asset = ScriptableObject.CreateInstance<T>();
            asset.name = Path.GetFileName(path);
            foreach (var p in JsonDocument.Parse(File.ReadAllText(file)).RootElement.EnumerateObject())
            {
                var f = typeof(T).GetField(p.Name, BindingFlags.Instance | BindingFlags.Public);
                f?.SetValue(asset, p.Value.Deserialize(f.FieldType));
            }
            return asset;
        }
    }
}

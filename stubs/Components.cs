// Stand-in for the Unity engine's services, plain components, assets and attributes (no engine here): plain state, driven by the host through Engine.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine;

public static class Time
{
    internal static double t;
    public static float deltaTime { get; internal set; }
    public static float time => (float)t;
    public static float timeScale { get; set; } = 1f;
    public static int frameCount { get; internal set; }
}

public static class Debug
{
    public static void Log(object message) => Engine.Output("log " + (message ?? "Null"));
    /// <summary>
    /// Writes the same "log" line as Log, unlike Unity, which records the message as an error with
    /// its own log type.
    /// </summary>
    public static void LogError(object message) => Log(message);
}

public static class PlayerPrefs
{
    /// <summary>
    /// Values live only in this in-memory dictionary for the life of the process, unlike Unity,
    /// which keeps them on disk between runs.
    /// </summary>
    static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
    public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
    public static float GetFloat(string key, float defaultValue = 0f) => prefs.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
    public static void SetInt(string key, int value) => prefs[key] = value;
    public static void SetFloat(string key, float value) => prefs[key] = value;
    public static void DeleteAll() => prefs.Clear();
}

public static class Screen
{
    public static int width { get; set; } = 750;
    public static int height { get; set; } = 1334;
}

public static class Input
{
    internal static bool touched;
    public static bool GetMouseButtonDown(int button) => button == 0 && touched;
}

public static class Application
{
    /// <summary>
    /// Only writes a "link" line through Engine.Output, unlike Unity, which hands the address to
    /// the platform to open.
    /// </summary>
    public static void OpenURL(string url) => Engine.Output("link " + url);
}

public class Camera : Behaviour
{
    public float fieldOfView = 60f;
    public Color backgroundColor;
}

public class Collider : Component { }

public class Renderer : Component
{
    public Material material { get; set; }
}

public class MeshRenderer : Renderer { }

public class MeshFilter : Component
{
    public Mesh mesh { get; set; }
}

public class ParticleSystem : Component
{
    Color startColor = Color.white;
    public bool isPlaying { get; private set; }
    public void Play() => isPlaying = true;
    public void Pause() => isPlaying = false;
    public void Stop() => isPlaying = false;
    public MainModule main => new MainModule(this);

    public struct MainModule
    {
        readonly ParticleSystem ps;
        internal MainModule(ParticleSystem ps) { this.ps = ps; }
        public Color startColor { get => ps.startColor; set => ps.startColor = value; }
    }
}

public class Texture : Object { }
/// <summary>
/// Ignores both sizes and keeps no pixels, unlike Unity, which creates a texture of that width and
/// height.
/// </summary>
public class Texture2D : Texture { public Texture2D(int width, int height) { } }
public class Sprite : Object { }
public class Mesh : Object { }

public class Material : Object
{
    Dictionary<string, Color> colors = new Dictionary<string, Color>();
    public Texture mainTexture { get; set; }
    public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
    public void SetColor(string name, Color value) => colors[name] = value;
    public Color GetColor(string name) => colors.TryGetValue(name, out var c) ? c : Color.white;
}

public class Animator : Behaviour
{
    [NonSerialized] Dictionary<string, bool> bools = new Dictionary<string, bool>();
    public void SetBool(string name, bool value) => bools[name] = value;
    public bool GetBool(string name) => bools.TryGetValue(name, out var b) && b;
}

public class CanvasGroup : Component
{
    public float alpha { get; set; } = 1f;
}

public class AudioClip : Object { }

public class AudioSource : Behaviour
{
    public float pitch { get; set; } = 1f;
    /// <summary>
    /// Only writes a "sound" line with the clip name and pitch, unlike Unity, which plays the clip
    /// through the source.
    /// </summary>
    public void PlayOneShot(AudioClip clip) => Engine.Output("sound " + clip?.name + " " + pitch.ToString(CultureInfo.InvariantCulture));
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class SerializeField : Attribute { }

[AttributeUsage(AttributeTargets.Field)]
public sealed class HideInInspector : Attribute { }

[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
public sealed class RequireComponent : Attribute
{
    internal readonly Type type;
    public RequireComponent(Type requiredComponent) { type = requiredComponent; }
}

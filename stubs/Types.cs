// Stand-in for the Unity engine's values and plain components: Vector3, Color, Random,
// PlayerPrefs (in memory), Resources (text files beside the assembly), Debug (the console),
// Rigidbody, Animator, AudioSource and the assets. No physics, animation or sound happens.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }

        // Approximately equal, as in Unity.
        public static bool operator ==(Vector3 a, Vector3 b)
        {
            float dx = a.x - b.x, dy = a.y - b.y, dz = a.z - b.z;
            return dx * dx + dy * dy + dz * dz < 1e-10f;
        }

        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

        public override bool Equals(object other) { return other is Vector3 v && this == v; }

        public override int GetHashCode() { return (x, y, z).GetHashCode(); }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f); } }

        public static Color operator +(Color x, Color y)
        {
            return new Color(x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a);
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        // The upper bound is excluded; a min above the max is swapped.
        public static int Range(int minInclusive, int maxExclusive)
        {
            return minInclusive > maxExclusive ? random.Next(maxExclusive, minInclusive) : random.Next(minInclusive, maxExclusive);
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
        }

        public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax, float valueMin, float valueMax)
        {
            float h = Range(hueMin, hueMax) * 6, s = Range(saturationMin, saturationMax), v = Range(valueMin, valueMax);
            float f = h - (int)h, p = v * (1 - s), q = v * (1 - s * f), t = v * (1 - s * (1 - f));
            switch ((int)h % 6)
            {
                case 0: return new Color(v, t, p);
                case 1: return new Color(q, v, p);
                case 2: return new Color(p, v, t);
                case 3: return new Color(p, q, v);
                case 4: return new Color(t, p, v);
                default: return new Color(v, p, q);
            }
        }
    }

    // In memory: an absent key reads as 0 or "".
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static int GetInt(string key)
        {
            return prefs.TryGetValue(key, out var value) && value is int number ? number : 0;
        }

        public static void SetInt(string key, int value)
        {
            prefs[key] = value;
        }

        public static string GetString(string key)
        {
            return prefs.TryGetValue(key, out var value) && value is string text ? text : "";
        }

        public static void SetString(string key, string value)
        {
            prefs[key] = value;
        }

        public static bool HasKey(string key)
        {
            return prefs.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            prefs.Clear();
        }
    }

    // Reads Resources/<path>.txt beside the running assembly; null when absent.
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) as T : null;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    // What the ball hit. Host: made by the host that delivers the collision.
    public class Collision
    {
        public Collision(GameObject hit)
        {
            gameObject = hit;
        }

        public GameObject gameObject { get; }

        public Transform transform { get { return gameObject.transform; } }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
    }

    public class Animator : Component
    {
        public void Play(string stateName)
        {
        }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;

        public void Play()
        {
        }
    }

    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        public Color color;
    }
}

// Stand-in for the Unity engine: only the members that the project's code calls, enough to run it
// outside the engine. Scene objects live in a plain list, and logging goes to the console.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
    }

    public class Object
    {
        public string name { get; set; }

        /// <summary>
        /// Empty here, whereas Unity keeps the object across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }
    }

    public class GameObject : Object
    {
        static readonly List<GameObject> _scene = new List<GameObject>();

        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            _scene.Add(this);
        }

        /// <summary>
        /// Unlike Unity, this runs no Awake or Start, so callers call Start themselves.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            component.gameObject = this;
            return component;
        }

        public static GameObject Find(string name)
        {
            return _scene.Find(go => go.name == name);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour { }

    public class Transform : Component
    {
        public Vector3 localPosition { get; set; }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static implicit operator Vector4(Vector3 v) { return new Vector4(v.x, v.y, v.z, 0f); }
        public static implicit operator Vector3(Vector4 v) { return new Vector3(v.x, v.y, v.z); }

        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z); }
    }

    public struct Vector4
    {
        public float x, y, z, w;

        public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Vector4 operator +(Vector4 a, Vector4 b) { return new Vector4(a.x + b.x, a.y + b.y, a.z + b.z, a.w + b.w); }
    }

    public enum SystemLanguage { English, French, Unknown }

    public static class Application
    {
        /// <summary>
        /// A writable field here; in Unity it is a read-only property.
        /// </summary>
        public static bool isPlaying = true;

        /// <summary>The current UI culture's language: "French (France)" gives French.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                SystemLanguage language;
                // Only three languages exist here, so Japanese cultures give Unknown where Unity
                // reports Japanese.
                return Enum.TryParse(CultureInfo.CurrentUICulture.EnglishName.Split(" (")[0], out language) ? language : SystemLanguage.Unknown;
            }
        }
    }
}

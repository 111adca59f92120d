// A stand-in for the Unity engine, which cannot run here: the members the game's scripts call, doing
// what the engine does for them, plus the scene list, frames and build settings that example/ drives.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aGone = ReferenceEquals(a, null) || a.destroyed;
            bool bGone = ReferenceEquals(b, null) || b.destroyed;
            return ReferenceEquals(a, b) || (aGone && bGone);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return this == other as Object;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public override string ToString()
        {
            return $"({x}, {y}, {z})";
        }
    }

    public class Transform
    {
        public Vector3 position;
    }

    public class GameObject : Object
    {
        public string tag;
        public Transform transform = new Transform();
        internal List<Component> components = new List<Component>();

        // A new object belongs to the scene being built, as in Unity.
        public GameObject(string name)
        {
            this.name = name;
            SceneManagement.SceneManager.objects.Add(this);
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf { get; private set; } = true;

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return SceneManagement.SceneManager.objects.Find(o => o.tag == tag);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        // The engine calls a behaviour's own Start and Update by name, private or not.
        internal void Call(string method)
        {
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public bool flipX;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        // Whole numbers: the upper bound is excluded.
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }

        // Floats: both bounds can be drawn.
        public static float Range(float min, float max)
        {
            return min + (max - min) * random.Next(0x1000001) / 0x1000000;
        }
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

    public static class Application
    {
        public static event Action quitting;

        public static void Quit()
        {
            quitting?.Invoke();
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The current scene's objects, and the build settings' scenes, each built by its own code.
        public static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        public static void Register(string name, Action build)
        {
            scenes[name] = build;
        }

        // Loads at once: the current scene's objects are destroyed, then the named scene is built.
        public static void LoadSceneAsync(string name)
        {
            foreach (GameObject o in objects)
            {
                o.destroyed = true;
                foreach (Component component in o.components)
                {
                    component.destroyed = true;
                }
            }
            objects.Clear();
            scenes[name]();
        }

        // One frame: each new behaviour's Start, then every behaviour's Update.
        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
            }
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                behaviour.Call("Update");
            }
        }

        // The behaviours on the scene's shown objects, which alone get frames and clicks.
        public static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject o in objects)
            {
                if (o.activeSelf)
                {
                    foreach (Component component in o.components)
                    {
                        if (component is MonoBehaviour behaviour)
                        {
                            behaviours.Add(behaviour);
                        }
                    }
                }
            }
            return behaviours;
        }
    }
}

// Stand-in for the Unity engine, which is not on these machines: only the members that the game's
// scripts, the example and the tests call. The example and the tests play the engine's part.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject gameObject in GameObject.Scene)
            {
                if (type.IsInstanceOfType(gameObject))
                {
                    found.Add(gameObject);
                }
                found.AddRange(gameObject.Components.FindAll(type.IsInstanceOfType));
            }
            Array result = Array.CreateInstance(type, found.Count);
            ((System.Collections.IList)found).CopyTo(result, 0);
            return (Object[])result;
        }

        // For the tests: takes a GameObject out of the scene.
        public static void Destroy(Object obj)
        {
            GameObject.Scene.Remove(obj as GameObject);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
    }

    public class MonoBehaviour : Component
    {
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> Scene = new List<GameObject>();
        internal readonly List<Component> Components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            Scene.Add(this);
        }

        public static GameObject Find(string name)
        {
            return Scene.Find(gameObject => gameObject.name == name);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.name = name;
            component.gameObject = this;
            Components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return (T)(object)Components.Find(component => component is T);
        }

        // Calls the named method, private ones too, on each component that has it, as Unity calls
        // Start, Update and OnApplicationQuit.
        public void SendMessage(string methodName)
        {
            foreach (Component component in Components.ToArray())
            {
                MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (method != null)
                {
                    method.Invoke(component, null);
                }
            }
        }
    }

    public class HideInInspector : Attribute
    {
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Time
    {
        // Set by whoever plays the engine's part, before each frame.
        public static float deltaTime;
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        // For the tests: makes the draws repeatable.
        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        // The upper bound is left out, as in Unity's int version.
        public static int Range(int min, int max)
        {
            return generator.Next(min, max);
        }
    }

    // Kept as "key=value" lines in PlayerPrefs.txt in the working folder, so that they outlive
    // the run, as Unity's prefs do. Delete the file to start afresh.
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";

        static Dictionary<string, int> Load()
        {
            Dictionary<string, int> prefs = new Dictionary<string, int>();
            if (File.Exists(FileName))
            {
                foreach (string line in File.ReadAllLines(FileName))
                {
                    string[] parts = line.Split('=');
                    prefs[parts[0]] = int.Parse(parts[1]);
                }
            }
            return prefs;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return Load().TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> prefs = Load();
            prefs[key] = value;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> pref in prefs)
            {
                lines.Add(pref.Key + "=" + pref.Value);
            }
            File.WriteAllLines(FileName, lines);
        }
    }
}

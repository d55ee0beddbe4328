// Stand-in for the Unity engine: the scenes in build order and the frame loop that Unity runs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        static readonly List<(string name, Action build)> scenes = new List<(string name, Action build)>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static int next = -1;
        public static int loadedLevel { get; private set; }
        /// <summary>Set by Quit; the host stops reading commands then.</summary>
        public static bool quit;

        /// <summary>Registers a scene at the next build index; build creates its objects.</summary>
        public static void AddScene(string name, Action build) => scenes.Add((name, build));
        public static void LoadLevel(string name) => next = scenes.FindIndex(s => s.name == name);
        public static void LoadLevel(int index) => next = index;
        public static void OpenURL(string url) => Console.WriteLine("url: " + url);

        public static void Quit()
        {
            Console.WriteLine("quit");
            quit = true;
        }

        /// <summary>
        /// One frame of 0.02 s of scaled time: Update on the behaviours of active objects, then the
        /// due coroutines and invokes. A level load asked by a click is done before the frame, one
        /// asked during the frame at its end.
        /// </summary>
        public static void Frame()
        {
            LoadNext();
            Time.deltaTime = 0.02f * Time.timeScale;
            Time.clock += Time.deltaTime;
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour.gameObject.activeInHierarchy) behaviour.Call("Update");
            }
            Input.keyDown = null;
            foreach (MonoBehaviour behaviour in Behaviours()) behaviour.RunDue();
            LoadNext();
        }

        static void LoadNext()
        {
            if (next < 0) return;
            loadedLevel = next;
            next = -1;
            objects.Clear();
            Console.WriteLine("scene: " + scenes[loadedLevel].name);
            scenes[loadedLevel].build();
            List<MonoBehaviour> behaviours = Behaviours();
            foreach (MonoBehaviour behaviour in behaviours) behaviour.Call("Awake");
            foreach (MonoBehaviour behaviour in behaviours) behaviour.Call("Start");
        }

        static List<MonoBehaviour> Behaviours() => objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
    }

    public static class PlayerPrefs
    {
        /// <summary>The text file that keeps the values, one key=value a line.</summary>
        public static string path = "playerprefs.txt";

        static Dictionary<string, int> Read() => System.IO.File.Exists(path)
            ? System.IO.File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static bool HasKey(string key) => Read().ContainsKey(key);
        public static int GetInt(string key) => Read().TryGetValue(key, out int value) ? value : 0;

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> values = Read();
            values[key] = value;
            System.IO.File.WriteAllLines(path, values.Select(p => p.Key + "=" + p.Value));
        }
    }
}

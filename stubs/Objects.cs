// Stand-in for the Unity engine: game objects, their components and the behaviours' coroutines.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class GameObject
    {
        public string name;
        public string tag = "Untagged";
        public Transform transform;
        public bool activeSelf { get; private set; } = true;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Application.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only sets the flag: unlike Unity, no OnEnable or OnDisable is called.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public static GameObject Find(string name) => Application.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
        public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Application.objects.Where(o => o.activeInHierarchy && o.tag == tag).ToArray();
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 eulerAngles;
        public Transform parent;
        public string name => gameObject.name;
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    public class Camera : Component
    {
        /// <summary>
        /// With no MainCamera-tagged object this stub throws, unlike Unity, which gives null.
        /// </summary>
        public static Camera main => GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
    }

    public class MonoBehaviour : Component
    {
        class Pending
        {
            public string name;
            public IEnumerator routine;
            public double due;
        }

        readonly List<Pending> pending = new List<Pending>();

        /// <summary>
        /// Copies only the name, tag, active flag and position; Unity clones the components and
        /// children too.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            GameObject copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.SetActive(original.activeSelf);
            copy.transform.position = original.transform.position;
            return copy;
        }

        public void Invoke(string methodName, float time) => pending.Add(new Pending { name = methodName, due = Time.clock + time });

        public void StartCoroutine(string methodName)
        {
            Pending coroutine = new Pending { name = methodName, routine = (IEnumerator)Call(methodName) };
            pending.Add(coroutine);
            Step(coroutine);
        }

        public void StopCoroutine(string methodName) => pending.RemoveAll(p => p.routine != null && p.name == methodName);

        internal object Call(string methodName) =>
            GetType().GetMethod(methodName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)?.Invoke(this, null);

        /// <summary>Runs the invokes and coroutine steps whose scaled time has come.</summary>
        internal void RunDue()
        {
            foreach (Pending p in pending.ToList())
            {
                if (!pending.Contains(p) || p.due > Time.clock + 1e-6) continue;
                if (p.routine != null) Step(p);
                else
                {
                    pending.Remove(p);
                    Call(p.name);
                }
            }
        }

        void Step(Pending coroutine)
        {
            if (coroutine.routine.MoveNext()) coroutine.due = Time.clock + ((coroutine.routine.Current as WaitForSeconds)?.seconds ?? 0);
            else pending.Remove(coroutine);
        }
    }
}

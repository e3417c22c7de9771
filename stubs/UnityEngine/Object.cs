// Stand-in for the Unity engine: objects, components and the loaded scene, with the
// MonoBehaviour messages and coroutines that the scripts rely on. It draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>The first active object of that type in the loaded scene, or null.</summary>
        public static Object FindObjectOfType(Type type)
        {
            return GameObject.Live<Component>().FirstOrDefault(type.IsInstanceOfType);
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return GameObject.Live<T>().ToArray();
        }

        /// <summary>Copies the object, its children and their components into the scene. They wake
        /// only once the whole copy is made with its public fields set.</summary>
        public static GameObject Instantiate(GameObject original)
        {
            GameObject.building = true;
            var copy = Copy(original, null);
            GameObject.building = false;
            GameObject.WakeAll();
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent)
        {
            var go = new GameObject(original.name);
            go.active = original.active;
            go.transform.localPos = original.transform.localPos;
            go.transform.localRot = original.transform.localRot;
            if (parent != null) {
                go.transform.parentTransform = parent;
                parent.children.Add(go.transform);
            }
            foreach (var c in original.components.Skip(1)) {
                var n = (Component)Activator.CreateInstance(c.GetType());
                // Only public fields are copied, and references into the original keep pointing at
                // it. Unity also copies serialized private fields and repoints such references to
                // the copy.
                foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
                    var v = f.GetValue(c);
                    // Arrays and lists are copied, never shared with the original or another copy.
                    if (v is Array a)
                        v = a.Clone();
                    else if (v is IList && v.GetType().IsGenericType)
                        v = Activator.CreateInstance(v.GetType(), v);
                    f.SetValue(n, v);
                }
                go.Attach(n);
            }
            foreach (var child in original.transform.children)
                Copy(child.gameObject, go.transform);
            return go;
        }

        /// <summary>Takes the object and its children out of the scene.</summary>
        public static void Destroy(Object obj)
        {
            var go = (GameObject)obj;
            // Destruction is immediate and the object never compares equal to null. Unity destroys
            // at the end of the frame and then treats it as null, and also accepts components.
            go.inScene = false;
            GameObject.scene.Remove(go);
            foreach (var child in go.transform.children)
                Destroy(child.gameObject);
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> scene = new List<GameObject>();
        internal static bool building;
        internal List<Component> components = new List<Component>();
        internal bool inScene = true;
        internal bool active = true;

        /// <summary>Joins the loaded scene.</summary>
        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            scene.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            active = value;
            WakeAll();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            Attach(c);
            WakeAll();
            return c;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        internal static List<T> Live<T>()
        {
            return scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();
        }

        /// <summary>Runs Awake once on each behaviour that is active in the scene, in the order made;
        /// while a scene or a copy is being made, it waits until that is done.</summary>
        internal static void WakeAll()
        {
            if (building)
                return;
            foreach (var b in Live<MonoBehaviour>()) {
                if (!b.awoken && b.live) {
                    b.awoken = true;
                    b.Send("Awake");
                }
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        internal bool live { get { return gameObject.inScene && gameObject.activeInHierarchy; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        internal Vector3 localPos;
        internal Quaternion localRot = Quaternion.identity;

        /// <summary>Setting it keeps the place in the world.</summary>
        public Transform parent {
            get { return parentTransform; }
            set {
                var p = position;
                var r = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public Vector3 position {
            get { return parent == null ? localPos : parent.position + parent.rotation * localPos; }
            set { localPos = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
        }

        public Quaternion rotation {
            get { return parent == null ? localRot : parent.rotation * localRot; }
            set { localRot = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 eulerAngles {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Vector3 localEulerAngles {
            get { return localRot.eulerAngles; }
            set { localRot = Quaternion.Euler(value.x, value.y, value.z); }
        }
    }

    public class MonoBehaviour : Component
    {
        internal static List<Routine> routines = new List<Routine>();
        internal bool awoken, started;

        /// <summary>Calls the message by name, private or public, where the script has it.</summary>
        internal void Send(string message)
        {
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        /// <summary>Runs at once up to the first yield.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            var r = new Routine { owner = this, body = routine };
            if (r.Step())
                routines.Add(r);
        }
    }

    internal class Routine
    {
        internal MonoBehaviour owner;
        internal IEnumerator body;
        int frame;
        float wakeAt;

        internal bool due { get { return Time.frameCount >= frame && Time.time >= wakeAt; } }

        internal bool Step()
        {
            if (!body.MoveNext())
                return false;
            frame = Time.frameCount + 1;
            // Any other yield, WaitForEndOfFrame included, resumes next frame after Update; Unity
            // resumes WaitForEndOfFrame at the end of the same frame.
            wakeAt = body.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame
    {
    }

    public class ScriptableObject : Object
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static Dictionary<int, Action> builders = new Dictionary<int, Action>();

        /// <summary>For the start: the code that builds the scene with that build index.</summary>
        public static void Register(int buildIndex, Action build)
        {
            builders[buildIndex] = build;
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            foreach (var go in GameObject.scene)
                go.inScene = false;
            GameObject.scene.Clear();
            GameObject.building = true;
            builders[sceneBuildIndex]();
            GameObject.building = false;
            GameObject.WakeAll();
        }

        /// <summary>For the start: one frame of the active objects, then the clock moves on.</summary>
        public static void RunFrame()
        {
            foreach (var b in GameObject.Live<MonoBehaviour>()) {
                if (!b.started && b.live) {
                    b.started = true;
                    b.Send("Start");
                }
            }
            Send("Update");
            foreach (var r in MonoBehaviour.routines.ToArray()) {
                // Coroutines of a destroyed object stop.
                if (!r.owner.gameObject.inScene)
                    MonoBehaviour.routines.Remove(r);
                else if (r.owner.live && r.due && !r.Step())
                    MonoBehaviour.routines.Remove(r);
            }
            Send("LateUpdate");
            foreach (var a in GameObject.Live<Animator>())
                a.Step();
            Time.frameCount++;
        }

        static void Send(string message)
        {
            foreach (var b in GameObject.Live<MonoBehaviour>()) {
                if (b.started && b.live)
                    b.Send(message);
            }
        }
    }
}

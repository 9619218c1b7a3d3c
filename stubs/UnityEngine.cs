// Stand-in for the Unity engine's core, not the engine itself: objects, components, their
// lifecycle, coroutines and the frame loop, with only the members that src/ calls. Class Host is
// not Unity API: it is the host's part (stepping frames, pressing the mouse, keeping prefabs).
#pragma warning disable CS0660, CS0661
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>
        /// Components get no name of their own here; in Unity a component's name is its
        /// GameObject's name.
        /// </summary>
        public string name;
        internal bool destroyed;

        static bool dead(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => dead(a) ? dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !dead(o);

        internal Object clone() => (Object)MemberwiseClone();

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj) => Host.destroyQueue.Add(obj);
        /// <summary>
        /// Unity also accepts a component and keeps its GameObject; here anything but a GameObject
        /// throws at the cast.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj) => ((GameObject)obj).kept = true;
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Host.roots.ToArray().SelectMany(root => root.tree()).SelectMany(g => g.components).OfType<T>().ToArray();

        /// <summary>Copies the object with its children and components under parent, then wakes the copy.</summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            // The copy keeps the source's name, where Unity names it with "(Clone)" appended.
            GameObject copy = Host.copy(original, copies);
            foreach (Component component in copies.Values.OfType<Component>())
            {
                Host.pointIntoCopy(component, copies);
            }
            copy.transform.parent = parent;
            copy.SetActive(original.activeSelf);
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool kept;
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Host.roots.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent is null ? Host.roots.Contains(this) : transform.parent.gameObject.activeInHierarchy);

        /// <summary>This object and its active children, depth first; nothing when it is inactive.</summary>
        internal IEnumerable<GameObject> tree() =>
            activeSelf ? transform.children.ToArray().SelectMany(child => child.gameObject.tree()).Prepend(this) : Enumerable.Empty<GameObject>();

        /// <summary>
        /// Deactivating sends no OnDisable here, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!was && activeInHierarchy)
            {
                Host.wake(this);
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!components.Any(required.type.IsInstanceOfType))
                {
                    AddComponent(required.type);
                }
            }
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (activeInHierarchy && component is MonoBehaviour behaviour)
            {
                Host.wake(behaviour);
            }
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => tree().SelectMany(g => g.components).OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

        /// <summary>
        /// Inactive GameObjects on the way up are searched too; by default Unity takes a component
        /// only from an active one.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t is not null; t = t.parent)
            {
                foreach (T found in t.gameObject.components.OfType<T>())
                {
                    return found;
                }
            }
            return default;
        }
    }

    /// <summary>Position is the parent's position plus localPosition; setting the parent keeps localPosition.</summary>
    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        /// <summary>
        /// Kept as set: neither a parent's rotation nor its scale affects this value or the child's
        /// position, unlike Unity.
        /// </summary>
        public Quaternion rotation;

        public Vector3 position
        {
            get => parent is null ? localPosition : parent.position + localPosition;
            set => localPosition = parent is null ? value : value - parent.position;
        }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                // Unity's parent setter keeps the world position instead, and moves localPosition
                // to match.
                bool was = gameObject.activeInHierarchy;
                Host.detach(gameObject);
                parentTransform = value;
                if (value is null) { Host.roots.Add(gameObject); } else { value.children.Add(this); }
                if (!was && gameObject.activeInHierarchy)
                {
                    Host.wake(gameObject);
                }
            }
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: setting it sends no OnEnable or OnDisable, as Unity would.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, startCalled;

        /// <summary>Runs the routine to its first yield at once.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Host.run(routine, this);

        public void StopCoroutine(Coroutine routine) => routine.stopped = true;
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal bool stopped;
        internal object waitingFor;
        internal float until;
        internal int frame;
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame { }

    public static class Time
    {
        /// <summary>Each frame advances game time by this fixed step.</summary>
        public static float deltaTime = 0.05f;
        public static float time;
    }

    public static class Input
    {
        internal static bool down;
        public static Vector3 mousePosition;
        /// <summary>
        /// Buttons 1 and 2 are never down here, unlike Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
    }

    /// <summary>Not Unity API: the host's part of the engine.</summary>
    public static class Host
    {
        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<Object> destroyQueue = new List<Object>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static Vector3? pressed;
        static int frame;

        /// <summary>Keeps the object out of the scene as an original for Instantiate.</summary>
        public static GameObject MakePrefab(GameObject gameObject)
        {
            roots.Remove(gameObject);
            return gameObject;
        }

        /// <summary>Presses the left mouse button at a screen point for the next frame.</summary>
        public static void Press(Vector3 screenPoint) => pressed = screenPoint;

        /// <summary>One frame: mouse, Start, Update, coroutines, end of frame, destroys.</summary>
        public static void Step()
        {
            frame++;
            Time.time = frame * Time.deltaTime;
            Input.down = pressed.HasValue;
            Input.mousePosition = pressed ?? Input.mousePosition;
            pressed = null;
            if (Input.down && Camera.main && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit))
            {
                foreach (MonoBehaviour behaviour in hit.collider.gameObject.components.OfType<MonoBehaviour>().ToArray())
                {
                    send(behaviour, "OnMouseDown");
                }
            }
            MonoBehaviour[] behaviours = Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.awoken).ToArray();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.startCalled && b.enabled))
            {
                behaviour.startCalled = true;
                send(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.startCalled && b.enabled && b.gameObject.activeInHierarchy))
            {
                send(behaviour, "Update");
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                // A routine waiting on anything else, such as another Coroutine, never resumes
                // here, whereas Unity resumes it when that finishes.
                if (c.frame < frame && (c.waitingFor == null || c.waitingFor is WaitForSeconds && Time.time >= c.until))
                {
                    advance(c);
                }
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.waitingFor is WaitForEndOfFrame)
                {
                    advance(c);
                }
            }
            coroutines.RemoveAll(c => c.stopped);
            while (destroyQueue.Count > 0)
            {
                Object obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                destroyNow(obj);
            }
            Input.down = false;
        }

        public static void Steps(int count)
        {
            for (int i = 0; i < count; i++) { Step(); }
        }

        /// <summary>Empties the scene (kept objects too) and starts time over.</summary>
        public static void Reset()
        {
            foreach (GameObject root in roots.ToArray()) { destroyNow(root); }
            destroyQueue.Clear();
            coroutines.Clear();
            frame = 0;
            Time.time = 0;
            pressed = null;
        }

        internal static Coroutine run(IEnumerator routine, MonoBehaviour owner = null)
        {
            Coroutine c = new Coroutine { routine = routine, owner = owner };
            coroutines.Add(c);
            advance(c);
            return c;
        }

        static void advance(Coroutine c)
        {
            // Besides StopCoroutine, only a destroyed owner ends a routine here; Unity also stops
            // an owner's coroutines when its GameObject is deactivated.
            if (c.stopped || c.owner is not null && c.owner == null || !c.routine.MoveNext())
            {
                c.stopped = true;
                return;
            }
            c.waitingFor = c.routine.Current;
            c.frame = frame;
            c.until = Time.time + ((c.waitingFor as WaitForSeconds)?.seconds ?? 0);
        }

        internal static void send(MonoBehaviour behaviour, string message)
        {
            (Type, string) key = (behaviour.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
            {
                messages[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            }
            method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        /// <summary>Awake once, then OnEnable when enabled.</summary>
        internal static void wake(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                send(behaviour, "Awake");
            }
            if (behaviour.enabled)
            {
                send(behaviour, "OnEnable");
            }
        }

        internal static void wake(GameObject gameObject)
        {
            foreach (MonoBehaviour behaviour in gameObject.tree().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
            {
                wake(behaviour);
            }
        }

        internal static void detach(GameObject gameObject)
        {
            if (gameObject.transform.parent is null) { roots.Remove(gameObject); } else { gameObject.transform.parent.children.Remove(gameObject.transform); }
        }

        static void destroyNow(Object obj)
        {
            if (obj is null || obj.destroyed)
            {
                return;
            }
            GameObject gameObject = obj as GameObject ?? (obj as Transform)?.gameObject;
            if (gameObject is null)
            {
                Component component = (Component)obj;
                if (component is MonoBehaviour behaviour && behaviour.awoken) { send(behaviour, "OnDestroy"); }
                component.gameObject.components.Remove(component);
                component.destroyed = true;
                return;
            }
            foreach (Transform child in gameObject.transform.children.ToArray())
            {
                destroyNow(child.gameObject);
            }
            foreach (Component component in gameObject.components.ToArray())
            {
                // No OnDisable comes before OnDestroy here, as it would in Unity for an enabled,
                // active behaviour.
                if (component is MonoBehaviour behaviour && behaviour.awoken) { send(behaviour, "OnDestroy"); }
                component.destroyed = true;
            }
            detach(gameObject);
            gameObject.destroyed = true;
        }

        /// <summary>Copies the hierarchy inactive and unwoken; copies records original to copy.</summary>
        internal static GameObject copy(GameObject original, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(original.name) { activeSelf = false };
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.rotation = original.transform.rotation;
            foreach (Component component in original.components.Where(c => c is not Transform))
            {
                // MemberwiseClone copies every field, private and unserialized ones too, and
                // shares lists and dictionaries with the source; Unity copies only serialized
                // fields and gives the rest their initial values.
                Component clone = (Component)component.clone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour behaviour) { behaviour.awoken = behaviour.startCalled = false; }
                copy.components.Add(clone);
                copies[component] = clone;
            }
            foreach (Transform child in original.transform.children)
            {
                GameObject childCopy = Host.copy(child.gameObject, copies);
                childCopy.transform.parent = copy.transform;
                childCopy.activeSelf = child.gameObject.activeSelf;
            }
            return copy;
        }

        /// <summary>Points a copied component's references into the copied hierarchy; arrays are copied too.</summary>
        internal static void pointIntoCopy(Component component, Dictionary<Object, Object> copies)
        {
            for (Type type = component.GetType(); type != typeof(Component) && type != typeof(Transform); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(component);
                    // Only arrays are rebuilt and remapped; a List keeps pointing at the source's
                    // objects, where Unity remaps serialized lists too.
                    if (value is Array array)
                    {
                        value = array = (Array)array.Clone();
                        for (int i = 0; i < array.Length; i++)
                        {
                            if (array.GetValue(i) is Object element && copies.TryGetValue(element, out Object elementCopy)) { array.SetValue(elementCopy, i); }
                        }
                    }
                    else if (value is Object obj && copies.TryGetValue(obj, out Object objCopy))
                    {
                        value = objCopy;
                    }
                    field.SetValue(component, value);
                }
            }
        }
    }
}

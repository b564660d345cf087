// Stand-in for the Unity engine: objects, components, the hierarchy and the player loop that a host drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>Takes effect at the end of the frame; a texture's pixels are dropped at once.</summary>
        public static void Destroy(Object obj)
        {
            // Only GameObjects and textures are handled; destroying a component does nothing in
            // this stub, whereas Unity removes it.
            if (obj is GameObject)
            {
                Engine.destroyed.Add((GameObject)obj);
            }
            else if (obj is Texture2D)
            {
                ((Texture2D)obj).pixels = null;
            }
        }

        public static GameObject Instantiate(GameObject original)
        {
            GameObject copy = new GameObject(original.name + "(Clone)");
            copy.activeSelf = original.activeSelf;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            // Components are copied field by field, so a field pointing into the original's
            // hierarchy still points there; Unity remaps such references to the copy.
            foreach (Component c in original.components.Skip(1))
            {
                Component clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour)
                {
                    ((MonoBehaviour)clone).started = false;
                }
                copy.components.Add(clone);
            }
            foreach (Transform child in original.transform.children)
            {
                // Children go through this same method and so also get "(Clone)" appended, whereas
                // Unity adds it only to the root's name.
                Instantiate(child.gameObject).transform.parent = copy.transform;
            }
            return copy;
        }
    }

    public class GameObject : Object
    {
        public Transform transform;
        public bool activeSelf = true;
        internal List<Component> components = new List<Component>();

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Of the listed types only RectTransform is used; Unity adds every listed component.
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // This stub never calls Awake, whereas Unity calls it when a component is added to an
            // active object.
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                // The local position is kept, so the world position changes; Unity's parent setter
                // keeps the world position instead.
                if (parentTransform != null)
                {
                    parentTransform.children.Remove(this);
                }
                parentTransform = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
            }
        }

        public Vector3 position
        {
            // Only the positions are added up; Unity also applies each parent's rotation and
            // scale.
            get { return parent == null ? localPosition : parent.position + localPosition; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }

    public class RectTransform : Transform
    {
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal double due;
        internal int frame;
        internal bool endOfFrame;
        internal bool stopped;
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { routine = routine };
            Engine.Resume(c);
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            routine.stopped = true;
            Engine.routines.Remove(routine);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Invoke { target = this, method = methodName, due = Engine.time + time, rate = repeatRate });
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

    /// <summary>
    /// The host's side of the engine: it runs frames, presses keys and resets the scene.
    /// </summary>
    public static class Engine
    {
        internal class Invoke
        {
            public MonoBehaviour target;
            public string method;
            public double due;
            public float rate;
        }

        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroyed = new List<GameObject>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Invoke> invokes = new List<Invoke>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static double time;
        internal static int frame;

        public static void Press(KeyCode key)
        {
            keys.Add(key);
        }

        /// <summary>Runs one frame after the given seconds have passed.</summary>
        public static void Frame(float seconds)
        {
            time += seconds;
            frame++;
            List<MonoBehaviour> live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour b in live.Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (MonoBehaviour b in live)
            {
                Call(b, "Update");
            }
            foreach (Invoke i in invokes.Where(i => i.due <= time).ToList())
            {
                i.due += i.rate;
                Call(i.target, i.method);
            }
            foreach (Coroutine c in routines.Where(c => !c.endOfFrame && c.frame < frame && c.due <= time).ToList())
            {
                routines.Remove(c);
                Resume(c);
            }
            DG.Tweening.Tweener.UpdateAll(seconds);
            foreach (Coroutine c in routines.Where(c => c.endOfFrame).ToList())
            {
                routines.Remove(c);
                Resume(c);
            }
            foreach (GameObject o in destroyed)
            {
                o.transform.parent = null;
                objects.RemoveAll(x => x == o || IsChildOf(x.transform, o.transform));
            }
            destroyed.Clear();
            keys.Clear();
        }

        /// <summary>Empties the scene, for a host that builds a new one.</summary>
        public static void Reset()
        {
            objects.Clear();
            destroyed.Clear();
            routines.Clear();
            invokes.Clear();
            keys.Clear();
            DG.Tweening.Tweener.tweens.Clear();
            Camera.main = null;
        }

        static bool IsChildOf(Transform t, Transform root)
        {
            return t.parent != null && (t.parent == root || IsChildOf(t.parent, root));
        }

        internal static void Resume(Coroutine c)
        {
            Run(() =>
            {
                if (!c.routine.MoveNext() || c.stopped)
                {
                    return;
                }
                object wait = c.routine.Current;
                c.endOfFrame = wait is WaitForEndOfFrame;
                c.frame = frame;
                c.due = time + (wait is WaitForSeconds ? ((WaitForSeconds)wait).seconds : 0);
                routines.Add(c);
            });
        }

        static void Call(MonoBehaviour target, string method)
        {
            MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null)
            {
                Run(() => m.Invoke(target, null));
            }
        }

        static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.Log(e is TargetInvocationException ? e.InnerException : e);
            }
        }
    }
}

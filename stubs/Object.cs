// Stand-in for the Unity engine's object model: Object, GameObject, Component, Transform and
// MonoBehaviour. Plain: no physics, no rendering. A destroyed object compares equal to null.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aGone = (object)a == null || a.destroyed, bGone = (object)b == null || b.destroyed;
            return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return o != null; }

        public override bool Equals(object other) { return other is Object o && this == o; }

        public override int GetHashCode() { return base.GetHashCode(); }

        // Clones the object with its children and their components, then awakes the clones.
        public static GameObject Instantiate(GameObject original)
        {
            var clones = new List<Component>();
            var copy = Clone(original, null, clones);
            Engine.Awake(clones);
            return copy;
        }

        static GameObject Clone(GameObject source, Transform parent, List<Component> clones)
        {
            var copy = new GameObject(source.name) { tag = source.tag, active = source.active };
            copy.transform.position = source.transform.position;
            copy.transform.eulerAngles = source.transform.eulerAngles;
            copy.transform.parent = parent;
            foreach (var component in source.components.Where(c => !(c is Transform)))
            {
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                clone.awoken = clone.started = false;
                copy.components.Add(clone);
                clones.Add(clone);
            }
            foreach (var child in source.transform.children)
            {
                Clone(child.gameObject, copy.transform, clones);
            }
            return copy;
        }

        // The object, its children and components are gone at once.
        public static void Destroy(Object obj)
        {
            if (obj is Component component)
            {
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                return;
            }
            var gameObject = (GameObject)obj;
            gameObject.destroyed = true;
            gameObject.components.ForEach(c => c.destroyed = true);
            gameObject.transform.parent = null;
            while (gameObject.transform.children.Count > 0)
            {
                Destroy(gameObject.transform.children[0].gameObject);
            }
            Engine.objects.Remove(gameObject);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, kept;

        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get; }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            active = value;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        // Outside a scene build the new component awakes at once.
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (!Engine.building)
            {
                Engine.Awake(new[] { component });
            }
            return component;
        }

        // Host: collisions are delivered with it.
        public void SendMessage(string methodName, object value)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToArray())
            {
                Engine.Send(behaviour, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;

        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            for (int i = 0; found == null && i < transform.childCount; i++)
            {
                found = transform.GetChild(i).GetComponentInChildren<T>();
            }
            return found;
        }
    }

    // The world position is kept when the parent changes, and children don't move with it.
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 position { get; set; }

        public Vector3 eulerAngles { get; set; }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void Rotate(Vector3 eulers)
        {
            var angles = eulerAngles;
            eulerAngles = new Vector3(angles.x + eulers.x, angles.y + eulers.y, angles.z + eulers.z);
        }
    }

    public class MonoBehaviour : Component
    {
        public static void print(object message)
        {
            Debug.Log(message);
        }

        // Runs to the first yield at once.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, steps = routine };
            Engine.routines.Add(coroutine);
            Engine.Step(coroutine);
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            Engine.routines.Remove(routine);
        }

        public void Invoke(string methodName, float time)
        {
            StartCoroutine(InvokeLater(methodName, time));
        }

        IEnumerator InvokeLater(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Engine.Send(this, methodName, null);
        }
    }
}

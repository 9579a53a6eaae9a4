// Stand-in for Unity's engine (UnityEngine): objects, components and behaviours, with only the members
// that the game's scripts and the example host call. Not Unity: a plain model so the scripts can run.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Only a null reference counts as false in this stub, unlike Unity, where a destroyed
        /// object also converts to false.
        /// </summary>
        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        // A copy of the object and its components, placed at the root of the loaded scene.
        public static GameObject Instantiate(GameObject original)
        {
            // Only this object's own components are copied here, unlike Unity's Instantiate, which
            // also clones every child under it.
            GameObject copy = new GameObject(original.name + "(Clone)");
            copy.tag = original.tag;
            copy.activeSelf = original.activeSelf;
            copy.components.Clear();
            foreach (Component c in original.components)
            {
                Component clone = (Component)c.MemberwiseClone();
                if (clone is Transform t)
                    t.Detach();
                copy.Attach(clone);
            }
            return copy;
        }

        public static T FindObjectOfType<T>() where T : Component
        {
            return (T)FindObjectOfType(typeof(T));
        }

        // The first component of that type on an active object of the loaded scene.
        public static Object FindObjectOfType(System.Type type)
        {
            return Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).FirstOrDefault(type.IsInstanceOfType);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public string tag { get { return gameObject.tag; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        static readonly Dictionary<(System.Type, string), MethodInfo> methods = new Dictionary<(System.Type, string), MethodInfo>();
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.InvokeRepeating(this, methodName, time, repeatRate);
        }

        internal void Wake()
        {
            if (awoken)
                return;
            awoken = true;
            Call("Awake", null);
        }

        // Calls the script's method of that name, if it has one, passing value where it takes one.
        internal bool Call(string method, object value)
        {
            (System.Type, string) key = (GetType(), method);
            if (!methods.TryGetValue(key, out MethodInfo m))
                methods[key] = m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null)
                return false;
            object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
            m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
            return true;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;

        // A new object in the loaded scene; a RectTransform among the types replaces its Transform.
        public GameObject(string name, params System.Type[] types)
        {
            this.name = name;
            Attach(types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            foreach (System.Type type in types.Where(t => t != typeof(RectTransform)))
                AddComponent(type);
            Engine.Objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            // Only this object's own behaviours are woken here, unlike Unity, which also runs
            // Awake for behaviours on children that become active with it.
            if (activeInHierarchy)
                foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
                    b.Wake();
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(System.Type type)
        {
            Component c = (Component)System.Activator.CreateInstance(type);
            Attach(c);
            return c;
        }

        // Calls the method on every behaviour of this object, as Unity's SendMessage does.
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
                received |= b.Call(methodName, value);
            if (!received)
                Debug.Log("SendMessage " + methodName + " has no receiver!");
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b)
            {
                b.awoken = b.started = false;
                if (activeInHierarchy)
                    b.Wake();
            }
        }

        public static GameObject Find(string name)
        {
            // Only an exact object name matches in this stub, unlike Unity, whose Find also
            // accepts a path with slashes.
            return Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }
    }
}

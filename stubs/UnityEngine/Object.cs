// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component and
// Transform): a plain stand-in, not a rebuild. The engine's own work here is the scene list, the
// component lookups, messages, activation and destruction that the game's scripts rely on.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        // As in the engine, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return o != null; }

        /// <summary>
        /// Equality is by reference here, so a destroyed object is not Equal to null, unlike Unity,
        /// whose Equals treats a destroyed object as null as == does.
        /// </summary>
        public override bool Equals(object other) { return ReferenceEquals(this, other); }

        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// Gives the bare name, unlike Unity, which adds the type in parentheses.
        /// </summary>
        public override string ToString() { return name; }

        // Destroyed at the end of the frame, as the engine does.
        public static void Destroy(Object o) { PlayerLoop.destroyQueue.Add(o); }

        public static void DestroyImmediate(Object o)
        {
            if (o == null) return;
            GameObject go = o as GameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyImmediate(child.gameObject);
                foreach (Component c in go.components.ToArray().Reverse()) go.RemoveComponent(c);
                go.transform.SetParent(null);
                GameObject.all.Remove(go);
            }
            else if (o is Component && !(o is Transform)) ((Component)o).gameObject.RemoveComponent((Component)o);
            o.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object o)
        {
            GameObject go = o is Component ? ((Component)o).gameObject : (GameObject)o;
            go.transform.Root().gameObject.persistent = true;
        }
    }

    public class ScriptableObject : Object { }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal bool persistent;
        bool active = true;

        public Transform transform;
        public int layer;
        public string tag = "Untagged";

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            all.Add(this);
            transform = AddComponent<Transform>();
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            Behaviour[] behaviours = transform.Descendants().SelectMany(t => t.gameObject.components).OfType<Behaviour>().ToArray();
            bool[] before = behaviours.Select(b => b.isActiveAndEnabled).ToArray();
            active = value;
            for (int i = 0; i < behaviours.Length; i++) behaviours[i].EnabledChanged(before[i]);
        }

        // As the engine's serializer does, null public lists and arrays start empty. Awake and
        // OnEnable run at once on an active object, otherwise when it is first activated.
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (field.GetValue(component) != null) continue;
                if (field.FieldType.IsArray) field.SetValue(component, Array.CreateInstance(field.FieldType.GetElementType(), 0));
                else if (field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>)) field.SetValue(component, Activator.CreateInstance(field.FieldType));
            }
            components.Add(component);
            Behaviour behaviour = component as Behaviour;
            if (behaviour != null) behaviour.EnabledChanged(false);
            return component;
        }

        internal void RemoveComponent(Component c)
        {
            Behaviour behaviour = c as Behaviour;
            if (behaviour != null && behaviour.isActiveAndEnabled) PlayerLoop.Call(behaviour, "OnDisable");
            components.Remove(c);
            if (behaviour != null && behaviour.awoken) PlayerLoop.Call(behaviour, "OnDestroy");
            c.destroyed = true;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c)); }

        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

        // This object included; inactive objects are skipped.
        public T[] GetComponentsInChildren<T>()
        {
            return transform.Descendants().Where(t => t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.GetComponents<T>()).ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        // Calls the named method, private too, on every component of this object.
        public void SendMessage(string methodName, object value = null)
        {
            // A message no component handles is skipped silently here, unlike Unity, whose default
            // option logs an error when there is no receiver.
            foreach (Component c in components.ToArray())
            {
                MethodInfo method = PlayerLoop.Find(c.GetType(), methodName);
                if (method == null || c.destroyed) continue;
                PlayerLoop.Invoke(c, method, method.GetParameters().Length == 0 ? new object[0] : new[] { value });
            }
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // An undefined tag gives null here, unlike Unity, which throws.
            return all.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }

        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }

        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }

        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }

        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awoken;
        internal bool started;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                bool before = isActiveAndEnabled;
                isEnabled = value;
                EnabledChanged(before);
            }
        }

        public bool isActiveAndEnabled { get { return isEnabled && !destroyed && gameObject.activeInHierarchy; } }

        internal void EnabledChanged(bool wasActiveAndEnabled)
        {
            if (!gameObject.activeInHierarchy) return;
            if (!awoken)
            {
                awoken = true;
                PlayerLoop.Call(this, "Awake");
            }
            if (isActiveAndEnabled != wasActiveAndEnabled) PlayerLoop.Call(this, isActiveAndEnabled ? "OnEnable" : "OnDisable");
        }
    }

    public class MonoBehaviour : Behaviour { }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Vector3 position
        {
            // World position ignores scale here, unlike Unity, which applies the parents' scale
            // too.
            get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
            set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }

        // Keeps the world pose, as the engine does.
        public void SetParent(Transform newParent)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            position = worldPosition;
            rotation = worldRotation;
        }

        /// <summary>
        /// Matches direct children by exact name only, unlike Unity, whose Find also takes a
        /// slash-separated path.
        /// </summary>
        public Transform Find(string childName) { return children.FirstOrDefault(c => c.name == childName); }

        public Transform FindChild(string childName) { return Find(childName); }

        public void LookAt(Vector3 target) { rotation = Quaternion.LookRotation(target - position); }

        internal Transform Root() { return parent == null ? this : parent.Root(); }

        internal IEnumerable<Transform> Descendants() { return new[] { this }.Concat(children.SelectMany(c => c.Descendants())); }
    }
}

// Stand-in for the Unity engine (not Unity's code): objects of the scene, their components and messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // An object tests false once it is null or destroyed.
        public static implicit operator bool(Object o) => (object)o != null && !o.destroyed;

        // Copies name, tag and placement: the placeholder prefabs hold no other component.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Log($"instantiate {copy.name} at {position}");
            return copy;
        }

        public static void Destroy(Object o)
        {
            // The object tests false at once here; Unity only destroys it after the current Update
            // loop, so until then it still tests true.
            o.destroyed = true;
            if (o is GameObject g) g.components.ForEach(c => c.destroyed = true);
            if (o is Component c) c.gameObject.components.Remove(c);
        }

        // The object stays in the scene when Application.LoadLevel empties it.
        public static void DontDestroyOnLoad(Object target) => (target as GameObject ?? ((Component)target).gameObject).persistent = true;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool persistent;
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        // Adds first what the type's RequireComponent asks for; Awake runs at once.
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.type) == null) AddComponent(r.type);
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            Engine.Call(c, "Awake");
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        /// <summary>
        /// No match gives null here; Unity also throws when the tag is not defined in the project.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(g => g && g.tag == tag);

        /// <summary>
        /// A message that no component handles is skipped here; Unity's default logs an error for a
        /// missing receiver.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var c in components.ToArray()) Engine.Call(c, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 forward => rotation * Vector3.forward;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && gameObject;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        // Runs the method up to its first yield; the engine resumes it each frame after Update.
        public void StartCoroutine(string methodName) => Engine.Resume(new Engine.Routine { owner = this, body = (IEnumerator)Engine.Call(this, methodName) });
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type requiredComponent) { type = requiredComponent; }
    }
}

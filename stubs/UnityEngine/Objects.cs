// A plain stand-in for Unity's engine: objects, components and the transform hierarchy.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

#pragma warning disable CS0660, CS0661
namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        Object Live => destroyed ? null : this;

        public static void Destroy(Object obj) => obj.Kill();
        /// <summary>
        /// Accepts only a GameObject, and a component passed here fails the cast and throws;
        /// Unity's version accepts a component and keeps its GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
        internal virtual void Kill() => destroyed = true;

        /// <summary>
        /// Destroy makes an object equal to null at once here, whereas Unity destroys it at the end
        /// of the current frame, so it stays non-null until then.
        /// </summary>
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a?.Live, b?.Live);
        public static bool operator !=(Object a, Object b) => !(a == b);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;
        public bool CompareTag(string tag) => this.tag == tag;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>()
        {
            var found = GetComponent<T>();
            for (int i = 0; found == null && i < transform.childCount; i++)
            {
                var child = transform.GetChild(i).gameObject;
                if (child.activeSelf) found = child.GetComponentInChildren<T>();
            }
            return found;
        }

        public void SendMessage(string methodName, object value = null)
        {
            if (!Engine.Send(this, methodName, value)) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);

        internal override void Kill()
        {
            if (destroyed) return;
            base.Kill();
            foreach (var component in components) component.Kill();
            foreach (var child in transform.children.ToArray()) child.gameObject.Kill();
            transform.SetParent(null);
            Engine.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        internal Transform parent;
        /// <summary>
        /// Holds only a world position, with no local one, so moving a parent does not move its
        /// children, as it would in Unity.
        /// </summary>
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);

        internal Transform() { }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public Transform Find(string path)
        {
            var found = this;
            foreach (var step in path.Split('/')) found = found?.children.FirstOrDefault(c => c.name == step);
            return found;
        }
    }
}

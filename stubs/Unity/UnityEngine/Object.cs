// Stand-in for Unity's scene objects (UnityEngine): Object, GameObject, Component, Transform, behaviours.
using System;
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

        static bool Alive(Object o) { return !(o is null) && !o.destroyed; }

        // Unity's rule: a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) { return Alive(a) ? ReferenceEquals(a, b) : !Alive(b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return Alive(o); }
        public override bool Equals(object o) { return o is Object u ? this == u : false; }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static void Destroy(Object obj)
        {
            // Destruction happens at once and sends neither OnDisable nor OnDestroy, whereas Unity
            // delays it until after the current Update loop and sends both.
            if (obj is GameObject go) go.Remove();
            else if (obj is Component c && Alive(c)) { c.gameObject.components.Remove(c); c.destroyed = true; Engine.Forget(c); }
            else if (!(obj is null)) obj.destroyed = true;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Only a GameObject can be given here, since any other type fails this cast, whereas
            // Unity also accepts a component, copies its whole object and returns the copy's
            // component.
            GameObject copy = Engine.Copy((GameObject)(Object)original, null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return (T)(Object)copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool inScene;
        bool active = true;
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name) : this(name, true) { }

        /// <summary>An object outside the scene (a prefab or placeholder) gets no messages and no frames.</summary>
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            this.inScene = inScene;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            if (inScene) Engine.objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            // Deactivating sends no OnDisable, which Unity sends to the enabled behaviours that
            // stop being active.
            if (!was && activeInHierarchy) Engine.Enable(this);
        }

        /// <summary>The stand-in's scene rule: a missing component is added, so every widget that a view looks up exists.</summary>
        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components) if (c is T t) return t;
            // Unity's GetComponent returns null here instead.
            return (T)AddComponent(typeof(T));
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public T[] GetComponents<T>() where T : Component { return components.OfType<T>().ToArray(); }

        internal Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            Engine.Added(c);
            return c;
        }

        public static GameObject FindWithTag(string tag)
        {
            // An inactive object can be found here, whereas Unity's FindWithTag returns only
            // active objects.
            return Engine.objects.FirstOrDefault(o => o.tag == tag && !o.destroyed);
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        public void SendMessage(string methodName, object value)
        {
            // Components without the method are passed over silently, whereas Unity's SendMessage,
            // by default, logs an error when no component receives the message.
            foreach (Component c in components.ToArray()) Engine.Send(c, methodName, value);
        }

        internal void Remove()
        {
            if (destroyed) return;
            foreach (Transform child in transform.children.ToArray()) child.gameObject.Remove();
            transform.parent?.children.Remove(transform);
            destroyed = true;
            foreach (Component c in components) { c.destroyed = true; Engine.Forget(c); }
            Engine.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

        /// <summary>A copy of this component for another object, made by Instantiate.</summary>
        internal virtual Component CopyTo(GameObject go)
        {
            Component c = (Component)MemberwiseClone();
            c.gameObject = go;
            return c;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool started;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public void StopCoroutine(IEnumerator routine) { Engine.coroutines.RemoveAll(c => c.routine == routine); }
        public void StopAllCoroutines() { Engine.coroutines.RemoveAll(c => c.owner == this); }
    }

    /// <summary>Positions: world = parent's world + local; rotation and scale are not applied to positions.</summary>
    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        internal Transform() { }

        public Transform parent
        {
            get { return parentTransform; }
            set { Vector3 world = position; SetParent(value); position = world; }
        }

        internal void SetParent(Transform value)
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }

        public Vector3 position
        {
            get { return parentTransform is null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform is null ? value : value - parentTransform.position; }
        }

        public Quaternion rotation
        {
            // Adding Euler angles gives the same result as Unity's parent-times-local quaternion
            // product only for turns about a single axis.
            get { return parentTransform is null ? localRotation : Quaternion.Euler(parentTransform.rotation.eulerAngles + localRotation.eulerAngles); }
            set { localRotation = parentTransform is null ? value : Quaternion.Euler(value.eulerAngles - parentTransform.rotation.eulerAngles); }
        }

        public int childCount { get { return children.Count; } }

        /// <summary>The stand-in's scene rule: each missing object on the path is made, active, named by the path's part.</summary>
        public Transform Find(string path)
        {
            Transform cur = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = cur.children.FirstOrDefault(c => c.name == part);
                if (next is null)
                {
                    // Unity's Transform.Find returns null here rather than making an object.
                    next = new GameObject(part, cur.gameObject.inScene).transform;
                    next.SetParent(cur);
                }
                cur = next;
            }
            return cur;
        }

        /// <summary>Walks a copy, so the loop may destroy children.</summary>
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal int startFrame;
        internal bool done;
        internal object waitingFor;
        internal float until;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}

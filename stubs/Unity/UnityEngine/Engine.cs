// Stand-in for Unity's player loop: frames, Unity's messages by reflection, coroutines and queued messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Not a Unity type: the handle that the player uses to run frames and clicks, as Unity's player loop does.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 0.05f;

        /// <summary>The device's storage (PlayerPrefs, device id, persistentDataPath live under it).</summary>
        public static string DataFolder = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".constellation");
        public static bool HasQuit { get; private set; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<Action> nextFrame = new List<Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int frameCount;

        static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[(type, name)] = m;
        }

        /// <summary>Calls a message on a component, with or without its argument; an exception is logged, as Unity does.</summary>
        internal static void Send(Component c, string name, object arg = null)
        {
            MethodInfo m = Method(c.GetType(), name);
            if (m == null || c.destroyed) return;
            try { m.Invoke(c, m.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static void Added(Component c)
        {
            if (!c.gameObject.inScene) return;
            if (c is Behaviour b) behaviours.Add(b);
            // Awake is sent here even when the object is inactive, whereas Unity holds Awake back
            // until the object is first activated.
            Send(c, "Awake");
            if (c.gameObject.activeInHierarchy) Send(c, "OnEnable");
        }

        internal static void Forget(Component c)
        {
            if (c is Behaviour b) behaviours.Remove(b);
            coroutines.RemoveAll(x => x.owner == c);
        }

        internal static void Enable(GameObject go)
        {
            if (!go.activeSelf || !go.inScene) return;
            // OnEnable goes to every component, including disabled behaviours, whereas Unity sends
            // it only to enabled behaviours.
            foreach (Component c in go.components.ToArray()) Send(c, "OnEnable");
            foreach (Transform child in go.transform) Enable(child.gameObject);
        }

        internal static GameObject Copy(GameObject original, Transform parent)
        {
            GameObject copy = CopyTree(original, parent);
            copy.name = original.name + "(Clone)";
            foreach (Component c in Components(copy)) Added(c);
            return copy;
        }

        static GameObject CopyTree(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(original.name, parent is null || parent.gameObject.inScene) { tag = original.tag };
            if (!original.activeSelf) copy.SetActive(false);
            copy.transform.SetParent(parent);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.localRotation = original.transform.localRotation;
            foreach (Component c in original.components.Where(c => !(c is Transform))) copy.components.Add(c.CopyTo(copy));
            foreach (Transform child in original.transform.children) CopyTree(child.gameObject, copy.transform);
            return copy;
        }

        static IEnumerable<Component> Components(GameObject go)
        {
            return go.components.Where(c => !(c is Transform)).Concat(go.transform.children.SelectMany(t => Components(t.gameObject))).ToList();
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { routine = routine, owner = owner, startFrame = frameCount };
            coroutines.Add(c);
            Resume(c);
            return c;
        }

        static void Resume(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more) { c.done = true; coroutines.Remove(c); return; }
            c.waitingFor = c.routine.Current;
            if (c.waitingFor is WaitForSeconds w) c.until = Time.time + w.seconds;
        }

        static bool Ready(Coroutine c)
        {
            if (c.waitingFor is WaitForSeconds) return Time.time >= c.until;
            if (c.waitingFor is Coroutine inner) return inner.done;
            if (c.waitingFor is WWW www) return www.isDone;
            return true;
        }

        /// <summary>Delivers a message to the object with that name in the next frame, as UnitySendMessage does.</summary>
        internal static void SendNextFrame(string objectName, string method, string arg)
        {
            nextFrame.Add(() => GameObject.Find(objectName)?.SendMessage(method, arg));
        }

        static IEnumerable<Behaviour> Running()
        {
            return behaviours.ToArray().Where(b => b.enabled && !b.destroyed && b.gameObject.activeInHierarchy);
        }

        /// <summary>Runs one frame of the given length.</summary>
        public static void Frame(float deltaTime = FrameTime)
        {
            frameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Action[] messages = nextFrame.ToArray();
            nextFrame.Clear();
            foreach (Action a in messages) a();
            // Physics moves once per frame by the frame's length, and FixedUpdate is never sent,
            // whereas Unity steps physics in fixed-length steps, as many per frame as the elapsed
            // time needs, and calls FixedUpdate at each one.
            Rigidbody2D.Step(deltaTime);
            foreach (Behaviour b in Running().Where(b => !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
            foreach (Behaviour b in Running()) Send(b, "Update");
            foreach (Coroutine c in coroutines.ToArray())
                if (coroutines.Contains(c) && c.startFrame != frameCount && Ready(c)) Resume(c);
            DG.Tweening.DOTween.Step(deltaTime);
            foreach (Behaviour b in Running()) Send(b, "LateUpdate");
            Input.clicked = false;
        }

        /// <summary>Runs frames for that much game time.</summary>
        public static void Wait(float seconds)
        {
            for (float t = 0; t < seconds - 1e-4f; t += FrameTime) Frame();
        }

        /// <summary>A click on a button, as NGUI delivers it: refused (with the reason) when hidden or disabled.</summary>
        public static string Click(GameObject go)
        {
            if (!go.activeInHierarchy) return "hidden";
            UIButton button = go.components.OfType<UIButton>().FirstOrDefault();
            if (button == null) return "not a button";
            if (!button.isEnabled) return "disabled";
            Input.clicked = true;
            Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f);
            UIButton.current = button;
            try { EventDelegate.Execute(button.onClick); }
            catch (Exception e) { Debug.LogException(e); }
            finally { UIButton.current = null; }
            return null;
        }

        /// <summary>The object at the path under root, without making missing ones (null when there is none).</summary>
        public static Transform Lookup(Transform root, string path)
        {
            foreach (string part in path.Split('/'))
            {
                root = root?.children.FirstOrDefault(c => c.name == part);
            }
            return root;
        }

        /// <summary>Sends OnApplicationQuit to every behaviour and marks the player as ended.</summary>
        public static void Quit()
        {
            if (HasQuit) return;
            HasQuit = true;
            foreach (Behaviour b in behaviours.ToArray()) Send(b, "OnApplicationQuit");
        }
    }
}

// Stand-in for the game engine's UnityEngine API: the player loop behind it. Messages found by
// reflection, coroutines, frames, end-of-frame destroys and scene loads by build index.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static readonly List<string> gui = new List<string>();
        internal static int activeScene = -1, pendingScene = -1, frames;
        internal static bool building;

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>The message method of that name on the behaviour's class or a base class,
        /// private ones too; null if there is none.</summary>
        static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo method))
                return method;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                method = t.GetMethods(flags).FirstOrDefault(m => m.Name == name);
            return methods[(type, name)] = method;
        }

        /// <summary>Calls the message if the behaviour has it; an exception is printed as an error.</summary>
        internal static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            MethodInfo method = Method(behaviour.GetType(), message);
            if (method == null)
                return;
            try
            {
                method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Error(e.InnerException, behaviour.GetType().Name + "." + message);
            }
        }

        static void Error(Exception e, string where)
        {
            EngineHost.Write("Error: " + e.GetType().Name + ": " + e.Message + " (in " + where + ")");
        }

        /// <summary>Brings the behaviours of the object (and of its children) up to date.</summary>
        internal static void Refresh(GameObject gameObject, bool children)
        {
            if (building)
                return;
            foreach (Component component in gameObject.components.ToArray())
                if (component is MonoBehaviour behaviour)
                    Refresh(behaviour);
            if (children)
                foreach (Transform child in gameObject.transform.children.ToArray())
                    Refresh(child.gameObject, true);
        }

        /// <summary>Awake once when the object is first active; OnEnable when the behaviour turns
        /// on (object active and behaviour enabled), OnDisable when it turns off; coroutines stop
        /// when the object is inactive.</summary>
        internal static void Refresh(MonoBehaviour behaviour)
        {
            if (building || behaviour.destroyed)
                return;
            if (!behaviour.awoken && behaviour.gameObject.activeInHierarchy)
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
            bool on = behaviour.awoken && !behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
            if (on && !behaviour.on)
            {
                behaviour.on = true;
                Send(behaviour, "OnEnable");
            }
            else if (!on && behaviour.on)
            {
                behaviour.on = false;
                Send(behaviour, "OnDisable");
            }
            if (!behaviour.gameObject.activeInHierarchy)
                StopCoroutines(behaviour);
        }

        /// <summary>Wakes every object in creation order, as after a scene is built.</summary>
        static void WakeAll()
        {
            foreach (GameObject gameObject in objects.ToArray())
                if (Object.Alive(gameObject))
                    Refresh(gameObject, false);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
                throw new NullReferenceException("routine is null");
            if (owner.destroyed)
                return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                EngineHost.Write("Error: Coroutine couldn't be started because the game object '" + owner.name + "' is inactive");
                return null;
            }
            var coroutine = new Coroutine(owner, routine);
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine coroutine in coroutines)
                if (ReferenceEquals(coroutine.owner, owner))
                    coroutine.done = true;
        }

        /// <summary>Runs the coroutine to its next yield and notes what it waits for.</summary>
        static void Step(Coroutine coroutine)
        {
            bool more;
            try
            {
                more = coroutine.routine.MoveNext();
            }
            catch (Exception e)
            {
                string name = coroutine.routine.GetType().Name;
                Error(e, coroutine.owner.GetType().Name + "." + (name.StartsWith("<") ? name.Substring(1, name.IndexOf('>') - 1) : name));
                more = false;
            }
            if (!more)
            {
                coroutine.done = true;
                return;
            }
            coroutine.resumeFrame = frames + 1;
            coroutine.until = -1;
            // Any other yielded value, including a Coroutine, a nested IEnumerator,
            // WaitForEndOfFrame or WaitForFixedUpdate, only resumes on the next frame here, unlike
            // Unity, which waits for a nested coroutine to finish, for the end of the frame, or
            // for the next fixed step.
            switch (coroutine.routine.Current)
            {
                case WaitForSeconds wait:
                    coroutine.realTime = false;
                    coroutine.until = Time.scaledTime + wait.seconds;
                    break;
                case WaitForSecondsRealtime wait:
                    coroutine.realTime = true;
                    coroutine.until = Time.realTime + wait.seconds;
                    break;
            }
        }

        static bool Ready(Coroutine coroutine)
        {
            if (frames < coroutine.resumeFrame)
                return false;
            if (coroutine.until >= 0)
                return (coroutine.realTime ? Time.realTime : Time.scaledTime) >= coroutine.until - 1e-5;
            return true;
        }

        /// <summary>Calls the message on every behaviour that is on (and started, for the frame's
        /// messages), in creation order.</summary>
        static void SendAll(string message, params object[] args)
        {
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
                if (behaviour.on && behaviour.started)
                    Send(behaviour, message, args);
        }

        /// <summary>One frame: Starts, Update, coroutines, LateUpdate, OnGUI, then destroys and a
        /// pending scene load.</summary>
        internal static void Frame()
        {
            // This frame has no FixedUpdate or physics step, so no collision or trigger message
            // arises by itself, unlike Unity, which sends FixedUpdate on fixed time steps before
            // Update and simulates bodies.
            frames++;
            Time.Advance();
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
                if (behaviour.on && !behaviour.started)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            SendAll("Update");
            foreach (Coroutine coroutine in coroutines.ToArray())
                if (!coroutine.done && Ready(coroutine))
                    Step(coroutine);
            coroutines.RemoveAll(c => c.done);
            SendAll("LateUpdate");
            gui.Clear();
            // OnGUI is sent once a frame here; Unity sends it at least twice a frame, for layout
            // and repaint, and again for each input event.
            SendAll("OnGUI");
            Input.EndFrame();
            while (pendingDestroy.Count > 0)
            {
                Object[] doomed = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object obj in doomed)
                    DestroyNow(obj);
            }
            Purge();
            if (pendingScene >= 0)
                LoadScene(pendingScene);
        }

        /// <summary>Sends a message to every behaviour that is on, started or not.</summary>
        internal static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
                if (behaviour.on)
                    Send(behaviour, message, args);
        }

        /// <summary>Sends a message to the behaviours of an active object, enabled or not, as the
        /// engine does for triggers and collisions.</summary>
        internal static void SendTo(GameObject gameObject, string message, object arg)
        {
            if (!gameObject.activeInHierarchy)
                return;
            foreach (MonoBehaviour behaviour in gameObject.GetComponents<MonoBehaviour>())
                if (behaviour.awoken && !behaviour.destroyed)
                    Send(behaviour, message, arg);
        }

        /// <summary>Destroys now: OnDisable for behaviours that are on, coroutines stopped.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj))
                return;
            if (obj is GameObject gameObject)
            {
                foreach (Component component in gameObject.components.ToArray())
                    if (!(component is Transform))
                        DestroyNow(component);
                foreach (Transform child in gameObject.transform.children.ToArray())
                    DestroyNow(child.gameObject);
                gameObject.transform.parent?.children.Remove(gameObject.transform);
                gameObject.transform.destroyed = true;
            }
            else if (obj is MonoBehaviour behaviour)
            {
                // No OnDestroy message is sent when an object or behaviour is destroyed here,
                // unlike Unity, which calls OnDestroy on each destroyed behaviour that had awoken.
                if (behaviour.on)
                {
                    behaviour.on = false;
                    Send(behaviour, "OnDisable");
                }
                StopCoroutines(behaviour);
            }
            if (obj is Component c && !(obj is Transform))
                c.gameObject.components.Remove(c);
            obj.destroyed = true;
        }

        static void Purge()
        {
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }

        /// <summary>Unloads every object not kept by DontDestroyOnLoad, builds the scene, then
        /// wakes it.</summary>
        internal static void LoadScene(int buildIndex)
        {
            pendingScene = -1;
            if (!scenes.TryGetValue(buildIndex, out Action build))
            {
                EngineHost.Write("Error: Scene " + buildIndex + " couldn't be loaded because it is not registered");
                return;
            }
            foreach (GameObject gameObject in objects.ToArray())
                if (Object.Alive(gameObject) && gameObject.transform.parent is null && !gameObject.keep)
                    DestroyNow(gameObject);
            Purge();
            activeScene = buildIndex;
            building = true;
            try
            {
                build();
            }
            finally
            {
                building = false;
            }
            EngineHost.Write("Scene " + buildIndex + " loaded");
            WakeAll();
        }

        /// <summary>Destroys everything at once, without messages, and forgets all state.</summary>
        internal static void Reset()
        {
            foreach (GameObject gameObject in objects)
            {
                gameObject.destroyed = true;
                foreach (Component component in gameObject.components)
                    component.destroyed = true;
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            scenes.Clear();
            gui.Clear();
            activeScene = pendingScene = -1;
            frames = 0;
            building = false;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Forget();
        }

        /// <summary>Copies the tree under `parent`: same names, states, transforms and
        /// components, their fields copied with references into the tree pointing at the copies.
        /// Nothing wakes here.</summary>
        internal static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var pairs = new List<(Component, Component)>();
            GameObject clone = CloneObject(source, parent, map, pairs);
            foreach ((Component from, Component to) in pairs)
            {
                // Every instance field is copied, private and unserialized ones included; Unity's
                // Instantiate copies only serialized fields and leaves the rest at their defaults.
                for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        field.SetValue(to, Remap(field.GetValue(from), map));
                if (from is Behaviour behaviour)
                    ((Behaviour)to).isEnabled = behaviour.isEnabled;
            }
            return clone;
        }

        static GameObject CloneObject(GameObject source, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var clone = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            clone.active = source.active;
            clone.tag = source.tag;
            clone.layer = source.layer;
            clone.transform.SetParent(parent, false);
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.localRotation = source.transform.localRotation;
            clone.transform.localScale = source.transform.localScale;
            map[source] = clone;
            map[source.transform] = clone.transform;
            foreach (Component component in source.components)
                if (!(component is Transform))
                {
                    Component copy = clone.Attach(component.GetType());
                    map[component] = copy;
                    pairs.Add((component, copy));
                }
            foreach (Transform child in source.transform.children)
                CloneObject(child.gameObject, clone.transform, map, pairs);
            return clone;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object obj)
                return map.TryGetValue(obj, out Object copy) ? copy : obj;
            if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            // An array of plain values, a List or any other reference that is not an engine object
            // is given to the copy as the same instance, so the copy and the source share it;
            // Unity gives the copy its own serialized arrays and lists.
            return value;
        }
    }
}

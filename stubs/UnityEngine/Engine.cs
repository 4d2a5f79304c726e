// Stand-in for the Unity player loop: lifecycle messages, coroutines, Instantiate, Destroy and the
// frame loop over simulated time. Frame(), Run(seconds) and Errors are the stand-in's own API for
// the host and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Coroutine
    {
        internal Object owner;
        internal MonoBehaviour stopsWith;
        internal IEnumerator root;
        internal int resumeFrame;
        internal double resumeTime;
        internal bool endOfFrame, stopped;
    }

    public static class Engine
    {
        public static readonly List<string> Errors = new List<string>();
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Behaviour> live = new List<Behaviour>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<MonoBehaviour> pendingStarts = new List<MonoBehaviour>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static int buildingAsset, suspended;
        internal static int frameCount;
        internal static double time;

        public static IEnumerable<GameObject> SceneRoots
        {
            get { return roots.ToArray(); }
        }

        public static void LogError(string message)
        {
            Errors.Add(message);
            Console.WriteLine("ERROR: " + message);
        }

        internal static void LogException(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null)
                e = e.InnerException;
            LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            if (!methods.TryGetValue((type, name, parameters), out MethodInfo found))
            {
                for (Type t = type; t != null && found == null; t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == name && m.GetParameters().Length == parameters)
                            found = m;
                methods[(type, name, parameters)] = found;
            }
            return found;
        }

        // Calls a parameterless method by name when the object has it; an exception is logged.
        internal static void Call(object target, string name)
        {
            MethodInfo m = FindMethod(target.GetType(), name, 0);
            if (m == null)
                return;
            try
            {
                m.Invoke(target, null);
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        internal static void Register(Component c)
        {
            if (c.gameObject.isAsset)
                return;
            if (c is Behaviour b)
                live.Add(b);
            if (c is MonoBehaviour mb && suspended == 0 && c.gameObject.activeInHierarchy)
                Enable(mb);
        }

        static void Enable(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.isEnabledNow && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.isEnabledNow = true;
                Call(mb, "OnEnable");
                if (!mb.started && !pendingStarts.Contains(mb))
                    pendingStarts.Add(mb);
            }
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.isEnabledNow)
                return;
            mb.isEnabledNow = false;
            Call(mb, "OnDisable");
            StopRoutines(mb);
        }

        static void Walk(GameObject go, bool activating)
        {
            if (!go.activeSelf || go.destroyed)
                return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb)
                {
                    if (activating)
                        Enable(mb);
                    else
                        Disable(mb);
                }
            foreach (Transform child in go.transform.children.ToArray())
                Walk(child.gameObject, activating);
        }

        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            if (suspended == 0 && !go.isAsset)
            {
                if (nowActive)
                    Walk(go, true);
                else
                {
                    go.SetActiveSilently(true);
                    Walk(go, false);
                    go.SetActiveSilently(false);
                }
            }
        }

        // Builds a scene or an asset whole, with no lifecycle; a scene is then woken in build order.
        public static void Build(Action builder, bool asset)
        {
            suspended++;
            if (asset)
                buildingAsset++;
            try
            {
                builder();
            }
            finally
            {
                suspended--;
                if (asset)
                    buildingAsset--;
            }
            if (!asset)
                foreach (GameObject root in roots.ToArray())
                    Walk(root, true);
        }

        internal static Coroutine StartCoroutine(Object owner, IEnumerator routine, MonoBehaviour stopsWith)
        {
            MonoBehaviour mb = owner as MonoBehaviour;
            if (mb != null && !mb.gameObject.activeInHierarchy)
            {
                LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, root = routine, stopsWith = stopsWith };
            routines.Add(c);
            Step(c);
            return c;
        }

        // A tween runs as a routine of the object it moves and ends when that object is destroyed.
        internal static Coroutine StartTween(GameObject target, IEnumerator routine)
        {
            return StartCoroutine(target, routine, null);
        }

        // Stops the coroutines of the behaviour; calls scheduled by Invoke go on.
        internal static void StopRoutines(MonoBehaviour mb)
        {
            foreach (Coroutine c in routines)
                if (ReferenceEquals(c.stopsWith, mb))
                    c.stopped = true;
        }

        internal static IEnumerator CallLater(object target, string methodName, float delay)
        {
            yield return new WaitForSeconds(delay);
            Call(target, methodName);
        }

        // Runs the routine up to its next yield and records when it is due again.
        static void Step(Coroutine c)
        {
            c.endOfFrame = false;
            try
            {
                if (!c.root.MoveNext())
                {
                    c.stopped = true;
                    return;
                }
            }
            catch (Exception e)
            {
                c.stopped = true;
                LogException(e);
                return;
            }
            object y = c.root.Current;
            c.resumeFrame = frameCount + 1;
            c.resumeTime = 0;
            if (y is WaitForSeconds w)
                c.resumeTime = time + w.seconds - 1e-6;
            else if (y is WaitForEndOfFrame)
                c.endOfFrame = true;
        }

        static void StepDue(bool endOfFramePhase)
        {
            foreach (Coroutine c in routines.ToArray())
            {
                if (c.stopped || c.owner == null)
                    continue;
                if (endOfFramePhase ? c.endOfFrame : !c.endOfFrame && frameCount >= c.resumeFrame && time >= c.resumeTime)
                    Step(c);
            }
            routines.RemoveAll(c => c.stopped || c.owner == null);
        }

        public static void Frame()
        {
            frameCount++;
            time += Time.deltaTime;
            SceneManagement.SceneManager.Step();
            while (pendingStarts.Count > 0)
            {
                MonoBehaviour mb = pendingStarts[0];
                pendingStarts.RemoveAt(0);
                if (mb.destroyed || !mb.isEnabledNow || mb.started)
                    continue;
                mb.started = true;
                Call(mb, "Start");
            }
            // Only Start and Update are called each frame; unlike Unity, this stub never calls
            // LateUpdate or FixedUpdate.
            foreach (Behaviour b in live.ToArray())
                if (b is MonoBehaviour mb && mb.started && mb.isEnabledNow && !mb.destroyed)
                    Call(mb, "Update");
            StepDue(false);
            StepDue(true);
            foreach (Object o in destroyQueue.ToArray())
                DestroyNow(o);
            destroyQueue.Clear();
        }

        public static void Run(float seconds)
        {
            double end = time + seconds - 1e-6;
            do
                Frame();
            while (time < end);
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !destroyQueue.Contains(obj))
                destroyQueue.Add(obj);
        }

        /// <summary>
        /// Destroying calls OnDisable on behaviours that are enabled but never calls OnDestroy.
        /// Unity calls OnDestroy on each destroyed behaviour that had been awoken.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component c = (Component)obj;
                if (c is MonoBehaviour mb)
                    Disable(mb);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                live.Remove(c as Behaviour);
                return;
            }
            if (go.activeInHierarchy)
                Walk(go, false);
            MarkDestroyed(go);
            if (go.transform.parentTransform != null)
                go.transform.parentTransform.children.Remove(go.transform);
            else
                roots.Remove(go);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components)
            {
                c.destroyed = true;
                if (c is Behaviour b)
                    live.Remove(b);
            }
            foreach (Transform child in go.transform.children)
                MarkDestroyed(child.gameObject);
        }

        // Destroys every object of the current scene at once, before another scene is built.
        internal static void UnloadScene()
        {
            foreach (GameObject root in roots.ToArray())
                DestroyNow(root);
            pendingStarts.Clear();
            destroyQueue.Clear();
        }

        // Deep copy of the object and its children; references inside the copy point at the copies.
        internal static T Clone<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            suspended++;
            GameObject copy;
            try
            {
                copy = CopyTree(source, map);
                copy.name = source.name + "(Clone)";
                foreach (KeyValuePair<object, object> pair in map)
                    if (pair.Key is Component && !(pair.Key is Transform))
                        CopyFields(pair.Key, pair.Value, map);
                if (parent != null)
                {
                    roots.Remove(copy);
                    copy.transform.parentTransform = parent;
                    parent.children.Add(copy.transform);
                }
            }
            finally
            {
                suspended--;
            }
            foreach (object c in map.Values)
                if (c is Component component)
                    Register(component);
            if (suspended == 0 && !copy.isAsset && copy.activeInHierarchy)
                Walk(copy, true);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.eulerAngles = source.transform.eulerAngles;
            copy.transform.localRotation = source.transform.localRotation;
            if (!source.activeSelf)
                copy.SetActiveSilently(false);
            foreach (Component c in source.components)
                if (!(c is Transform))
                {
                    Component cc = (Component)Activator.CreateInstance(c.GetType());
                    cc.gameObject = copy;
                    copy.components.Add(cc);
                    map[c] = cc;
                }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                roots.Remove(childCopy);
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        static bool Serialized(FieldInfo f)
        {
            // Unity skips public fields marked [NonSerialized] when it instantiates. This test
            // does not look for that attribute, so the stub copies them too.
            return !f.IsStatic && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));
        }

        // Copies the serialized fields: public ones and [SerializeField] private ones.
        static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            for (Type t = source.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f))
                        f.SetValue(target, CopyValue(f.GetValue(source), map));
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType)
                return value;
            if (value is Object o)
                return map.TryGetValue(o, out object mapped) ? mapped : o;
            if (value is Array array && array.Rank == 1)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(CopyValue(item, map));
                return copy;
            }
            if (value.GetType().IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = RuntimeHelpers.GetUninitializedObject(value.GetType());
                CopyFields(value, copy, map);
                return copy;
            }
            // An object of a class not marked [Serializable] ends up shared between the original
            // and the copy in this stub. Unity does not serialize such a field, so its clone keeps
            // its own initial value.
            return value;
        }
    }
}

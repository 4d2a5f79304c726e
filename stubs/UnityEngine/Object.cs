// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform and RectTransform. Written from the scripts' calls and Unity's documented behaviour.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName = "";

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        // A destroyed object compares equal to null and is false as a bool.
        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
                return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && IsNull(this);
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// Unity's ToString gives the name followed by the type in parentheses. This stub gives the
        /// name alone.
        /// </summary>
        public override string ToString()
        {
            return name;
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Engine.Clone(original, parent);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Engine.Clone(original, null);
        }

        public static void Destroy(Object obj)
        {
            Engine.QueueDestroy(obj);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        bool active = true;

        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object")
        {
        }

        // Adding RectTransform among the components gives the object a RectTransform, as in Unity.
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            isAsset = Engine.buildingAsset > 0;
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            if (!isAsset)
                Engine.roots.Add(this);
            foreach (Type type in components)
                if (type != typeof(RectTransform))
                    AddComponent(type);
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy)
                Engine.ActivationChanged(this, !was);
        }

        internal void SetActiveSilently(bool value)
        {
            active = value;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found)
                    return found;
            return default(T);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            Engine.Register(c);
            return c;
        }

        // Calls the method on every component of this object that has it.
        public void SendMessage(string methodName)
        {
            foreach (Component c in components.ToArray())
                Engine.Call(c, methodName);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// In this stub, setting this field calls neither OnEnable nor OnDisable. Update keeps
        /// running because Frame checks the state set at activation. In Unity, changing enabled
        /// calls those methods and stops Update.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, isEnabledNow;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine, this);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        // Finds the (private) method by name and passes the argument, when one is given.
        public Coroutine StartCoroutine(string methodName, object value)
        {
            object[] args = value == null ? new object[0] : new object[] { value };
            IEnumerator routine = (IEnumerator)Engine.FindMethod(GetType(), methodName, args.Length).Invoke(this, args);
            return Engine.StartCoroutine(this, routine, this);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in Engine.routines)
                if (c.owner == this && c.root == routine)
                    c.stopped = true;
        }

        public void StopAllCoroutines()
        {
            Engine.StopRoutines(this);
        }

        public void Invoke(string methodName, float time)
        {
            Engine.StartCoroutine(this, Engine.CallLater(this, methodName, time), null);
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        /// <summary>
        /// Unlike Unity, where both describe one rotation, this field and localRotation are
        /// separate here, and Rotate changes only this one.
        /// </summary>
        public Vector3 eulerAngles;
        public Quaternion localRotation = new Quaternion(0, 0, 0, 1);

        // World position: the parent's world position plus the local offset.
        public Vector3 position
        {
            // Unlike Unity, the parent's rotation and scale are ignored here.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        // Setting the parent keeps the world position, as Unity does by default.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                if (parentTransform != null)
                    parentTransform.children.Remove(this);
                else
                    Engine.roots.Remove(gameObject);
                parentTransform = value;
                if (value != null)
                    value.children.Add(this);
                else if (!gameObject.isAsset)
                    Engine.roots.Add(gameObject);
                position = world;
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public int GetSiblingIndex()
        {
            return parentTransform == null ? Engine.roots.IndexOf(gameObject) : parentTransform.children.IndexOf(this);
        }

        public void SetAsLastSibling()
        {
            // A root object stays where it is in this stub. In Unity it moves to the end of the
            // scene's root order.
            if (parentTransform == null)
                return;
            parentTransform.children.Remove(this);
            parentTransform.children.Add(this);
        }

        public void Rotate(Vector3 eulers)
        {
            eulerAngles = eulerAngles + eulers;
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
    }
}

// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour, ScriptableObject, Transform and the attributes the scripts carry.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private static int nextId;
        private int id = ++nextId;
        internal bool destroyed;

        public virtual string name { get; set; }

        public int GetInstanceID() => id;

        /// <summary>Unity's rule: a destroyed object equals null.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => o is Object other ? this == other : o == null && destroyed;
        public override int GetHashCode() => id;
        public override string ToString() => name;

        internal Object CloneShallow()
        {
            var copy = (Object)MemberwiseClone();
            copy.id = ++nextId;
            return copy;
        }

        public static T Instantiate<T>(T original) where T : Object => EngineHost.Instantiate(original, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => EngineHost.Instantiate(original, parent, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            EngineHost.Instantiate(original, null, (position, rotation));
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            EngineHost.Instantiate(original, parent, (position, rotation));

        /// <summary>The components of the type on active objects of the running scene.</summary>
        public static T[] FindObjectsOfType<T>() =>
            EngineHost.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<T>()).ToArray();

        /// <summary>Takes effect at the end of the frame; a game object takes its children with it.</summary>
        public static void Destroy(Object obj)
        {
            if (obj != null && !EngineHost.pendingDestroy.Contains(obj)) EngineHost.pendingDestroy.Add(obj);
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool isAsset;
        private bool active = true;

        public int layer;
        public Transform transform { get; private set; }

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            EngineHost.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        internal bool inScene => !destroyed && !Root().isAsset;
        public bool activeInHierarchy => inScene && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal GameObject Root() => transform.parent == null ? this : transform.parent.gameObject.Root();
        internal void SetTransform(Transform t) => transform = t;
        internal void ResetComponents() => components = new List<Component>();

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            EngineHost.Refresh(this, true);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(req.type) == null)
                {
                    AddComponent(req.type.IsAbstract ? typeof(BoxCollider) : req.type);
                }
            }
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b) EngineHost.RefreshBehaviour(b);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            if (includeInactive || activeInHierarchy || !inScene) found.AddRange(GetComponents<T>());
            foreach (Transform child in transform) found.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
            return found.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            var here = GetComponent(typeof(T));
            if (here != null) return (T)(object)here;
            return transform.parent == null ? default : transform.parent.gameObject.GetComponentInParent<T>();
        }

        /// <summary>Calls the method of that name on each script of the object, private ones included.</summary>
        public void SendMessage(string methodName)
        {
            foreach (var b in GetComponents<MonoBehaviour>()) EngineHost.Send(b, methodName);
        }

        /// <summary>The first active game object of the running scene with this name.</summary>
        public static GameObject Find(string name) =>
            EngineHost.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour b && gameObject != null) EngineHost.RefreshBehaviour(b);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;
        internal List<Coroutine> routines = new List<Coroutine>();

        internal void ResetLifeCycle()
        {
            awoken = live = started = false;
            routines = new List<Coroutine>();
        }

        /// <summary>Runs the routine up to its first yield at once, the rest in the frames after.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { routine = routine };
            if (c.Step()) routines.Add(c);
            return c;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T { name = typeof(T).Name };
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        private float resumeAt;

        /// <summary>Moves the routine on if its wait is over; false once it has ended.</summary>
        internal bool Step()
        {
            if (Time.time < resumeAt - 1e-4f) return true;
            if (!routine.MoveNext()) return false;
            resumeAt = routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
            return true;
        }
    }

    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        private Vector3 localPos;
        private Quaternion localRot = Quaternion.identity;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localScale = Vector3.one;
        public Transform parent { get; private set; }

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value; }

        public Vector3 position
        {
            get => parent == null ? localPos : parent.TransformPoint(localPos);
            set => localPos = parent == null ? value : parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRot : parent.rotation * localRot;
            set => localRot = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var local = Quaternion.Inverse(rotation) * (p - position);
            var s = lossyScale;
            return new Vector3(local.x / s.x, local.y / s.y, local.z / s.z);
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            var pos = position;
            var rot = rotation;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
            EngineHost.Refresh(gameObject, true);
        }

        internal void SetParentRaw(Transform newParent) => parent = newParent;

        public void Translate(Vector3 translation, Space relativeTo = Space.Self) =>
            position += relativeTo == Space.World ? translation : rotation * translation;

        public void Rotate(float x, float y, float z, Space relativeTo = Space.Self)
        {
            var turn = Quaternion.Euler(x, y, z);
            if (relativeTo == Space.World) rotation = turn * rotation;
            else localRot = localRot * turn;
        }

        public void LookAt(Transform target) => LookAt(target.position);

        public void LookAt(Vector3 worldPosition)
        {
            var direction = worldPosition - position;
            if (direction.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(direction, Vector3.up);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent(Type type) { this.type = type; }
    }

    public abstract class PropertyAttribute : Attribute { }
}

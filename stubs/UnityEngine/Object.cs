// Stand-in for UnityEngine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour
// and the attributes the scripts carry. Plain C#; the lifecycle it drives lives in EngineLoop.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string objectName = string.Empty;
        internal bool destroyed;

        public virtual string name
        {
            get => objectName;
            set => objectName = value;
        }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed || (o is Component c && ReferenceEquals(c.gameObject, null));

        /// <summary>
        /// A destroyed object equals null, as in Unity, and so does a component made with new, which
        /// belongs to no GameObject.
        /// </summary>
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// A deep copy of the whole hierarchy, every component with its serialized fields; references
        /// inside the copied hierarchy point at the copies.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }

            return Cloner.Clone(original);
        }

        public static void Destroy(Object obj) => EngineLoop.Destroy(obj);

        /// <summary>
        /// DestroyImmediate takes the same path as Destroy in this stub, unlike Unity, which
        /// removes the object at once rather than at the end of the frame.
        /// </summary>
        public static void DestroyImmediate(Object obj) => EngineLoop.Destroy(obj);

        /// <summary>
        /// A root object kept this way outlives EngineLoop.UnloadAll, as it outlives a scene load.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).keptOnLoad = true;

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        /// <summary>
        /// The first component of that type on an active object.
        /// </summary>
        public static Object FindObjectOfType(Type type) =>
            EngineLoop.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).FirstOrDefault(type.IsInstanceOfType);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool keptOnLoad;

        /// <summary>
        /// Any string can be stored as a tag here, unlike Unity, which throws when the tag is not
        /// one defined in the project's tag list.
        /// </summary>
        public string tag = "Untagged";

        public Transform transform { get; internal set; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            EngineLoop.Objects.Add(this);
        }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value || destroyed)
            {
                return;
            }

            bool wasActive = activeInHierarchy;
            active = value;
            EngineLoop.ActiveChanged(this, wasActive);
        }

        public bool CompareTag(string aTag) => tag == aTag;

        public static GameObject FindGameObjectWithTag(string aTag) =>
            EngineLoop.Objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == aTag);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>
        /// Adds the types it requires first; on an active object the new script wakes at once.
        /// </summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type required in require.types)
                {
                    if (typeof(Component).IsAssignableFrom(required) && !required.IsAbstract && GetComponent(required) == null)
                    {
                        AddComponent(required);
                    }
                }
            }

            var component = (Component)Activator.CreateInstance(type, true);
            Cloner.FillSerializedDefaults(component);
            if (component is Transform newTransform)
            {
                newTransform.CopyFrom(transform);
                components[components.IndexOf(transform)] = newTransform;
                transform = newTransform;
                newTransform.gameObject = this;
                return newTransform;
            }

            component.gameObject = this;
            components.Add(component);
            EngineLoop.Wake(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        /// <summary>
        /// This object and its children, depth first; inactive objects are left out.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            var result = new List<T>();
            Collect(transform, result);
            return result.ToArray();
        }

        static void Collect<T>(Transform node, List<T> result)
        {
            if (!node.gameObject.activeInHierarchy)
            {
                return;
            }

            result.AddRange(node.gameObject.components.OfType<T>());
            foreach (Transform child in node.children.ToArray())
            {
                Collect(child, result);
            }
        }

        public T GetComponentInParent<T>()
        {
            for (Transform node = transform; node != null; node = node.parent)
            {
                T found = node.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject?.transform;

        public override string name
        {
            get => gameObject != null ? gameObject.name : base.name;
            set
            {
                if (gameObject != null) gameObject.name = value;
                else base.name = value;
            }
        }

        public bool CompareTag(string aTag) => gameObject.CompareTag(aTag);

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        [SerializeField]
        private bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                EngineLoop.EnabledChanged(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal bool enableSent;

        public Coroutine StartCoroutine(IEnumerator routine) => EngineLoop.StartCoroutine(this, routine);

        public void StopCoroutine(Coroutine routine) => EngineLoop.StopCoroutine(routine);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waitingFor;
    }

    public sealed class WaitForFixedUpdate { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public abstract class PropertyAttribute : Attribute { }

    public sealed class HeaderAttribute : PropertyAttribute
    {
        /// <summary>
        /// The header text is dropped in this stub, unlike Unity, which keeps it in the attribute's
        /// header field.
        /// </summary>
        public HeaderAttribute(string header) { }
    }

    public sealed class TooltipAttribute : PropertyAttribute
    {
        /// <summary>
        /// The tooltip text is dropped here, unlike Unity, which keeps it in the attribute's
        /// tooltip field.
        /// </summary>
        public TooltipAttribute(string tooltip) { }
    }

    /// <summary>
    /// No height can be given here, unlike Unity, whose SpaceAttribute also has a constructor that
    /// takes a height.
    /// </summary>
    public sealed class SpaceAttribute : PropertyAttribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type[] types;

        public RequireComponent(params Type[] requiredComponents)
        {
            types = requiredComponents;
        }
    }
}

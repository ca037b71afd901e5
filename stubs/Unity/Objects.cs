// A plain stand-in for Unity, not Unity: objects, components, game objects and transforms.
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

        /// <summary>A destroyed or missing object counts as null, as in Unity.</summary>
        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aLive = a, bLive = b;
            return aLive || bLive ? ReferenceEquals(a, b) : true;
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => base.GetHashCode();

        internal Object ShallowCopy() => (Object)MemberwiseClone();

        public static GameObject Instantiate(GameObject original) => Host.Clone(original, null, null, null);
        public static GameObject Instantiate(GameObject original, Transform parent) =>
            Host.Clone(original, parent, null, null);
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) =>
            Host.Clone(original, null, position, rotation);

        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Component =>
            Host.objects.Where(o => o && (includeInactive || o.activeInHierarchy)).SelectMany(o => o.GetComponents<T>()).ToArray();

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj) => Host.destroyQueue.Add(obj);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.All)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        /// <summary>
        /// Returns nothing here, whereas Unity returns a Coroutine handle that can be passed to
        /// StopCoroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Host.objects.Add(this);
        }

        public Transform transform { get; }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Matches any tag string, and the tag setter also accepts any string. Unity throws when
        /// the tag is not defined in the project's tag list.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            Host.objects.FirstOrDefault(o => o && o.activeInHierarchy && o.tag == tag);

        public bool CompareTag(string tag) => this.tag == tag;

        /// <summary>Awake and OnEnable come at once on an active object, else when it becomes active.</summary>
        public T AddComponent<T>() where T : Component
        {
            // RequireComponent attributes on T are ignored, so no required components are added.
            // Unity's AddComponent adds them first.
            T component = (T)Activator.CreateInstance(typeof(T));
            component.gameObject = this;
            Host.FillLists(component);
            components.Add(component);
            if (activeInHierarchy)
            {
                Host.Wake(component);
            }
            return component;
        }

        public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.Where(c => c).OfType<T>().ToArray();

        public T GetComponentInChildren<T>()
        {
            T own = GetComponent<T>();
            if (own != null)
            {
                return own;
            }
            return transform.children.Where(c => c.gameObject.activeInHierarchy)
                .Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value)
            {
                return;
            }
            List<GameObject> changed = Host.Tree(this).Where(o => o.activeInHierarchy != value).ToList();
            activeSelf = value;
            foreach (GameObject o in changed.Where(o => o.activeInHierarchy == value))
            {
                foreach (Component c in o.components.ToList())
                {
                    if (value)
                    {
                        Host.Wake(c);
                    }
                    else
                    {
                        Host.Send(c, "OnDisable");
                    }
                }
            }
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        /// <summary>Setting the parent keeps the world position and rotation.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                // Only world position and rotation are restored. Unity also adjusts localScale to
                // keep the world scale, whereas here localScale stays as it was, so lossyScale
                // changes under a scaled parent.
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                SetParentKeepingLocal(value);
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        internal void SetParentKeepingLocal(Transform value)
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }

        public Vector3 position
        {
            get => parent ? parent.TransformPoint(localPosition) : localPosition;
            set => localPosition = parent ? parent.InverseTransformPoint(value) : value;
        }

        public Quaternion rotation
        {
            get => parent ? parent.rotation * localRotation : localRotation;
            set => localRotation = parent ? Quaternion.Inverse(parent.rotation) * value : value;
        }

        public Vector3 lossyScale => parent ? Vector3.Scale(parent.lossyScale, localScale) : localScale;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, point);
            return parent ? parent.TransformPoint(local) : local;
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = parent ? parent.InverseTransformPoint(point) : point;
            Vector3 r = Quaternion.Inverse(localRotation) * (local - localPosition);
            return new Vector3(r.x / localScale.x, r.y / localScale.y, r.z / localScale.z);
        }

        /// <summary>Moves along the transform's own axes.</summary>
        public void Translate(Vector3 translation) => position += rotation * translation;

        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }

        public Transform GetChild(int index) => children[index];
    }
}

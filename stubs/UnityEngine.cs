// Stand-in for the Unity engine's core (UnityEngine, UnityEngine.SceneManagement): objects, components and their
// hierarchy, with only the members that the plug-in, TestUI and the game's stand-in call. Where the plug-in relies on
// the engine (activation with Awake, OnEnable and OnDisable, Instantiate's copy, RectTransform's layout), this
// follows Unity's documented behaviour. Nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static implicit operator bool(Object obj)
        {
            // Only null is false here, whereas Unity's check also gives false for an object that
            // has been destroyed.
            return !ReferenceEquals(obj, null);
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        /// <summary>
        /// Does nothing here, whereas Unity moves the object into a scene of its own that outlives
        /// scene loads, so its current scene no longer lists it among its roots.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static GameObject Instantiate(GameObject original)
        {
            return Instantiate(original, null);
        }

        /// <summary>
        /// Copies the object, its children and their components. Fields that point into the copied tree point at the
        /// copies, UnityEvents start without listeners, and the copy wakes once it stands in the scene.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var copies = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, parent, copies);
            foreach (var pair in copies)
            {
                if (pair.Key is Component source)
                {
                    CopyFields(source, (Component)pair.Value, copies);
                }
            }
            copy.name = original.name + "(Clone)";
            copy.dormant = false;
            if (copy.Live)
            {
                copy.Propagate(true);
            }
            return copy;
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(source.name) { dormant = true, layer = source.layer };
            copy.activeSelf = source.activeSelf;
            copies[source] = copy;
            foreach (var component in source.GetComponents<Component>())
            {
                copies[component] = copy.AddComponent(component.GetType());
            }
            copy.transform.SetParent(parent, false);
            foreach (Transform child in source.transform)
            {
                CopyTree(child.gameObject, copy.transform, copies).dormant = false;
            }
            return copy;
        }

        // Serialized fields only, as the engine copies them: public or [SerializeField], not [NonSerialized], no delegates.
        static void CopyFields(Component source, Component copy, Dictionary<Object, Object> copies)
        {
            for (Type type = source.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Readonly fields are copied here too, though Unity's serialization leaves
                    // them out.
                    if (field.IsNotSerialized || typeof(Delegate).IsAssignableFrom(field.FieldType)
                        || !field.IsPublic && !field.IsDefined(typeof(SerializeField)))
                    {
                        continue;
                    }
                    field.SetValue(copy, CopyValue(field.GetValue(source), copies));
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> copies)
        {
            switch (value)
            {
                case UnityEventBase unityEvent:
                    return Activator.CreateInstance(unityEvent.GetType());
                case Object obj:
                    return copies.TryGetValue(obj, out var copy) ? copy : obj;
                case Array array:
                    var newArray = (Array)array.Clone();
                    for (int i = 0; i < array.Length; i++)
                    {
                        newArray.SetValue(CopyValue(array.GetValue(i), copies), i);
                    }
                    return newArray;
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list)
                    {
                        newList.Add(CopyValue(item, copies));
                    }
                    return newList;
                default:
                    // Anything else is handed over as it is, so the copy shares it with the
                    // original, whereas Unity gives a serializable plain class its own copy and
                    // leaves a type it does not serialize, such as a dictionary, at the new
                    // component's initial value.
                    return value;
            }
        }
    }

    public sealed class GameObject : Object
    {
        readonly List<Component> components_ = new List<Component>();
        // Set on the game's assets, which stay out of the scene and never wake, and on a copy while it is made.
        internal bool dormant;

        public int layer;
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject_ = this };
            components_.Add(transform);
            SceneManager.objects.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        // Active in the scene: its components have woken.
        internal bool Live
        {
            get { return activeSelf && !dormant && (transform.parent == null || transform.parent.gameObject.Live); }
        }

        public void SetActive(bool value)
        {
            bool wasLive = Live;
            activeSelf = value;
            if (wasLive != Live)
            {
                Propagate(Live);
            }
        }

        internal void Propagate(bool live)
        {
            foreach (var behaviour in components_.OfType<MonoBehaviour>().ToArray())
            {
                behaviour.OnLiveChanged(live);
            }
            foreach (Transform child in transform.Cast<Transform>().ToArray())
            {
                if (child.gameObject.activeSelf && !child.gameObject.dormant)
                {
                    child.gameObject.Propagate(live);
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject_ = this;
            if (component is Transform replacement)
            {
                // A RectTransform takes the Transform's place, with its parent and children.
                replacement.TakePlaceOf(transform);
                components_[0] = transform = replacement;
                return replacement;
            }
            components_.Add(component);
            if (Live && component is MonoBehaviour behaviour)
            {
                behaviour.OnLiveChanged(true);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return components_.OfType<T>().FirstOrDefault();
        }

        public Component GetComponent(Type type)
        {
            return components_.FirstOrDefault(type.IsInstanceOfType);
        }

        public T[] GetComponents<T>()
        {
            return components_.OfType<T>().ToArray();
        }

        /// <summary>
        /// This object's components first, then its children's, depth first; inactive objects only when asked.
        /// </summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject obj, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !obj.activeInHierarchy)
            {
                return;
            }
            found.AddRange(obj.components_.OfType<T>());
            foreach (Transform child in obj.transform)
            {
                Collect(child.gameObject, includeInactive, found);
            }
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        /// <summary>
        /// The first active object of the scene with that name.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (var root in SceneManager.GetSceneAt(0).GetRootGameObjects())
            {
                // A name with a slash is compared whole here, whereas Unity's GameObject.Find
                // reads it as a path through the hierarchy.
                var found = root.Live ? root.GetComponentsInChildren<Transform>().FirstOrDefault(t => t.name == name) : null;
                if (found != null)
                {
                    return found.gameObject;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject gameObject_;

        public GameObject gameObject { get { return gameObject_; } }
        public Transform transform { get { return gameObject_.transform; } }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return gameObject.GetComponents<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Transform : Component, IEnumerable
    {
        Transform parent_;
        readonly List<Transform> children_ = new List<Transform>();
        [SerializeField] Vector3 localPosition_;

        public Vector3 localScale = Vector3.one;

        public virtual Vector3 localPosition
        {
            get { return localPosition_; }
            set { localPosition_ = value; }
        }

        public Transform parent
        {
            get { return parent_; }
            set { SetParent(value); }
        }

        public int childCount { get { return children_.Count; } }

        public Transform GetChild(int index)
        {
            return children_[index];
        }

        public IEnumerator GetEnumerator()
        {
            return children_.GetEnumerator();
        }

        /// <summary>
        /// A direct child with that name, active or not.
        /// </summary>
        public Transform Find(string name)
        {
            // Here too the name is not split at slashes, whereas Unity's Transform.Find follows
            // such a name down through descendants.
            return children_.FirstOrDefault(child => child.name == name);
        }

        public void SetSiblingIndex(int index)
        {
            // A root object has no parent here, so this throws, whereas in Unity it moves among
            // the scene's root objects.
            parent_.children_.Remove(this);
            parent_.children_.Insert(Math.Min(index, parent_.children_.Count), this);
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            bool wasLive = gameObject.Live;
            Vector3 world = WorldPosition();
            parent_?.children_.Remove(this);
            parent_ = parent;
            parent?.children_.Add(this);
            // Only the position is kept in world space here, whereas Unity also changes the local
            // scale so that the world scale stays the same.
            if (worldPositionStays)
            {
                localPosition = world - (parent == null ? Vector3.zero : parent.WorldPosition());
            }
            if (wasLive != gameObject.Live)
            {
                gameObject.Propagate(!wasLive);
            }
        }

        Vector3 WorldPosition()
        {
            return parent_ == null ? localPosition : parent_.WorldPosition() + localPosition;
        }

        internal void TakePlaceOf(Transform old)
        {
            parent_ = old.parent_;
            if (parent_ != null)
            {
                parent_.children_[parent_.children_.IndexOf(old)] = this;
            }
            children_.AddRange(old.children_);
            children_.ForEach(child => child.parent_ = this);
        }
    }

    public class RectTransform : Transform
    {
        public enum Axis
        {
            Horizontal,
            Vertical
        }

        [field: SerializeField] public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        [field: SerializeField] public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        [field: SerializeField] public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        [field: SerializeField] public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        [field: SerializeField] public Vector2 anchoredPosition { get; set; }

        Vector2 ParentSize
        {
            get { return parent is RectTransform rect ? rect.rect.size : Vector2.zero; }
        }

        // Where anchoredPosition is measured from, relative to the parent's pivot.
        Vector2 AnchorReference
        {
            get
            {
                Vector2 parentPivot = parent is RectTransform rect ? rect.pivot : Vector2.zero;
                return ParentSize * (anchorMin + (anchorMax - anchorMin) * pivot - parentPivot);
            }
        }

        public Rect rect
        {
            get
            {
                Vector2 size = ParentSize * (anchorMax - anchorMin) + sizeDelta;
                return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
            }
        }

        public override Vector3 localPosition
        {
            get { return new Vector3(anchoredPosition.x + AnchorReference.x, anchoredPosition.y + AnchorReference.y, base.localPosition.z); }
            set
            {
                anchoredPosition = (Vector2)value - AnchorReference;
                base.localPosition = new Vector3(0, 0, value.z);
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            Vector2 delta = sizeDelta;
            delta[(int)axis] = size - ParentSize[(int)axis] * (anchorMax[(int)axis] - anchorMin[(int)axis]);
            sizeDelta = delta;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain flag here: setting it calls neither OnEnable nor OnDisable, and a disabled
        /// behaviour still gets both as its object goes live or stops being live, whereas Unity
        /// sends them only to an enabled behaviour, and on each change of enabled while the object
        /// is active.
        /// </summary>
        [field: SerializeField] public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        bool awoken_;

        // Awake the first time the object is active in the scene, then OnEnable; OnDisable when it stops being so.
        internal void OnLiveChanged(bool live)
        {
            if (live && !awoken_)
            {
                awoken_ = true;
                SendMessage("Awake");
            }
            SendMessage(live ? "OnEnable" : "OnDisable");
        }

        void SendMessage(string method)
        {
            for (Type type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                var found = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (found != null)
                {
                    ((Action)Delegate.CreateDelegate(typeof(Action), this, found))();
                    return;
                }
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        /// <summary>
        /// The parentless objects made while the game runs; the game's assets are not in the scene.
        /// </summary>
        public GameObject[] GetRootGameObjects()
        {
            return SceneManager.objects.Where(obj => obj.transform.parent == null && !obj.dormant).ToArray();
        }
    }

    public static class SceneManager
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();

        public static int sceneCount { get { return 1; } }

        public static Scene GetSceneAt(int index)
        {
            // Every index gives the one scene here, whereas Unity throws for an index outside 0 to
            // sceneCount - 1.
            return new Scene();
        }
    }
}

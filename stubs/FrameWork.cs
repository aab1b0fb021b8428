// Stand-in for the game's UI framework (namespace FrameWork): pools, singletons, coroutines, the scroll rect and the
// toggle group, with only the members that the plug-in calls. They do their work here for real, with no frames: a
// coroutine runs to its end at once.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace FrameWork
{
    public static class PoolManager
    {
        static readonly Dictionary<string, GameObject> sources_ = new Dictionary<string, GameObject>();
        static readonly Dictionary<string, Stack<GameObject>> pools_ = new Dictionary<string, Stack<GameObject>>();

        public static void SetSrcObject(string key, GameObject prefab)
        {
            sources_[key] = prefab;
            if (!pools_.ContainsKey(key))
            {
                pools_[key] = new Stack<GameObject>();
            }
        }

        // A pooled copy of the key's prefab, or a new one; active.
        public static T GetObject<T>(string key) where T : Component
        {
            var pool = pools_[key];
            GameObject obj = pool.Count > 0 ? pool.Pop() : UnityEngine.Object.Instantiate(sources_[key]);
            obj.SetActive(true);
            return obj.GetComponent<T>();
        }

        // Back into the pool, inactive and out of its parent.
        public static void Destroy(string key, GameObject obj)
        {
            obj.SetActive(false);
            obj.transform.SetParent(null);
            pools_[key].Push(obj);
        }

        public static void RemoveData(string key)
        {
            sources_.Remove(key);
            pools_.Remove(key);
        }
    }

    public static class EasyPool
    {
        static readonly Dictionary<Type, Stack<object>> pools_ = new Dictionary<Type, Stack<object>>();

        public static T Get<T>() where T : class, new()
        {
            return pools_.TryGetValue(typeof(T), out var pool) && pool.Count > 0 ? (T)pool.Pop() : new T();
        }

        // A collection goes back empty.
        public static void Free<T>(T obj) where T : class
        {
            typeof(T).GetMethod("Clear", Type.EmptyTypes)?.Invoke(obj, null);
            if (!pools_.TryGetValue(typeof(T), out var pool))
            {
                pools_[typeof(T)] = pool = new Stack<object>();
            }
            pool.Push(obj);
        }
    }

    public static class SingletonObject
    {
        public static T getInstance<T>() where T : class, new()
        {
            return Single<T>.Instance;
        }

        static class Single<T> where T : class, new()
        {
            public static readonly T Instance = new T();
        }
    }

    public class YieldHelper
    {
        // Runs the coroutine to its end: a wait for the end of the frame resumes at once.
        public void StartYield(IEnumerator routine)
        {
            while (routine.MoveNext())
            {
            }
        }
    }

    public class DimensionsChangeListener : UIBehaviour
    {
        public Action OnDimensionsChange;
    }

    public class CScrollRect : UIBehaviour
    {
        public enum State
        {
            Normal,
            Disable
        }

        public RectTransform Content;
        public RectTransform Viewport;
        public State CurState;
        public float ScrollSpeed;
        public Action OnScrollEvent;
        [SerializeField] Scrollbar scrollBar_;

        // A change of the scrollbar's value is a scroll.
        public Scrollbar ScrollBar
        {
            get { return scrollBar_; }
            set
            {
                scrollBar_ = value;
                value.onValueChanged.AddListener(_ => OnScrollEvent?.Invoke());
            }
        }

        // Moves the content there.
        public void ScrollTo(Vector2 position)
        {
            Content.anchoredPosition = position;
            OnScrollEvent?.Invoke();
        }

        public void SetScrollEnable(bool enable)
        {
            CurState = enable ? State.Normal : State.Disable;
        }
    }

    public class CToggle : Toggle
    {
        public int Key;
        internal CToggleGroup group;

        // In a group that allows no uncheck, a click leaves a switch that is on as it is.
        public override void OnPointerClick(PointerEventData eventData)
        {
            if (isOn && group != null && !group.AllowUncheck)
            {
                return;
            }
            base.OnPointerClick(eventData);
            group?.NotifyToggle(this, isOn, true);
        }
    }

    /// <summary>
    /// Keeps at most AllOnNum of its switches on. A switch past that switches the earliest one off where AllowSwitchOff
    /// lets it, and is refused where not.
    /// </summary>
    public class CToggleGroup : UIBehaviour
    {
        public int AllOnNum = 1;
        public bool AllowSwitchOff;
        public bool AllowUncheck;
        // (the switch turned on, the one it switched off or null)
        public Action<CToggle, CToggle> OnActiveToggleChange;

        readonly List<CToggle> toggles_ = new List<CToggle>();
        readonly List<CToggle> onToggles_ = new List<CToggle>();

        public void Add(CToggle toggle)
        {
            toggles_.Add(toggle);
            toggle.group = this;
        }

        public void Remove(int key)
        {
            toggles_.FindAll(toggle => toggle.Key == key).ForEach(Remove);
        }

        public void Remove(CToggle toggle)
        {
            toggles_.Remove(toggle);
            onToggles_.Remove(toggle);
            toggle.group = null;
        }

        public void Clear()
        {
            new List<CToggle>(toggles_).ForEach(Remove);
        }

        // The switches on now, in their order, are the group's choice.
        public void InitPreOnToggle()
        {
            onToggles_.Clear();
            onToggles_.AddRange(toggles_.FindAll(toggle => toggle.isOn));
        }

        public void NotifyToggle(CToggle toggle, bool isOn, bool sendEvent)
        {
            onToggles_.Remove(toggle);
            if (!isOn)
            {
                return;
            }
            CToggle previous = null;
            if (onToggles_.Count >= AllOnNum)
            {
                if (!AllowSwitchOff)
                {
                    toggle.isOn = false;
                    return;
                }
                previous = onToggles_[0];
                onToggles_.RemoveAt(0);
                previous.isOn = false;
            }
            onToggles_.Add(toggle);
            if (sendEvent)
            {
                OnActiveToggleChange?.Invoke(toggle, previous);
            }
        }
    }
}

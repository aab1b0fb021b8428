/*
 * Gives debug logging overloads that all end in the engine log, plus helpers to search and print
 * GameObject hierarchies and components, copy component state by reflection, sort arrays in place
 * and find the assembly's folder. SafeDictionary wraps a Dictionary so that reading a missing key
 * gives a default instead of throwing. The search helpers return null for a null input object.
 */
using FrameWork.ModSystem;

using GameData.GameDataBridge;

using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GameData;
using System.Reflection;
using UnityEngine.SceneManagement;
using System;
using GameData.Domains.CombatSkill;

namespace CaldaNia
{
    /// <summary>
    /// Every member is static, so it is used without an instance.
    /// </summary>
    internal class MyTools
    {
        /// <summary>
        /// Every Log overload ends here, and the line goes to the engine's log.
        /// </summary>
        public static void Log(string str)
        {
            Debug.Log(str);
        }

        /// <summary>
        /// Null values are logged as "null" plus the static type name; others through their
        /// ToString.
        /// </summary>
        public static void Log<T>(T i)
        {
            if (i == null)
            {
                Log("null " + typeof(T).ToString());
                return;
            }
            Log(i.ToString());
        }

        /// <summary>
        /// Each pair is logged as two lines, the key first and then the value, each through
        /// Log&lt;T&gt;.
        /// </summary>
        public static void Log<X, Y>(Dictionary<X, Y> i)
        {
            if (i == null)
            {
                Log("null " + typeof(Dictionary<X, Y>).ToString());

            }
            else
            {

                foreach (var pair in i)
                {
                    Log(pair.Key);
                    Log(pair.Value);
                }
            }
        }

        /// <summary>
        /// A null array logs the element type, not the array type; each element goes through
        /// Log&lt;T&gt;.
        /// </summary>
        public static void Log<T>(T[] i)
        {
            if (i == null)
            {
                Log("null " + typeof(T).ToString());

            }
            else
            {
                foreach (var item in i)
                {
                    Log(item);
                }
            }
        }
        public static void Log<T>(List<T> i)
        {
            if (i == null)
            {
                Log("null " + typeof(T).ToString());

            }
            else
            {

                foreach (var item in i)
                {
                    Log(item);
                }
            }
        }

        public static void Log(int i)
        {
            Log(i.ToString());
        }
        /// <summary>
        /// strs must not be null; each string is logged as its own line.
        /// </summary>
        public static void Log(string[] strs)
        {
            foreach (var str in strs)
            {
                Log(str);
            }
        }
        public static void Log(List<string> strs)
        {
            foreach (var str in strs)
            {
                Log(str);
            }
        }
        /// <summary>
        /// Collects root objects from every loaded scene, in scene order, and logs each name as it
        /// is found.
        /// </summary>
        public static List<GameObject> GetRootObjs()
        {
            int n = SceneManager.sceneCount;
            List<GameObject> res = new List<GameObject>();
            for (int i = 0; i < n; i++)
            {
                Scene cur = SceneManager.GetSceneAt(i);
                var objs = cur.GetRootGameObjects();
                foreach (var obj in objs)
                {
                    res.Add(obj);
                    Log(obj.name);
                }
            }
            return res;
        }

        /// <summary>
        /// Searches the object itself and all active descendants, depth-first, and returns the
        /// first Transform whose name matches exactly.
        /// </summary>
        public static Transform GetChild(GameObject obj, string childName)
        {
            if (obj == null)
            {
                return null;
            }
            foreach (var tran in obj.GetComponentsInChildren<Transform>())
            {
                if (tran.name == childName)
                {
                    return tran;
                }
            }
            return null;
        }
        public static Transform GetChild(Transform obj, string childName)
        {
            return GetChild(obj.gameObject, childName);
        }
        public static RectTransform GetRectChild(RectTransform obj, string childName)
        {
            if (obj == null)
            {
                return null;
            }
            foreach (var tran in obj.GetComponentsInChildren<RectTransform>())
            {
                if (tran.name == childName)
                {
                    return tran;
                }
            }
            return null;
        }

        /// <summary>
        /// Matches on the exact runtime type, so searching for Transform does not return a
        /// RectTransform and the reverse.
        /// </summary>
        public static Transform GetChild(Transform obj, Type type)
        {
            if (obj == null)
            {
                return null;
            }
            foreach (var tran in obj.GetComponentsInChildren<Transform>())
            {
                if (tran.GetType() == type)
                {
                    return tran;
                }
            }
            return null;
        }


        /// <summary>
        /// Stops at the first name match. If that object is not a T, the result is null even when a
        /// later match would be.
        /// </summary>
        public static T GetChild<T>(Transform obj, string childName) where T : Transform
        {
            if (obj == null)
            {
                return null;
            }
            foreach (var tran in obj.GetComponentsInChildren<Transform>())
            {
                if (tran.name == childName)
                {
                    // The "as" cast gives null rather than throwing when the type does not fit.
                    return tran as T;
                }
            }
            return null;
        }

        /// <summary>
        /// Unlike GetChild, gathers every match. No matches gives an empty array; only a null input
        /// gives null.
        /// </summary>
        public static Transform[] GetChildren(Transform obj, string childName)
        {
            if (obj == null)
            {
                return null;
            }
            Log(string.Format("Children of {0}", obj));

            Transform[] objs = obj.GetComponentsInChildren<Transform>();
            ArrayList res = new ArrayList();
            Log(objs.Length.ToString());
            foreach (var tran in objs)
            {
                if (tran.name == childName)
                {
                    res.Add(tran);
                }
            }
            return (Transform[])res.ToArray(typeof(Transform));
        }

        public static Transform[] GetAllChildren(GameObject obj)
        {
            if (obj == null)
            {
                return null;
            }
            return obj.GetComponentsInChildren<Transform>();
        }
        /// <summary>
        /// Logs every Transform under obj, including obj itself, with a running index.
        /// </summary>
        public static void ShowAllChildren(GameObject obj)
        {
            if (obj == null)
            {
                return;
            }
            Log(string.Format("AllChildren of {0}", obj));
            var objs = GetAllChildren(obj);
            ushort i = 0;
            Log("Obj-itr:  name  -  self   -  gameObject");
            foreach (var tran in objs)
            {
                Log(string.Format("Obj-{0}:{1}-{2}-{3}",i, tran.name, tran, tran.gameObject));
                i++;
            }
        }
        public static void ShowAllChildren(Transform obj)
        {
           ShowAllChildren(obj.gameObject);
        }

        /// <summary>
        /// Lists direct children only, by index, unlike ShowAllChildren which goes through all
        /// descendants.
        /// </summary>
        public static void ShowNextChildren(Transform obj)
        {
            if (obj == null)
            {
                return;
            }
            Log(string.Format("NextChildren of {0}", obj));
            var count = obj.transform.childCount;
            for (int i = 0; i < count; i++)
            {
                var child = obj.transform.GetChild(i);
                Log(string.Format("Obj-{0}:{1}-{2}", i, child, child.gameObject));
            }
        }
        public static void ShowNextChildren(GameObject obj)
        {
            if (obj == null)
            {
                return;
            }
            Log(string.Format("NextChildren of {0}", obj));
            var count = obj.transform.childCount;
            for (int i = 0; i < count; i++)
            {
                var child = obj.transform.GetChild(i);
                Log(string.Format("Obj-{0}:{1}-{2}", i, child, child.gameObject));
            }
        }

        public static Component[] GetComps(GameObject obj)
        {
            if (obj == null)
            {
                return null;
            }
            return obj.GetComponents<Component>();
        }
        /// <summary>
        /// Logs only the components on the object itself; ShowAllComps also includes its
        /// descendants.
        /// </summary>
        public static void ShowComps(Transform obj)
        {
            if (obj == null)
            {
                return;
            }
            Log(string.Format("Component of {0}", obj));
            var comps = GetComps(obj.gameObject);
            ushort i = 0;
            foreach (var comp in comps)
            {
                Log(string.Format("Component-{0},Type:{1},Name:{2}", i, comp.GetType(), comp.name));
                i++;
            }
        }

        public static void ShowAllComps(Transform obj)
        {
            if (obj == null)
            {
                return;
            }
            Log(string.Format("Component of {0}", obj));
            var comps = GetAllComps(obj.gameObject);
            ushort i = 0;
            foreach (var comp in comps)
            {
                Log(string.Format("Component-{0},Type:{1},Name:{2}", i, comp.GetType(), comp.name));
                i++;
            }
        }
        //===============================================================================================
        public static Component[] GetAllComps(GameObject obj)
        {
            if (obj == null)
            {
                return null;
            }
            // Includes components on obj and its active descendants.
            return obj.GetComponentsInChildren<Component>();
        }

        /// <summary>
        /// Finds the first active object with that name, then logs names from it up to its scene
        /// root.
        /// </summary>
        public static void ShowParents(string str)
        {
            var obj = GameObject.Find(str);
            if (obj == null)
            {
                Log(str + " is null");
                return;
            }
            var parent = obj.transform;
            Log("Name:" + parent.name);
            while (parent.parent != null)
            {
                parent = parent.parent;
                Log("Name:" + parent.name);
            }
        }

        /// <summary>
        /// Reuses a component of the original's runtime type on destination, or adds one, then
        /// copies public instance fields and public read/write properties by reflection.
        /// </summary>
        public static T CopyComponentToObj<T>(T original, GameObject destination) where T : Component// killer function
        {
            Type type = original.GetType();
            var dst = destination.GetComponent(type) as T;
            if (!dst)
            {
#pragma warning disable CS0184 // 给定表达式始终不是提供的类型
                dst = destination.AddComponent(type) as T;
#pragma warning restore CS0184 // 给定表达式始终不是提供的类型
            }
            // Public instance fields only; private and serialized-private fields are not copied.
            var fields = type.GetFields();
            foreach (var field in fields)
            {
                if (field.IsStatic) continue;
                field.SetValue(dst, field.GetValue(original));
            }
            var properties = type.GetProperties();
            foreach (var prop in properties)
            {
                // name is skipped because setting it on a component would rename the destination
                // GameObject.
                if (!prop.CanRead || !prop.CanWrite || prop.Name == "name") continue;
                prop.SetValue(dst, prop.GetValue(original, null), null);

            }
            return dst;
        }
        /// <summary>
        /// Unlike CopyComponentToObj, this never creates a component. If dst is null or destroyed,
        /// nothing is copied and dst is returned unchanged.
        /// </summary>
        public static T CopyComponent<T>(T original, ref T dst) where T : Component// killer function
        {
            Type type = original.GetType();
            var fields = type.GetFields();
            foreach (var field in fields)
            {
                if (field.IsStatic) continue;
                if (dst)
                {
                    field.SetValue(dst, field.GetValue(original));
                }
            }
            var properties = type.GetProperties();
            foreach (var prop in properties)
            {
                if (!dst || !prop.CanRead || !prop.CanWrite || prop.Name == "name") continue;
                prop.SetValue(dst, prop.GetValue(original, null), null);

            }
            return dst;
        }
        /// <summary>
        /// Sets the name on the object and then on each of its components.
        /// </summary>
        public static void SetName(GameObject gameObject, string name)
        {
            gameObject.name = name;
            var comps = GetComps(gameObject);
            foreach (var comp in comps)
            {
                comp.name = name;
            }
        }

        /// <summary>
        /// In-place, non-recursive quicksort that is not stable. Elements for which
        /// compare(element, pivot) is true go before the pivot. An empty or one-element array exits
        /// on the first pop.
        /// </summary>
        public static void QuickSort<T>(ref T[] container, Func<T, T, bool> compare)
        {
            // Ranges are pushed as (left, right) pairs, so they are popped right first, then left.
            Stack<int> stack = new Stack<int>(); //stack for all 划分的区间的左右标
            int left = 0;// 0~container.Length-1
            int right = container.Length - 1;

            stack.Push(left);
            stack.Push(right);
            while (stack.Count > 0)
            {
                var j = stack.Pop();
                var i = stack.Pop();
                if (i >= j)
                {
                    continue;
                }
                // The middle element is the pivot, kept at j while the others are split around it.
                Swap(ref container[(i + j) / 2], ref container[j]);
                int border = i;
                // Lomuto partition. For example, [3,1,2] with compare a<b: the pivot 1 moves to
                // the end, no element is smaller, border stays 0, and the final swap gives
                // [1,2,3].
                for (int searcher = i; searcher < j; searcher++)
                {
                    if (compare(container[searcher], container[j]))
                    {
                        Swap(ref container[searcher], ref container[border]);
                        border++;
                    }
                }
                // Puts the pivot at border, its final place, so the two ranges pushed next leave
                // it out.
                Swap(ref container[border], ref container[j]);
                // Empty ranges such as (0, -1) are pushed anyway and dropped by the i >= j check.
                stack.Push(i);
                stack.Push(border - 1);
                stack.Push(border + 1);
                stack.Push(j);
            }
        }
        static void Swap<T>(ref T left, ref T right)
        {
            T Swaper = left;
            left = right;
            right = Swaper;
        }
        /// <summary>
        /// Returns the folder of the running assembly, with forward slashes and a trailing slash.
        /// </summary>
        public static string GetAssemblyPath()
        {
            var result = Assembly.GetExecutingAssembly().CodeBase;
            result = result.Substring(8, result.Length - 8);
            string[] pathArray = result.Split('/');

            string path = "";
            // Rebuilds the path without its last segment. For example, "C:/Game/Mods/a.dll"
            // becomes "C:/Game/Mods/".
            for (int i = 0; i < pathArray.Length - 1; i++)
            {
                path = path + pathArray[i] + "/";
            }
            return path;
        }
    }

    /// <summary>
    /// Reading a missing key returns default(D) instead of throwing, and writing adds or
    /// overwrites.
    /// </summary>
    class SafeDictionary<K, D>
    {
        private Dictionary<K, D> data_;
        /// <summary>
        /// Keeps src itself, not a copy, so changes through either one show in both.
        /// </summary>
        public SafeDictionary(Dictionary<K, D> src)
        {
            data_ = src;
        }
        public SafeDictionary()
        {
            data_ = new Dictionary<K, D>();
        }
        public Dictionary<K, D>.KeyCollection Keys => data_.Keys;
        public void Clear()
        {
            data_.Clear();
        }
        public int Count => data_.Count;
        public void Add(K key, D data)
        {
            data_.Add(key, data);
        }
        /// <summary>
        /// Setting through the indexer never throws on an existing key, unlike Add, which throws on
        /// a duplicate.
        /// </summary>
        public D this[K key]
        {
            set { data_[key] = value; }
            get
            {
                if (data_.ContainsKey(key))
                {
                    return data_[key];
                }
                // A missing key and a stored default value look the same here; use ContainsKey to
                // tell them apart.
                return default;
            }
        }

        public Dictionary<K, D>.Enumerator GetEnumerator()
        {
            return data_.GetEnumerator();
        }
        public bool ContainsKey(K key)
        {
            return data_.ContainsKey(key);
        }
    }
}

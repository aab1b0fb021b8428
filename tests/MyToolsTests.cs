/*
 * Checks the static helpers: logging to the console, searches through the object tree, copying
 * components, an in-place sort and a dictionary that reads missing keys as the default. The log
 * test swaps Console.Out for a StringWriter and puts the old writer back in finally, so the
 * console is restored even when a call throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CaldaNia;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class MyToolsTests
    {
        [Fact]
        public void LogSendsEachLineToTheEngineLog()
        {
            // Parent has exactly one child, so ShowNextChildren writes a header line and one line
            // for that child.
            var parent = new GameObject("Parent");
            new GameObject("Child").transform.SetParent(parent.transform);
            var output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            try
            {
                MyTools.Log("line");
                MyTools.Log(new[] { 1, 2 });
                MyTools.Log(new Dictionary<string, int> { ["key"] = 3 });
                MyTools.Log((List<int>)null);
                MyTools.ShowNextChildren(parent);
            }
            finally
            {
                Console.SetOut(console);
            }
            // Each array element and each dictionary key and value get a line of their own. A null
            // list is written as "null" with its element type. Splitting with RemoveEmptyEntries
            // drops any blank lines.
            Assert.Equal(new[] { "line", "1", "2", "key", "3", "null System.Int32", "NextChildren of Parent (UnityEngine.GameObject)", "Obj-0:Child (UnityEngine.Transform)-Child (UnityEngine.GameObject)" },
                output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
        }

        [Fact]
        public void LookupsSearchTheActiveObjectsDepthFirst()
        {
            // The tree is Root → A (RectTransform) → B, plus Root → C → B with C inactive. The
            // second B is reachable only through the inactive branch.
            var root = new GameObject("Root");
            var a = new GameObject("A");
            a.AddComponent<RectTransform>().SetParent(root.transform);
            new GameObject("B").transform.SetParent(a.transform);
            var hidden = new GameObject("C");
            hidden.transform.SetParent(root.transform);
            new GameObject("B").transform.SetParent(hidden.transform);
            hidden.SetActive(false);

            // The B under A is found. C itself is not found, because it is inactive.
            Assert.Same(a.transform.GetChild(0), MyTools.GetChild(root, "B"));
            Assert.Null(MyTools.GetChild(root, "C"));
            Assert.Same(a.transform, MyTools.GetChild(root.transform, typeof(RectTransform)));
            // B has a plain Transform, so a search for a RectTransform named B finds nothing.
            Assert.Null(MyTools.GetChild<RectTransform>(root.transform, "B"));
            // The search includes the object it starts from: A is found from A.
            Assert.Same(a.transform, MyTools.GetRectChild((RectTransform)a.transform, "A"));
            // Only one B counts: the B under inactive C is skipped.
            Assert.Single(MyTools.GetChildren(root.transform, "B"));
            Assert.Equal(new[] { "Root", "A", "B" }, MyTools.GetAllChildren(root).Select(t => t.name));
            Assert.IsType<Transform>(MyTools.GetComps(root).Single());
            // The three components are the transforms of Root, A and the active B.
            Assert.Equal(3, MyTools.GetAllComps(root).Length);
            Assert.Contains(root, MyTools.GetRootObjs());
            // A root object named UI_ModPanel must not be among the roots returned.
            Assert.DoesNotContain(MyTools.GetRootObjs(), obj => obj.name == "UI_ModPanel");
        }

        [Fact]
        public void CopiesTakePublicFieldsAndProperties_SetNameRenamesTheObject()
        {
            var source = new GameObject("Source").AddComponent<Image>();
            source.sprite = new Sprite();
            source.type = Image.Type.Sliced;
            source.enabled = false;
            var target = new GameObject("Target");
            // The sprite, the slice type and the disabled state are copied. The copy keeps the
            // target's name.
            Image copy = MyTools.CopyComponentToObj(source, target);
            Assert.Same(target, copy.gameObject);
            Assert.Same(source.sprite, copy.sprite);
            Assert.Equal((Image.Type.Sliced, false, "Target"), (copy.type, copy.enabled, copy.name));
            // Copying onto the same target again returns the component already there instead of
            // adding a second one.
            Assert.Same(copy, MyTools.CopyComponentToObj(source, target));

            var other = new GameObject("Other").AddComponent<Image>();
            // CopyComponent writes into an Image that already exists, passed by ref.
            Assert.Equal(Image.Type.Sliced, MyTools.CopyComponent(source, ref other).type);

            MyTools.SetName(target, "Renamed");
            // SetName renames the GameObject, which the component's name reflects.
            Assert.Equal("Renamed", copy.name);
        }

        [Fact]
        public void QuickSortSortsInPlaceByTheComparison()
        {
            int[] values = { 5, 3, 9, 1, 5, 0, 7, 2 };
            // The comparison decides the order: a < b sorts ascending and a > b descending. The
            // duplicate 5s are both kept.
            MyTools.QuickSort(ref values, (a, b) => a < b);
            Assert.Equal(new[] { 0, 1, 2, 3, 5, 5, 7, 9 }, values);
            MyTools.QuickSort(ref values, (a, b) => a > b);
            Assert.Equal(new[] { 9, 7, 5, 5, 3, 2, 1, 0 }, values);
            int[] none = new int[0];
            // An empty array must pass through without throwing. There is no assertion, so the
            // test fails only on an exception.
            MyTools.QuickSort(ref none, (a, b) => a < b);
        }

        [Fact]
        public void SafeDictionaryReadsMissingKeysAsDefault_AndSharesItsDictionary()
        {
            var data = new Dictionary<string, int> { ["a"] = 1 };
            // The wrapper holds the dictionary it was given, so the write of "b" appears in data.
            var safe = new SafeDictionary<string, int>(data);
            Assert.Equal(0, safe["missing"]);
            safe["b"] = 2;
            Assert.Equal(2, data["b"]);
            // Adding an existing key still throws, just as on Dictionary.
            Assert.Throws<ArgumentException>(() => safe.Add("a", 3));
        }
    }
}

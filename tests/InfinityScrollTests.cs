/*
 * Drives the virtualised list through a scroll rect built by hand. The tests check, from the
 * Refers components under the content, how many cells the list keeps, which data index each one
 * shows and where each is placed. Each test builds a fresh list with List, which wires the
 * viewport, content, scrollbar and source cell before it calls InitPageCount. SetDataCount then
 * runs before any scrolling, lookup or restyling. ActiveCells is the measure the assertions use
 * for the cells currently placed.
 */
using System.Collections.Generic;
using System.Linq;
using CaldaNia;
using FrameWork;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Game;

namespace Tests
{
    public class InfinityScrollTests
    {
        // A 400x400 list whose cells are 100x80 switches; the scrollbar's direction gives the list's.
        static InfinityScroll List(Scrollbar.Direction direction)
        {
            var scrollRect = New<CScrollRect>("List");
            // The list and its viewport are both 400x400. The cell is 100x80, so the rows and
            // positions asserted below come from these three sizes.
            scrollRect.gameObject.AddComponent<RectTransform>().sizeDelta = new Vector2(400, 400);
            scrollRect.Viewport = New<RectTransform>("Viewport");
            scrollRect.Viewport.SetParent(scrollRect.transform, false);
            scrollRect.Viewport.sizeDelta = new Vector2(400, 400);
            scrollRect.Content = New<RectTransform>("Content");
            scrollRect.Content.SetParent(scrollRect.Viewport, false);
            scrollRect.ScrollBar = New<Scrollbar>("Scrollbar");
            scrollRect.ScrollBar.direction = direction;
            var cell = New<RectTransform>("Cell");
            cell.sizeDelta = new Vector2(100, 80);
            cell.gameObject.AddComponent<CToggle>();
            // The list component is added only after the viewport, content and scrollbar exist.
            // InitPageCount comes last, once SrcPrefab is set.
            var list = scrollRect.gameObject.AddComponent<InfinityScroll>();
            list.SrcPrefab = cell.gameObject.AddComponent<Refers>();
            list.InitPageCount();
            return list;
        }

        static Refers[] ActiveCells(InfinityScroll list)
        {
            return list.GetComponent<CScrollRect>().Content.GetComponentsInTopChildren<Refers>();
        }

        [Fact]
        public void CellsAreReusedOnlyPastMinReuseCount()
        {
            var list = List(Scrollbar.Direction.TopToBottom);
            // 50 items still get one cell each, while 51 caps the cells at PageCount. The point
            // where cells start being reused therefore lies between these two counts.
            list.SetDataCount(50);
            Assert.Equal(50, ActiveCells(list).Length);

            list = List(Scrollbar.Direction.TopToBottom);
            list.SetDataCount(51);
            Assert.Equal(list.PageCount, ActiveCells(list).Length);
            // The cell that first shows index 0 is kept and tracked across two jumps.
            Refers first = list.GetActiveCell(0);
            list.ScrollTo(20);
            list.ScrollTo(40);
            // After the scrolls the same cell is still under the content, but it now shows an
            // index of at least 38 and is named after that index. Index 0 no longer has any cell.
            Assert.Contains(first, ActiveCells(list));
            Assert.True(first.UserInt >= 38);
            Assert.Equal("scrollItem_" + first.UserInt, first.name);
            Assert.Null(list.GetActiveCell(0));
        }

        /// <summary>
        /// Each scrollbar direction must give the matching list direction. In every direction,
        /// ScrollTo(20) must push index 0 out of view, and ScrollToEnd must reach the last index,
        /// 99.
        /// </summary>
        [Theory]
        [InlineData(Scrollbar.Direction.TopToBottom, InfinityScroll.ScrollDirection.FromTop)]
        [InlineData(Scrollbar.Direction.BottomToTop, InfinityScroll.ScrollDirection.FromBottom)]
        [InlineData(Scrollbar.Direction.LeftToRight, InfinityScroll.ScrollDirection.FromLeft)]
        [InlineData(Scrollbar.Direction.RightToLeft, InfinityScroll.ScrollDirection.FromRight)]
        public void ScrollToShowsTheItemAskedForInEachDirection(Scrollbar.Direction scrollbar, InfinityScroll.ScrollDirection direction)
        {
            var list = List(scrollbar);
            Assert.Equal(direction, list.Direction);
            list.SetDataCount(100);
            list.ScrollTo(20);
            Assert.NotNull(list.GetActiveCell(20));
            Assert.Null(list.GetActiveCell(0));
            list.ScrollToEnd();
            Assert.NotNull(list.GetActiveCell(99));
        }

        [Fact]
        public void UpdateDataKeepsThePlace_RefreshGoesBackToTheTop_RenderCallsReachActiveCells()
        {
            var list = List(Scrollbar.Direction.TopToBottom);
            list.SetDataCount(100);
            list.ScrollTo(40);
            // Growing the data from 100 to 120 items with UpdateData leaves CurTopIndex where it
            // was, so item 40 stays shown.
            int top = list.CurTopIndex;
            list.UpdateData(120);
            Assert.Equal(top, list.CurTopIndex);
            Assert.NotNull(list.GetActiveCell(40));

            var rendered = new List<int>();
            // The handler is attached only after scrolling, so it records just the RefreshCell and
            // ReRender calls. RefreshCell(40) renders that one index. ReRender renders every
            // active cell, in the order of the content's children.
            list.OnItemRender = (index, cell) => rendered.Add(index);
            list.RefreshCell(40);
            Assert.Equal(new[] { 40 }, rendered);
            rendered.Clear();
            list.ReRender();
            Assert.Equal(ActiveCells(list).Select(cell => cell.UserInt), rendered);

            // Refresh, unlike UpdateData, goes back to index 0.
            list.Refresh();
            Assert.Equal(0, list.CurTopIndex);
            Assert.NotNull(list.GetActiveCell(0));
        }

        [Fact]
        public void NoDataShowsTheEmptyObject()
        {
            var list = List(Scrollbar.Direction.TopToBottom);
            list.EmptyObject = new GameObject("Empty");
            list.SetDataCount(3);
            Assert.False(list.EmptyObject.activeSelf);
            var hidden = new List<Refers>();
            // The hide handler is attached only after the first SetDataCount. It therefore counts
            // just the cells removed when the count drops from 3 to 0, which gives one call per
            // shown cell.
            list.OnItemHide = hidden.Add;
            list.SetDataCount(0);
            Assert.True(list.EmptyObject.activeSelf);
            Assert.Empty(ActiveCells(list));
            Assert.Equal(3, hidden.Count);
        }

        [Fact]
        public void SelectionKeepsAtMostAllOnNumKeys_TheOldestGoesFirst()
        {
            var list = List(Scrollbar.Direction.TopToBottom);
            var group = New<CToggleGroup>();
            // At most two switches may be on. Selecting keys 1, 2 and 3 in turn leaves 3 as
            // SelectedTogKey, with 1, the oldest, switched off.
            group.AllOnNum = 2;
            list.SetTogGroup(group);
            list.SetDataCount(10);
            list.SelectedTogKey = 1;
            list.ReRender();
            list.SelectedTogKey = 2;
            list.SelectedTogKey = 3;
            list.ReRender();
            Assert.Equal(3, list.SelectedTogKey);
            Assert.Equal(new[] { 2, 3 }, ActiveCells(list).Where(cell => cell.GetComponent<CToggle>().isOn).Select(cell => cell.UserInt));

            // A click past the limit: the group switches the oldest off and the list forgets its key; the caller selects the new one.
            group.OnActiveToggleChange += (clicked, previous) => list.SelectedTogKey = clicked.Key;
            // Ten items stay below the reuse point, so every index, 5 included, has its own cell
            // without scrolling.
            Click(list.GetActiveCell(5).GetComponent<CToggle>());
            list.ReRender();
            Assert.Equal(new[] { 3, 5 }, ActiveCells(list).Where(cell => cell.GetComponent<CToggle>().isOn).Select(cell => cell.UserInt));
        }

        [Fact]
        public void UpdateStyleWithoutAPrefabKeepsTheCurrentOneAndLaysTheCellsOutAnew()
        {
            var list = List(Scrollbar.Direction.TopToBottom);
            list.SetDataCount(10);
            // The arguments are the direction, two cells per column, a gap of 5 and an edge offset
            // of 20. Index 3 then sits one column and one row in, at x = 20 + (100 + 5) and y =
            // -(20 + (80 + 5)).
            list.UpdateStyle(InfinityScroll.ScrollDirection.FromLeft, 2, new Vector2(5, 5), new Vector2(20, 20));
            Assert.Equal(InfinityScroll.ScrollDirection.FromLeft, list.Direction);
            Assert.True(list.ScrollEnable);
            Assert.Equal(10, ActiveCells(list).Length);
            // Index 3 is the second cell of the second column.
            Assert.Equal(new Vector2(20 + 105, -(20 + 85)), list.GetActiveCell(3).GetComponent<RectTransform>().anchoredPosition);

            // A list restyled while inactive is laid out anew once it is active again.
            list.gameObject.SetActive(false);
            list.UpdateStyle(InfinityScroll.ScrollDirection.FromTop, 1, new Vector2(10, 10), new Vector2(10, 10));
            list.gameObject.SetActive(true);
            Assert.True(list.ScrollEnable);
            // With one cell per row, index 1 is the second row. It sits 10 from the left edge and
            // 10 + 80 + 10 down.
            Assert.Equal(new Vector2(10, -(10 + 90)), list.GetActiveCell(1).GetComponent<RectTransform>().anchoredPosition);
        }
    }
}

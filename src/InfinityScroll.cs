/*
 * Keeps a long list scrollable with only a few item objects. The content container is sized from
 * the data count, in rows of LineCount cells, and only cells near the viewport are placed and
 * rendered. Cells are Refers clones from a PoolManager pool, and each stores its data index in
 * UserInt, which every lookup, placement and hide uses. OnScroll runs on the CScrollRect scroll
 * event: it reuses inactive children, keeps cells still inside the window and hides the rest.
 * Refresh, ScrollTo and OnScroll do nothing until SetDataCount, UpdateData or InitPageCount has
 * initialized the container.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using FrameWork;


namespace CaldaNia
{
    /// <summary>
    /// The required CScrollRect supplies the viewport, content container, scrollbar and scroll
    /// event, all read through _scroll.
    /// </summary>
    [RequireComponent(typeof(CScrollRect))]
    public class InfinityScroll : MonoBehaviour
    {
        public enum ScrollDirection
        {
            FromTop = 0, //从顶部向下滚动添加元素
            FromBottom, //从底部往顶部滚动添加元素
            FromLeft, //从左边往右边滚动添加元素
            FromRight, //从右边往左边滚动添加元素
        }

        /// <summary>
        /// The number of cells across one row, or one column for horizontal lists; InitContainer
        /// raises values below 1 to 1.
        /// </summary>
        [Tooltip("单排元素数量")] public int LineCount = 1;
        /// <summary>
        /// Reuse is on only when the data count is strictly greater than this value; otherwise
        /// every index gets its own object.
        /// </summary>
        [Tooltip("最小启用复用功能的元素个数，低于该值不复用")] public int MinReuseCount = 50;
        [Tooltip("元素间距")] public Vector2 Gap = new Vector2(10, 10);
        [Tooltip("元素与各边的间距")] public Vector2 Padding = new Vector2(10, 10);
        /// <summary>
        /// Direction is not kept in this class: the getter reads it back from the scrollbar, so
        /// _scroll must already be set, and the setter only changes the scrollbar, while container
        /// pivots follow on the next InitContainer.
        /// </summary>
        public ScrollDirection Direction
        {
            get
            {
                return GetDirectionByScrollbarDirection();
            }

            set
            {
                switch (value)
                {
                    case ScrollDirection.FromTop:
                        _scroll.ScrollBar.direction = Scrollbar.Direction.TopToBottom;
                        break;
                    case ScrollDirection.FromBottom:
                        _scroll.ScrollBar.direction = Scrollbar.Direction.BottomToTop;
                        break;
                    case ScrollDirection.FromLeft:
                        _scroll.ScrollBar.direction = Scrollbar.Direction.LeftToRight;
                        break;
                    case ScrollDirection.FromRight:
                        _scroll.ScrollBar.direction = Scrollbar.Direction.RightToLeft;
                        break;
                    default:
                        break;
                }
            }
        }
        
        public bool ScrollEnable
        {
            get { return _scroll.CurState != CScrollRect.State.Disable; }
        }
        
        public int PageCount
        {
            get
            {
                return _pageCount;
            }
        }

        public Refers SrcPrefab;
        /// <summary>
        /// First data index of the rendered window; written by OnScroll and Refresh and read by
        /// UpdateData.
        /// </summary>
        [HideInInspector] public int CurTopIndex;
        [Tooltip("没有任何元素时显示的物体")] public GameObject EmptyObject;
        
        /// <summary>
        /// 选中值集合
        /// </summary>
        public int SelectedTogKey
        {
            get
            {
                return _selectedTogKey;
            }

            // A negative value clears every selection. A new key is appended, and when the group's
            // AllOnNum limit is reached the oldest key is dropped first and its cell re-rendered
            // if found. With a limit of 2 and keys [3, 7], setting 9 leaves [7, 9]. A key already
            // present is not added again.
            set
            {
                _selectedTogKey = value;
                if (_selectedKeysList == null)
                {
                    _selectedKeysList = new List<int>();
                }

                if (value < 0)
                {
                    _selectedKeysList.Clear();
                    return;
                }

                if(!_selectedKeysList.Contains(value))
                {
                    if (_togGroup != null && (_selectedKeysList.Count >= _togGroup.AllOnNum))
                    {
                        var firstKey = _selectedKeysList[0];
                        _selectedKeysList.RemoveAt(0);
                        RefreshCell(firstKey);
                    }
                    _selectedKeysList.Add(value);
                }
            }
        }
        
        /// <summary>
        /// OnItemRender gets the data index and the cell each time a cell is bound; OnItemHide gets
        /// cells that are being hidden.
        /// </summary>
        public Action<int, Refers> OnItemRender = null; //渲染一个元素的回调
        public Action<Refers> OnItemHide = null; //移除显示时的回调
        int _dataCount = 0; //数据总数
        private RectTransform.Axis Axis
        {
            get
            {
                // FromTop and FromBottom are the enum values below FromLeft, so they scroll
                // vertically; every size and gap pair below picks its component with the same
                // test.
                return Direction < ScrollDirection.FromLeft ? RectTransform.Axis.Vertical : RectTransform.Axis.Horizontal;
            }
        } //容器滑动的方向
        private RectTransform.Axis AntiAxis
        {
            get
            {
                return Direction < ScrollDirection.FromLeft ? RectTransform.Axis.Horizontal : RectTransform.Axis.Vertical;
            }
        } //容器尺寸调整方向（滑动反方向）

        private float Size
        {
            get
            {
                return Direction < ScrollDirection.FromLeft ? _cellSize.y : _cellSize.x;
            }
        } //滑动方向的元素尺寸
        private float AntiSize
        {
            get
            {
                return Direction < ScrollDirection.FromLeft ? _cellSize.x : _cellSize.y;
            }
        }
        float GapSize
        {
            get
            {
                return Direction < ScrollDirection.FromLeft ? Gap.y : Gap.x;
            }
        }

        float AntiGapSize
        {
            get
            {
                return Direction < ScrollDirection.FromLeft ? Gap.x : Gap.y;
            }
        }
        float PaddingSize
        {
            get
            {
                return Direction < ScrollDirection.FromLeft ? Padding.y : Padding.x;
            }
        }

        float AntiPaddingSize
        {
            get
            {
                return Direction < ScrollDirection.FromLeft ? Padding.x : Padding.y;
            }
        }
        bool Reuse { get { return _dataCount > MinReuseCount; } }

        CScrollRect _scroll; //滑动组件
        RectTransform _viewPort; //视口
        RectTransform _container; //容器
        /// <summary>
        /// Copied from the prefab rect in InitContainer and zero until then; Size and AntiSize read
        /// from it.
        /// </summary>
        Vector2 _cellSize = Vector2.zero; 
        [NonSerialized] [HideInInspector] public bool InitSuccess = false; //滑动组件是否完成初始化
        /// <summary>
        /// Set just before OnScroll so it re-binds every cell in range; OnScroll clears it
        /// afterwards.
        /// </summary>
        bool _refreshAll = false; //是否刷新所有元素
        bool _styleUpdatePending = false; //风格改变时未激活，激活后再重建
        private string _prefabKey; //Pool组件中原型资源的key

        [SerializeField] [ReadOnly]
        private int _pageCount; //视口中最多排列元素数量（准确地说是视口数量的2倍），确保复用情况下有足够的对象参与

        CToggleGroup _togGroup;
        List<int> _selectedKeysList;
        private int _selectedTogKey;
        
        #region 设置

        //计算view试图中能显示的元素数量
        public void InitPageCount()
        {
            // Without a prefab there is nothing to measure, so _pageCount keeps its previous
            // value.
            if (null == SrcPrefab)
            {
                return;
            }
            InitContainer(); //_pageCount的计算不依赖_scroll，但依赖_container的尺寸，所以要先初始化容器
            float viewSize = Axis == RectTransform.Axis.Horizontal ? _viewPort.rect.width : _viewPort.rect.height;  
            // Rows that fit in the viewport, plus two, rounded up, then times LineCount. Example:
            // viewport 500, PaddingSize 10, Size 100, GapSize 10 gives 490 / 110 = 4.45, then
            // 6.45, ceil 7, and 14 cells for LineCount 2.
            _pageCount = Mathf.CeilToInt((viewSize - PaddingSize) / (Size + GapSize) + 2) * LineCount;
        }
        
        void OnEnable()
        {
            if (_styleUpdatePending)
            {
                SingletonObject.getInstance<YieldHelper>().StartYield(DelayUpdateStyle());
            }
        }

        void OnDisable()
        {
            // Reports every cell still in the container to OnItemHide and resets the selection, so
            // a re-enabled list starts with nothing selected; the toggle group itself is left as
            // is.
            if (null != OnItemHide)
            {
                List<Refers> renderList = new List<Refers>(_container.GetComponentsInTopChildren<Refers>());
                renderList.ForEach(e =>
                {
                    OnItemHide?.Invoke(e);
                });
            }
            
            _selectedKeysList?.Clear();
            _selectedTogKey = 0;
        }

        //根据计算规则设置Refers位置
        void SetRefersPos(Refers refer)
        {
            if(null == refer)
                return;
            // Cells fill rows in index order: the slot across the row is UserInt % LineCount, and
            // the position along the scroll axis comes from IndexToContainerValue.
            int lineIndex = refer.UserInt % LineCount;
            float v = IndexToContainerValue(refer.UserInt, 1, false);

            Vector2 pos = refer.GetComponent<RectTransform>().anchoredPosition;
            if (Axis == RectTransform.Axis.Horizontal)
            {
                pos.x = v;
                // Horizontal lists use a prefab pivot on the top edge, so the across-row offset is
                // negative and rows stack downward; vertical lists offset rightward from the left
                // edge.
                pos.y = -(AntiPaddingSize + lineIndex * (AntiGapSize + AntiSize));
            }
            else
            {
                pos.x = AntiPaddingSize + lineIndex * (AntiGapSize + AntiSize);
                pos.y = v;
            }
            refer.GetComponent<RectTransform>().anchoredPosition = pos;
        }

        //添加一个元素，source为空则从池中获取
        void AddItem(int index, Refers refer)
        {
            // A null refer means no existing object fits, so one is taken from the pool under
            // _prefabKey. Its toggle Key is set to -1 so RenderItem does not remove an unrelated
            // key from the group.
            if(null == refer)
            {
                refer = PoolManager.GetObject<Refers>(_prefabKey); 
                refer.transform.SetParent(_container, false);
                CToggle toggle = refer.GetComponent<CToggle>();
                if(null != toggle)
                    toggle.Key = -1;
            }
            refer.name = String.Format("scrollItem_{0}", index);
            refer.UserInt = index;
            SetRefersPos(refer);
            RenderItem(index, refer);
        }

        float IndexToContainerValue(int index, int flag = 1, bool ignoreBorder = false)
        {
            // Integer division gives the row, which is scaled by cell plus gap, and the leading
            // padding is added unless ignoreBorder is set. FromTop and FromRight grow toward
            // negative coordinates, so the value is negated, and flag -1 flips it again to give a
            // container offset. Example: index 7, LineCount 3, Size 100, GapSize 10, PaddingSize
            // 10 gives row 2, 230, and -230 for FromTop.
            float v = index / LineCount * (Size + GapSize);
            if (!ignoreBorder) //获取滑动组件的滑动值则不考虑边界的间距
            {
                v += PaddingSize;
            }

            if (Direction == ScrollDirection.FromTop || Direction == ScrollDirection.FromRight)
            {
                v *= -1;
            }
            return v * flag;
        }
        private ScrollDirection GetDirectionByScrollbarDirection()
        {
            switch (_scroll.ScrollBar.direction)
            {
                case Scrollbar.Direction.TopToBottom:
                    return ScrollDirection.FromTop;
                case Scrollbar.Direction.BottomToTop:
                    return ScrollDirection.FromBottom;
                case Scrollbar.Direction.LeftToRight:
                    return ScrollDirection.FromLeft;
                case Scrollbar.Direction.RightToLeft:
                    return ScrollDirection.FromRight;
                default:
                    break;
            }
            // A scrollbar direction outside the four cases falls back to FromTop.
            return ScrollDirection.FromTop;
        }
        //从当前组件中初始化Container和Viewport，并由此更新Container的尺寸（内容尺寸即容器尺寸），以代表滑动进度
        private void InitContainer()
        {
            _scroll = GetComponent<CScrollRect>();
            LineCount = Mathf.Max(LineCount, 1);
            if (null == _scroll)
                return;
            
            _container = _scroll.Content;
            _viewPort = _scroll.Viewport;

            if (Application.isPlaying)
            {
                // The pool key joins a fixed prefix with the prefab's hash code; UpdateStyle
                // removes the data under the old key before this registers the prefab again.
                _prefabKey = "ScrollItem_" + SrcPrefab.GetHashCode();
                PoolManager.SetSrcObject(_prefabKey, SrcPrefab.gameObject);
            }

            RectTransform prefabRect = SrcPrefab.GetComponent<RectTransform>();
            switch (Direction)
            {
                case ScrollDirection.FromTop:
                    _container.pivot = new Vector2(0.5f, 1f);
                    prefabRect.pivot = Vector2.up;
                    break;
                case ScrollDirection.FromBottom:
                    _container.pivot = new Vector2(0.5f, 0f);
                    prefabRect.pivot = Vector2.zero;
                    break;
                case ScrollDirection.FromLeft:
                    _container.pivot = new Vector2(0f, 0.5f);
                    prefabRect.pivot = Vector2.up;
                    break;
                case ScrollDirection.FromRight:
                    _container.pivot = new Vector2(1f, 0.5f);
                    prefabRect.pivot = Vector2.one;
                    break;
                default:
                    break;
            }
            // Anchors equal to the pivot make anchoredPosition count from the corner or edge where
            // the first cell sits. The source prefab's own pivot and anchors are changed here, not
            // those of a copy.
            _container.anchorMin = _container.pivot;
            _container.anchorMax = _container.pivot;
            prefabRect.anchorMin = prefabRect.pivot;
            prefabRect.anchorMax = prefabRect.pivot;
            _cellSize = prefabRect.rect.size;
            
            // The cross-axis size is padding on both sides plus LineCount cells and LineCount - 1
            // gaps. With LineCount 3, AntiSize 100, AntiGapSize 10 and AntiPaddingSize 10 that is
            // 20 + 220 + 100 = 340.
            float antiSize = AntiPaddingSize * 2.0f + (AntiGapSize + AntiSize) * (LineCount - 1) + AntiSize;
            _container.SetSizeWithCurrentAnchors(AntiAxis, antiSize);
            _container.anchoredPosition = Vector2.zero;
            
            if (Application.isPlaying)
            {
                // In play mode the source prefab is moved under the viewport rather than the
                // container, and OnScroll is attached to the scroll event.
                SrcPrefab.transform.SetParent(_viewPort, false);
                _scroll.OnScrollEvent += OnScroll;
            }

            // Scroll speed is a third of the cell height, for horizontal lists too.
            _scroll.ScrollSpeed = _cellSize.y / 3;
            InitSuccess = true;
        }

        void RenderItem(int index, Refers refer)
        {
            // With a toggle group, each cell's CToggle is re-keyed to its new data index. The old
            // key leaves the group, isOn comes from the selected-key list so selection follows the
            // data and not the reused object, and then the toggle is re-added and notified. The
            // prefab must then carry a CToggle.
            if(_togGroup != null)
            {
                CToggle toggle = refer.GetComponent<CToggle>();
                if(-1 != toggle.Key)
                {
                    _togGroup.Remove(toggle.Key);
                }
                toggle.isOn = _selectedKeysList.Contains(index);
                toggle.Key = index;
                _togGroup.Add(toggle);
                _togGroup.NotifyToggle(toggle, toggle.isOn, false);
            }
            OnItemRender?.Invoke(index, refer);
        }
        #endregion

        #region 刷新

        //设置数据数量，会立即触发一次组件的内容刷新
        public void SetDataCount(int _count)
        {
            if (!InitSuccess)
                InitContainer();//如果渲染方向发生改变且没有初始化会报错（逻辑顺序问题）

            _dataCount = _count;
            // Main-axis size is two paddings plus the rows of cells with gaps between them. For 10
            // items with LineCount 3 that is 4 rows: 20 + 3 × 110 + 100 = 450, with Size 100,
            // GapSize 10 and PaddingSize 10.
            _container.SetSizeWithCurrentAnchors(Axis, PaddingSize * 2.0f + (Size + GapSize) * (Mathf.CeilToInt((float)_dataCount / LineCount) - 1) + Size);
            // With zero items every current cell is hidden, EmptyObject is shown and Refresh is
            // skipped; otherwise Refresh jumps back to index 0.
            if(_dataCount == 0)
            {
                var refers = _container.GetComponentsInTopChildren<Refers>();
                for (int i = 0, len = refers.Length; i < len; i++)
                {
                    OnItemHide?.Invoke(refers[i]);
                    refers[i].gameObject.SetActive(false);
                }
                if (null != EmptyObject) //无数据时显示对应物体
                {
                    EmptyObject.SetActive(true);
                }
                return;
            }
            Refresh();
            _scroll.ScrollBar.onValueChanged?.Invoke(_scroll.ScrollBar.value);//强行触发正在滑动事件使视图刷新
            if (null != EmptyObject) //无数据时显示对应物体
            {
                EmptyObject.SetActive(_dataCount <= 0);
            }
        }

        //更新数据但不重置滑动位置
        public void UpdateData(int newCount)
        {
            // Unlike SetDataCount, this keeps the container position and CurTopIndex.
            if (!InitSuccess) {InitContainer();}
            _dataCount = newCount;
            _container.SetSizeWithCurrentAnchors(Axis,  PaddingSize * 2.0f + (Size + GapSize) * (Mathf.CeilToInt((float)_dataCount / LineCount) - 1) + Size);

            // Inactive children are included, so a cell already bound to an index is reactivated
            // and reused; indices without one get a pooled object in AddItem.
            var renderList = new List<Refers>(_container.GetComponentsInTopChildren<Refers>(true));
            // With reuse, this window is one row longer than the one OnScroll binds.
            int length = Reuse ? Mathf.Min(_dataCount, CurTopIndex + _pageCount + LineCount) : _dataCount;
            if (_togGroup != null)
            {
                // The group is emptied because RenderItem adds every bound toggle back.
                _togGroup.Clear();
            }
            for (int i = CurTopIndex; i < length; i++)
            {
                var refer = renderList.Find(r =>
                {
                    return r.UserInt == i;
                });
                if (null != refer)
                {
                    renderList.Remove(refer);
                    refer.gameObject.SetActive(true);
                }

                AddItem(i, refer);
            }

            // Children left unmatched lie outside the new range and are hidden.
            renderList.ForEach(e =>
            {
                OnItemHide?.Invoke(e);
                e.gameObject.SetActive(false);
            });
            
            _scroll.ScrollBar.onValueChanged?.Invoke(_scroll.ScrollBar.value);//强行触发正在滑动事件使视图刷新
            if (null != EmptyObject) //无数据时显示对应物体
            {
                EmptyObject.SetActive(_dataCount <= 0);
            }
        }

        //仅仅刷新Render，不刷新顺序或位置
        public void ReRender()
        {
            var renderList = _container.GetComponentsInTopChildren<Refers>();
            if(renderList.Length == 0) //如果容器中不存在渲染好的对象，说明组件还没启用，调用OnScroll以填充容器
            {
                _refreshAll = true;
                OnScroll();
            }
            else
            {
                for (int i = 0; i < renderList.Length; i++)
                {
                    // Children with an index at or past _dataCount are skipped, so the render
                    // callback only gets indices inside the data.
                    if (renderList[i].UserInt < _dataCount)
                    {
                        RenderItem(renderList[i].UserInt, renderList[i]);
                    }
                }
            }
            
        }

        //以当前组件启用时的状态执行一次刷新
        //index参数指定当从某个序号的元素开始显示
        public void Refresh(int index = 0)
        {
            if (!InitSuccess)
                return;
            
            Vector3 pos = _container.localPosition;
            // Moves the container so the row holding index sits at the viewport start, without
            // padding; OnScroll then re-binds every cell.
            float v = IndexToContainerValue(index, -1, true);
            if (Axis == RectTransform.Axis.Horizontal)
            {
                pos.x = v;
            }
            else
            {
                pos.y = v;
            }
            _container.localPosition = pos;

            CurTopIndex = index;
            _refreshAll = true;
            OnScroll();

            // A DimensionsChangeListener on the container, if present, is told after the rebuild.
            DimensionsChangeListener listener = _container.GetComponent<DimensionsChangeListener>();
            if(null != listener)
            {
                listener.OnDimensionsChange?.Invoke();
            }
        }

        //刷新某个元素
        public void RefreshCell(int index)
        {
            var cells = new List<Refers>(_container.GetComponentsInTopChildren<Refers>()); //获取容器中所有渲染的元素
            var c = cells.Find(r => { return r.UserInt == index; }); //根据UserInt字段查找对应元素
            // An index with no cell found in the container is ignored.
            if (null != c)
            {
                RenderItem(index, c); //如果找到对应元素则渲染
            }
        }
        
        public Refers GetActiveCell(int index)
        {
            var cells = new List<Refers>(_container.GetComponentsInTopChildren<Refers>());
            // Returns null when no cell carries that index.
            return cells.Find(r => { return r.UserInt == index; });
        }

        public void ScrollToEnd()
        {
            // ScrollTo clamps _dataCount to the farthest scroll position, the end of the content.
            ScrollTo(_dataCount);
        }

        //滑动到指定序号的位置
        public void ScrollTo(int index)
        {
            if(InitSuccess == false)
                return;
            index = Mathf.Clamp(index, 0, _dataCount);
            // flag -1 makes the target positive for FromTop and FromRight and negative for the
            // others, matching dir below. For FromTop with content 1000 and viewport 400, any
            // target past 600 is clamped to 600.
            float v = IndexToContainerValue(index, -1, true);

            float viewSize = Axis == RectTransform.Axis.Horizontal ? _viewPort.rect.width : _viewPort.rect.height;
            float containerSize = Axis == RectTransform.Axis.Horizontal ? _container.rect.width : _container.rect.height;
            int dir = -1;
            if (Direction == ScrollDirection.FromTop || Direction == ScrollDirection.FromRight)
            {
                dir = 1;
            }
            // The end is negative for FromBottom and FromLeft, so the bounds are ordered first.
            float end = (containerSize -viewSize) * dir;
            v = Mathf.Clamp(v, Mathf.Min(0, end), Mathf.Max(0, end));
            if (containerSize <= viewSize) //如果内容尺寸还未超过容器尺寸，说明还不能滑动
                v = 0;
            if (Axis == RectTransform.Axis.Horizontal)
            {
                _scroll.ScrollTo(new Vector2(v, 0));
            }
            else
            {
                _scroll.ScrollTo(new Vector2(0, v));
            }
        }

        public void SetTogGroup(CToggleGroup togGroup)
        {
            _togGroup = togGroup;
            
            // Switch-off is allowed but uncheck is not, and SelectedTogKey = -1 creates or empties
            // the selected-key list.
            togGroup.AllowSwitchOff = true;
            togGroup.AllowUncheck = false;

            SelectedTogKey = -1; 

            //不支持多选开关切换时清除开关状态
            togGroup.InitPreOnToggle();
            // When the group changes its active toggle, the previous toggle's key leaves the
            // selection list.
            togGroup.OnActiveToggleChange += (newTog, preTog) =>
            {
                if (null != preTog)
                {
                    _selectedKeysList.Remove(preTog.Key);
                }
            };
        }
        
        #endregion

        #region 改变风格

        /// <summary>
        /// 动态改变组件风格
        /// </summary>
        public void UpdateStyle(ScrollDirection dir, int lineCount, Vector2 gap, Vector2 padding, Refers srcPrefab = null)
        {
            if (null == SrcPrefab)
            {
                return;
            }
            // Scrolling stays off until DelayUpdateStyle has rebuilt the list. All cells go back
            // to the pool first, and the pool data under the old key is removed.
            _scroll.SetScrollEnable(false);
            
            var childRs = _container.GetComponentsInTopChildren<Refers>(true);
            foreach (var itemRs in childRs)
            { 
                PoolManager.Destroy(_prefabKey, itemRs.gameObject);
            }
            
            PoolManager.RemoveData(_prefabKey);

            // Without a new prefab the current one stays.
            if (null != srcPrefab)
            {
                SrcPrefab = srcPrefab;
            }
            // Direction is applied through its setter, which changes the scrollbar that the getter
            // reads.
            Direction = dir;
            LineCount = lineCount;
            Gap = gap;
            Padding = padding;

            // The rebuild coroutine runs on the YieldHelper singleton, not on this component.
            SingletonObject.getInstance<YieldHelper>().StartYield(DelayUpdateStyle());
        }
        
        IEnumerator DelayUpdateStyle()
        {
            _styleUpdatePending = !this.gameObject.activeSelf;
            if (this.gameObject.activeSelf)
            {
                // Waits until layout has applied the new direction and prefab size before page
                // count and positions are recomputed. If the object is inactive, it is rebuilt
                // in OnEnable.
                yield return new WaitForEndOfFrame();
                
                InitPageCount();

                // Children left in the container take the prefab's new pivot and anchors. Then
                // data count, refresh, scroll enable and scroll to 0 run in that order.
                RectTransform prefabRect = SrcPrefab.transform as RectTransform;
                var childRs = _container.GetComponentsInTopChildren<Refers>(true);
                foreach (var itemRs in childRs)
                {
                    RectTransform itemChildRs = itemRs.transform as RectTransform;
                    itemChildRs.pivot = prefabRect.pivot;
                    itemChildRs.anchorMin = prefabRect.anchorMin;
                    itemChildRs.anchorMax = prefabRect.anchorMax;
                }
                
                SetDataCount(_dataCount);
                Refresh(0);
                _scroll.SetScrollEnable(true);
                ScrollTo(0);
            }
        }
        #endregion

        #region 核心方法

        void OnScroll()
        {
            if(false == InitSuccess)
                return;
            // The list and queue are borrowed from EasyPool and returned at the end.
            var renderList = EasyPool.Get<List<Refers>>();
            var toBeReused = EasyPool.Get<Queue<Refers>>();

            renderList.AddRange(_container.GetComponentsInTopChildren<Refers>(true)); //renderList保存已经渲染好的对象
            for (int i = renderList.Count - 1; i >= 0; i--) //复用超出视野范围的对象
            {
                if (false == renderList[i].gameObject.activeSelf) //未激活的不够放且要从对象池中获取
                {
                    toBeReused.Enqueue(renderList[i]);
                    renderList.RemoveAt(i);
                }
            }
            
            // In full-refresh mode topIndex stays 0 whatever the container position, and
            // CurTopIndex is overwritten with it.
            int topIndex = 0;
            if (!_refreshAll) //非刷新所有
            {
                Vector2 anchoredPos = _container.anchoredPosition;
                float offset = Axis == RectTransform.Axis.Horizontal ? anchoredPos.x : anchoredPos.y;
                // An offset on the wrong side, pulled past the start, counts as 0; positive
                // offsets count for FromTop and FromRight, negative ones for the others.
                offset = Direction == ScrollDirection.FromTop || Direction == ScrollDirection.FromRight ? Mathf.Max(0, offset) : Mathf.Min(0, offset);
                offset = Mathf.Abs(offset);
                // Whole rows the offset has passed, turned into an index. Example: offset 340,
                // PaddingSize 10, Size 100, GapSize 10 gives floor(330 / 110) = 3 rows, so index 6
                // with LineCount 2. The result is capped at _dataCount - _pageCount.
                topIndex = Mathf.Clamp(Mathf.FloorToInt((offset - PaddingSize) / (GapSize + Size)) * LineCount, 0, Mathf.Max(0, _dataCount - _pageCount));
            }
            CurTopIndex = topIndex;
            int length = Reuse ? Mathf.Min(CurTopIndex + _pageCount, _dataCount) : _dataCount; 
            // Binding starts two rows above the top index, so cells just scrolled past stay bound
            // instead of being hidden.
            int srch_startIndex = Mathf.Max(0, CurTopIndex - 2 * LineCount); //寻找已经渲染好的对象的次数
            int index; 
            
            for (index = srch_startIndex; index < length; index++)
            {
                Refers refer = renderList.Find(r =>
                {
                    return r.UserInt == index;
                });
                if (null != refer)
                {
                    renderList.Remove(refer);
                }
                else if (toBeReused.Count > 0)
                {
                    // A missing index takes an inactive child and resets UserInt to -1 so the
                    // check below always re-binds it. When the queue is empty, refer stays null
                    // and AddItem pulls from the pool.
                    refer = toBeReused.Dequeue();
                    refer.UserInt = -1;
                    refer.gameObject.SetActive(true);
                }
                // In full-refresh mode every cell in range is re-bound; otherwise only new or
                // re-indexed cells are.
                if (_refreshAll)
                    AddItem(index, refer);
                else if (null == refer || refer.UserInt != index)
                {
                    AddItem(index, refer);
                }
            }
            _refreshAll = false;
            // Candidates still unmatched are outside the window: they are reported, dropped from
            // the toggle group and deactivated, ready for the queue next time.
            renderList.ForEach(refer =>
            {
                OnItemHide?.Invoke(refer);
                if (null != _togGroup)
                    _togGroup.Remove(refer.GetComponent<CToggle>());
                refer.gameObject.SetActive(false); //隐藏超出视野范围的对象
            });
            
            EasyPool.Free(renderList);
            EasyPool.Free(toBeReused);
        }
        #endregion
    }
}

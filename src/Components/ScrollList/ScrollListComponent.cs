/*
 * Shows a long list of models in a vertical ScrollRect by keeping a small pool of row elements and
 * rebinding them to the rows around the viewport. Callers run Init with a row prefab and a data
 * context, then Add models; every Add or Remove rebuilds the pool in Refresh, and Update calls
 * CheckLines each frame to move out-of-window elements onto newly visible indices. Directional
 * navigation arrives through child trigger selectables found by tag in Start. Their callbacks
 * scroll with SeekLine, rebind with CheckLines, change SelectedItem and hand focus to the
 * NavigationController through SetCloserSelectable. Row positions are measured from the content
 * top, and a verticalNormalizedPosition of 1 means scrolled to the top.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Components.NavigationHelpers;
using Assets.Scripts.Components.TriggerSelectable;
using Assets.Scripts.Controllers;
using Assets.Scripts.Helpers;
using UnityEngine;
using UnityEngine.UI;
using ViewComponent = Assets.Scripts.Components.NavigationHelpers.ViewComponent;

namespace Assets.Scripts.Components.ScrollList
{
    [RequireComponent(typeof(ScrollRect))]
    public class ScrollListComponent<T> : MonoBehaviour
    {
        /// <summary>
        /// View passed to the NavigationController whenever focus moves into a row or out of the
        /// list.
        /// </summary>
        public ViewComponent View;
        /// <summary>
        /// Child trigger tagged as the entrance. Selecting it enters the list, and its navigation
        /// targets decide where focus goes when leaving the list at either end or sideways.
        /// </summary>
        private TriggerSelectableComponent _entranceListTrigger;
        /// <summary>
        /// When false, Start hides the empty-list message until a Refresh with zero models shows
        /// it.
        /// </summary>
        public bool DisplayEmptyMessageAtStart;

        public Text EmptyListMessage { get; set; }
        public ScrollRect ScrollRect { get; set; }
        public TriggerSelectableComponent OnUp { get; set; }
        public TriggerSelectableComponent OnDown { get; set; }
        public TriggerSelectableComponent OnLeft { get; set; }
        public TriggerSelectableComponent OnRight { get; set; }

        /// <summary>
        /// Row indices in the current window that no pooled element holds; rebuilt on every
        /// CheckLines call.
        /// </summary>
        private List<int> _unboundIndices;
        private List<T> _models;
        private GameObject _itemPrefab;
        private object _dataContext;
        private RectTransform _rectTransform;

        /// <summary>
        /// Row height override; the default -1 makes PrefabHeight read the prefab's RectTransform
        /// height instead.
        /// </summary>
        public float ManualHeight = -1;

        /// <summary>
        /// Row to select on the next entry into the list while nothing is selected; -1 means row 0,
        /// and OnEntrance resets it to -1 after use. Start also sets it to -1, so a value assigned
        /// before Start is lost.
        /// </summary>
        public int ForceIndex { get; set; }

        private float PrefabHeight
        {
            get
            {
                return ManualHeight != -1 ? ManualHeight : _itemPrefab.GetComponent<RectTransform>().sizeDelta.y;
            }
        }
        public System.Action<T> OnSelectionChanged { get; set; }
        public int IndexSelected { get; private set; }

        /// <summary>
        /// Reusable row elements, each bound to one model index; Refresh grows it to GetPoolSize
        /// elements and destroys elements whose slot is past the model count.
        /// </summary>
        protected List<AbstractScrollListElementComponent<T>> _pool;

        private AbstractScrollListElementComponent<T> _selectedItem;
        public AbstractScrollListElementComponent<T> SelectedItem
        {
            get { return _selectedItem; }

            set
            {

                // The old item is unfocused before the new one is focused, so only one row shows
                // focus. Assigning null just unfocuses; IndexSelected and SelectedModel keep their
                // last values.
                var oldSelectedItem = _selectedItem;
                _selectedItem = value;
                
                if (oldSelectedItem != null) {
                    oldSelectedItem.Unfocused();
                }
                if (_selectedItem != null) {
                    _selectedItem.Focused();
                    IndexSelected = _selectedItem.Index;
                    SelectedModel = _selectedItem.Model;
                    if (OnSelectionChanged != null) {
                        // Fires after IndexSelected and SelectedModel are updated, so handlers can
                        // read them.
                        OnSelectionChanged(_selectedItem.Model);
                    }
                }
            }
        }

        public T SelectedModel { get; set; }

        public void Start()
        {
            ForceIndex = -1;
            ScrollRect = gameObject.GetComponent<ScrollRect>();
            _rectTransform = gameObject.GetComponent<RectTransform>();
            // Uses the first Text component Unity finds on this object or its children as the
            // empty-list message.
            EmptyListMessage = GetComponentInChildren<Text>();

            var triggers = GetComponentsInChildren<TriggerSelectableComponent>();
            foreach (var trigger in triggers)
            {
                // Tags are compared in lower case, and unknown tags are ignored. If two triggers
                // share a tag, the one found later wins.
                switch (trigger.tag.ToLowerInvariant())
                {
                    case "entrance":
                        _entranceListTrigger = trigger;
                        break;
                    case "triggerup":
                        OnUp = trigger;
                        break;
                    case "triggerdown":
                        OnDown = trigger;
                        break;
                    case "triggerleft":
                        OnLeft = trigger;
                        break;
                    case "triggerright":
                        OnRight = trigger;
                        break;
                    default:
                        break;
                }
            }

            // Each trigger that was found is wired to one action: entering the list, moving to the
            // previous or next row, or leaving sideways.
            if (_entranceListTrigger != null)
                _entranceListTrigger.OnSelected = OnEntrance;


            if (OnUp != null)
                OnUp.OnSelected = PreviousIndex;

            if (OnDown != null)
                OnDown.OnSelected = NextIndex;

            if (OnLeft != null)
                OnLeft.OnSelected = ExitOnLeft;

            if (OnRight != null)
                OnRight.OnSelected = ExitOnRight;

            // EmptyListMessage is used here and in Refresh without a null check, so the object
            // needs a Text child.
            if (!DisplayEmptyMessageAtStart)
                EmptyListMessage.enabled = false;
        }

        /// <summary>
        /// Puts focus on a row when the list is entered: the current selection if there is one,
        /// otherwise ForceIndex or row 0. Each branch first scrolls the row into view and rebinds
        /// the pool, so that an element with the wanted index exists before it is looked up.
        /// </summary>
        public void OnEntrance() {
            if (_pool == null || _pool.Count < 1) return;
            if (SelectedItem == null)
            {
                if (ForceIndex == -1)
                {
                    SeekLine(0);
                    CheckLines();
                    SelectedItem = _pool.FirstOrDefault(k => k.Index == 0);
                    SetCloserSelectable(SelectedItem, true);
                }
                else
                {
                    SeekLine(ForceIndex);
                    CheckLines();
                    SelectedItem = _pool.FirstOrDefault(k => k.Index == ForceIndex);
                    SetCloserSelectable(SelectedItem, true);
                    // ForceIndex applies to a single entry only.
                    ForceIndex = -1;
                }
            }
            else
            {
                SeekLine(_selectedItem.Index);
                CheckLines();
                // Reselects whichever pooled element holds the current index after the scroll and
                // rebind.
                SelectedItem = _pool.FirstOrDefault(k => k.Index == _selectedItem.Index);
                SetCloserSelectable(SelectedItem, true);
            }
        }

        /// <summary>
        /// Stores the prefab and the context handed to every row's Set, starts an empty model list
        /// and destroys existing rows. Add does nothing until this has run, and Refresh needs the
        /// ScrollRect found in Start.
        /// </summary>
        public void Init(GameObject itemPrefab, object datacontext)
        {
            _itemPrefab = itemPrefab;
            _dataContext = datacontext;
            _models = new List<T>();
            Clear();
        }

        /// <summary>
        /// Appends to the current models rather than replacing them; a null array, or a call before
        /// Init, is ignored.
        /// </summary>
        public void Add(T[] models)
        {
            if (_models == null || models == null) return;
            _models.AddRange(models);
            Refresh();
        }

        public void Remove(T model)
        {
            // Refresh runs only when the model was found and removed.
            if (_models.Remove(model))
                Refresh();
        }

        /// <summary>
        /// Returns the number of rows that fit in the viewport plus four spares, capped at the
        /// model count: a 400-unit viewport with 80-unit rows gives ceil(5)+4 = 9, or 6 if only 6
        /// models exist. Any exception is logged and yields 0, so Refresh then creates no new
        /// elements.
        /// </summary>
        private int GetPoolSize()
        {

            var poolSize = 0;
            try
            {
                poolSize = (int)Mathf.Min(Mathf.Ceil(_rectTransform.sizeDelta.y / PrefabHeight) + 4, _models.Count);
            }
            catch (System.Exception e)
            {
                Debug.LogError(e);
            }

            return poolSize;
        }

        /// <summary>
        /// Destroys every child of the content, which includes all pooled rows, and empties the
        /// pool; the model list and SelectedItem are left unchanged. Does nothing before Start has
        /// found the ScrollRect.
        /// </summary>
        public void Clear()
        {
            if (ScrollRect == null || ScrollRect.content == null) return;
            foreach (Transform transform in ScrollRect.content.transform)
            {
                Destroy(transform.gameObject);
            }
            if (_pool != null)
                _pool.Clear();
        }

        private bool _toRefresh;

        private void Refresh()
        {
            // Content height allows one row per model, so the scroll range covers the whole list
            // even though only the pool is instantiated.
            ScrollRect.content.sizeDelta = new Vector2(ScrollRect.content.sizeDelta.x, _models.Count * PrefabHeight);


            if (_pool == null)
            {
                _pool = new List<AbstractScrollListElementComponent<T>>();
            }

            //Sets alll pool elements
            for (var i = 0; i < _pool.Count; i++)
            {
                // Existing elements are rebound to the first rows, and CheckLines later moves them
                // into the visible window. Elements past the model count are destroyed, and i
                // steps back because RemoveAt shifts the next element into slot i.
                if (i < _models.Count)
                {
                    _pool[i].Set(_models[i], i, this, _dataContext);
                    _pool[i].SetNavigation(OnUp?.Selectable, OnDown?.Selectable, OnLeft?.Selectable, OnRight?.Selectable);
                    _pool[i].Unfocused();
                }
                else
                {
                    Destroy(_pool[i].gameObject);
                    _pool.RemoveAt(i);
                    i--;
                }
            }

            // GetPoolSize is evaluated on each pass. Each new element is bound to the index equal
            // to its pool slot, continuing the rows bound above.
            for (var i = _pool.Count; i < GetPoolSize(); i++)
            {
                var component = GUIHelper.Instanciate<AbstractScrollListElementComponent<T>>(_itemPrefab, ScrollRect.content.gameObject);
                component.Set(_models[i], i, this, _dataContext);
                component.SetNavigation(OnUp?.Selectable, OnDown?.Selectable, OnLeft?.Selectable, OnRight?.Selectable);
                component.Unfocused();
                _pool.Add(component);
            }

            // With nothing selected, the first row is selected and the list scrolls to the top.
            if (_pool.Count > 0 && SelectedItem == null)
            {
                SelectedItem = _pool[0];
                SelectedItem.Focused();
                SetCloserSelectable(SelectedItem, true);
                ScrollRect.verticalNormalizedPosition = 1;
            }

            if (_models.Count == 0)
            {
                EmptyListMessage.enabled = true;
            }
            else
            {
                EmptyListMessage.enabled = false;
            }
        }

        public void Update()
        {
            if (_toRefresh)
            {
                _toRefresh = false;
                Refresh();
            }

            if (_models == null || _models.Count == 0 || _pool == null || _pool.Count()==0) {
                // No Elements -> Please don't enter in
                // No Items in Pool -> Please wait Refresh
                
                if (_entranceListTrigger != null && _entranceListTrigger.Selectable.IsInteractable())
                    _entranceListTrigger.Selectable.interactable = false;
                return;
            }
            else {
                // Has Elements -> Please enter when pressed
                // Has Items in Pool -> Please do lines checks
                if (_entranceListTrigger != null && !_entranceListTrigger.Selectable.IsInteractable())
                    _entranceListTrigger.Selectable.interactable = true;
            }
            // Runs every frame, so the pooled rows follow any change of scroll position, not only
            // those made by navigation.
            CheckLines();
        }

        /// <summary>
        /// Finds the row at the viewport centre, takes a window of pool-size rows centred on it,
        /// and rebinds elements outside the window to window rows that no element holds. Example
        /// with 80-unit rows, a 400-unit viewport, 20 rows (1600 units), 9 elements and position
        /// 0.5: centre = lerp(200, 1400, 0.5) = 800, which is row 10, so min = round(10 - 4.5) = 6
        /// and max = 15, binding rows 6 to 14.
        /// </summary>
        private void CheckLines()
        {
            if (_models == null || _models.Count == 0) return;
            if (_pool == null || _pool.Count() == 0) return;

            var yHalfDisplaySize = _rectTransform.sizeDelta.y / 2;

            // The centre's distance from the content top runs from half the viewport at the top to
            // content minus half the viewport at the bottom. The Max keeps the far end from
            // falling below the near end when the content is shorter than the viewport.
            var FarScrollSize = Mathf.Max(ScrollRect.content.sizeDelta.y - _rectTransform.sizeDelta.y / 2, _rectTransform.sizeDelta.y / 2);

            var zeroScrollLinePosition = Mathf.Lerp(yHalfDisplaySize, FarScrollSize, 1 - ScrollRect.verticalNormalizedPosition);

            var firstZeroLine = Mathf.Floor(zeroScrollLinePosition / PrefabHeight);
            var minIndexLine = Mathf.Max(0, Mathf.Round(firstZeroLine - (_pool.Count / 2f)));
            var maxIndexLine = Mathf.Min(_models.Count, minIndexLine + _pool.Count);

            // The range spans the pool size, so near the list end it can include indices past the
            // last model. Those are skipped below but still use up an out-of-window element, which
            // keeps its old binding.
            _unboundIndices = Enumerable.Range((int)minIndexLine, _pool.Count).Except(_pool.Select(k => k.Index)).ToList();
            var inc = 0;
            foreach (var comp in _pool.Where(k => k.Index >= maxIndexLine || k.Index < minIndexLine))
            {
                if (inc >= _unboundIndices.Count()) break;
                if (_unboundIndices[inc] < maxIndexLine)
                {
                    comp.Set(_models[_unboundIndices[inc]], _unboundIndices[inc], this, _dataContext);
                }
                inc++;
            }
        }

        /// <summary>
        /// Maps a fraction of the list to a row by truncation and scrolls to it: 0.5 of 50 models
        /// gives row 25, while 1.0 gives 50 and returns false, as does a negative result. Selection
        /// is not changed.
        /// </summary>
        public bool SeekPercent(float percent) {
            if (_models == null) return false;

            var index = (int)(_models.Count * percent);

            if (index < 0) return false;
            if (index >= _models.Count) return false;

            SeekLine(index);
            return true;
        }


        /// <summary>
        /// Scrolls the least amount that makes the row fully visible. A row above the viewport is
        /// aligned to the viewport's top edge, a row below it to the bottom edge, and a row already
        /// in view leaves the position alone.
        /// </summary>
        public void SeekLine(int index)
        {
            var FarScrollSize = Mathf.Max(0, ScrollRect.content.sizeDelta.y - _rectTransform.sizeDelta.y);
            // Content no taller than the viewport cannot scroll, and the division by FarScrollSize
            // below would be by zero.
            if (FarScrollSize == 0) {
                ScrollRect.verticalNormalizedPosition = 1;
                return;
            }

            var yHalfDisplaySize = _rectTransform.sizeDelta.y / 2;
            var BotScrollSize = Mathf.Max(ScrollRect.content.sizeDelta.y - _rectTransform.sizeDelta.y / 2, _rectTransform.sizeDelta.y / 2);

            var zeroScrollLinePosition = Mathf.Lerp(yHalfDisplaySize, BotScrollSize, 1 - ScrollRect.verticalNormalizedPosition);
            // Example with 80-unit rows, a 400-unit viewport and 1600-unit content (FarScrollSize
            // 1200), scrolled to the top: row 6 spans 480 to 560, below the visible 0 to 400. So
            // target = 1600 - 480 - 80 = 1040, and the position becomes 1040/1200 ≈ 0.867, which
            // shows 160 to 560.
            var targetPosition = ScrollRect.content.sizeDelta.y - index * PrefabHeight;

            if (zeroScrollLinePosition - _rectTransform.sizeDelta.y / 2 > index * PrefabHeight)
                targetPosition -= _rectTransform.sizeDelta.y;
            else if (zeroScrollLinePosition + _rectTransform.sizeDelta.y / 2 < (index + 1) * PrefabHeight)
                targetPosition -= PrefabHeight;
            else
                return;

            ScrollRect.verticalNormalizedPosition = Mathf.Clamp(targetPosition / FarScrollSize, 0, 1);
        }

        /// <summary>
        /// At row 0, focus leaves the list to the entrance trigger's up target, or stays on a
        /// control within the current row when there is none. Otherwise the method scrolls, rebinds
        /// and selects the element holding the previous index. The predicate runs before the
        /// setter, so it still reads the old selection.
        /// </summary>
        public void PreviousIndex()
        {
            if (_selectedItem.Index == 0)
            {
                if (_entranceListTrigger == null || _entranceListTrigger.Selectable.navigation.selectOnUp == null) {
                    SetCloserSelectable(SelectedItem);
                    return;
                }
                SelectedItem.Unfocused();
                NavigationController.Instance.SetCurentlyActive(View, _entranceListTrigger.Selectable.navigation.selectOnUp.gameObject);
                return;
            }

            SeekLine(_selectedItem.Index - 1);
            CheckLines();
            SelectedItem = _pool.Where(k => k.Index == _selectedItem.Index - 1).FirstOrDefault();

            SetCloserSelectable(SelectedItem);
        }

        /// <summary>
        /// Mirrors PreviousIndex, using the last row and the down target; both methods read
        /// _selectedItem, so a selection must exist.
        /// </summary>
        public void NextIndex()
        {
            if (_selectedItem.Index == _models.Count - 1)
            {
                if (_entranceListTrigger == null || _entranceListTrigger.Selectable.navigation.selectOnDown == null) {
                    SetCloserSelectable(SelectedItem);
                    return;
                } 
                SelectedItem.Unfocused();
                NavigationController.Instance.SetCurentlyActive(View, _entranceListTrigger.Selectable.navigation.selectOnDown.gameObject);
                return;
            }

            SeekLine(_selectedItem.Index + 1);
            CheckLines();
            SelectedItem = _pool.FirstOrDefault(k => k.Index == _selectedItem.Index + 1);

            SetCloserSelectable(SelectedItem);
        }
        /// <summary>
        /// Sideways moves never change rows: focus goes to the entrance trigger's left target if it
        /// has one, otherwise back onto the current row.
        /// </summary>
        public void ExitOnLeft() {
            if (_entranceListTrigger == null || _entranceListTrigger.Selectable.navigation.selectOnLeft == null) {
                SetCloserSelectable(SelectedItem);
                return;
            }
            SelectedItem.Unfocused();
            NavigationController.Instance.SetCurentlyActive(View, _entranceListTrigger.Selectable.navigation.selectOnLeft.gameObject);
        }
        public void ExitOnRight() {
            if (_entranceListTrigger == null || _entranceListTrigger.Selectable.navigation.selectOnRight == null) {
                SetCloserSelectable(SelectedItem);
                return;
            }
            SelectedItem.Unfocused();
            NavigationController.Instance.SetCurentlyActive(View, _entranceListTrigger.Selectable.navigation.selectOnRight.gameObject);
        }

        /// <summary>
        /// Chooses which Selectable inside a row receives focus: those whose world y is nearest a
        /// reference point, then, among ties, the one overlapping the previous selection most
        /// horizontally. The reference is the list's top-left world corner, or the previously
        /// selected object's position unless ignorePrevious is set. The result is made active in
        /// View, and it is null when the row has no Selectable.
        /// </summary>
        public void SetCloserSelectable(AbstractScrollListElementComponent<T> element, bool ignorePrevious = false)
        {
            if (element == null) return;

            GameObject target = null; 

            var selectables = element.GetComponentsInChildren<Selectable>();
            Vector3 pos1 = Vector3.zero;

            Vector3[] c = new Vector3[4];
            if (_rectTransform != null) {
                _rectTransform.GetWorldCorners(c);
                // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so c[1] is
                // the top-left corner.
                pos1 = c[1];
            }

            RectTransform selectedRect = null;
            if (NavigationController.Instance.PreviousSelected != null && !ignorePrevious)
            {
                pos1 = NavigationController.Instance.PreviousSelected.transform.position;
                selectedRect = NavigationController.Instance.PreviousSelected.GetComponent<RectTransform>();
            }

            // Keeps every Selectable tied at the minimum vertical distance; exact float equality
            // holds because both sides use the same expression.
            var closest = selectables.Where(selectable => Mathf.Abs(pos1.y - selectable.transform.position.y) == selectables.Min(k => Mathf.Abs(pos1.y - k.transform.position.y))).ToArray();

            if (selectedRect == null || ignorePrevious) {
                target = closest.FirstOrDefault() == null ? null : closest.FirstOrDefault().gameObject;
            } else {
                Vector3[] c2 = new Vector3[4];
                selectedRect.GetWorldCorners(c2);
                var maxOver = 0f;
                // Overlap is the width shared by the x ranges of the previous selection (c2) and
                // the candidate (c1): previous 0 to 100 and candidate 50 to 200 share 50. The
                // first candidate is always taken, and a later one replaces it only with strictly
                // more overlap.
                foreach (var selectable in closest) {
                    float overlap = 0f;
                    var rect = selectable.GetComponent<RectTransform>();
                    Vector3[] c1 = new Vector3[4];
                    rect.GetWorldCorners(c1);

                    if (c2[0].x >= c1[0].x && c2[2].x <= c1[2].x) {
                        overlap += Mathf.Abs(c2[2].x - c2[0].x);
                    } else if (c2[0].x <= c1[0].x && c2[2].x >= c1[2].x) {
                        overlap += Mathf.Abs(c1[2].x - c1[0].x);
                    } else if (c2[0].x >= c1[0].x && c2[0].x <= c1[2].x) {
                        overlap += Mathf.Abs(c1[2].x - c2[0].x);
                    } else if (c2[2].x >= c1[0].x && c2[2].x <= c1[2].x) {
                        overlap += Mathf.Abs(c2[2].x - c1[0].x);
                    }

                    if (overlap > maxOver || target == null) {
                        maxOver = overlap;
                        target = selectable.gameObject;
                    }
                }
            }
            NavigationController.Instance.SetCurentlyActive(View, target);
        }

    }
}

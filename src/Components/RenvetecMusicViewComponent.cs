/*
 * Drives a music explorer screen as a Unity MonoBehaviour. Start creates the helper objects, binds
 * the media inputs, creates the music manager and scroll list, puts a HomeItem in the path panel
 * and loads its content into the list. Selecting an item runs OnSelectCoroutine, which fetches the
 * item's next ScrollContent and then updates the path panel: it pushes the item, pops on a
 * BackItem, or cuts the path back to an item picked in the path list. It then rebuilds the list
 * through CreateItemListFromScrollContent, which maps model types to item classes and applies the
 * text filter. The path elements under PathElementContainer act as the navigation stack: the last
 * one is the current level and the one before it is the previous level. Several coroutines share
 * the _nextLoadingAnimationstate flag, which Update turns into Show/Hide plays on the loading
 * animator, and Update also loads list images one at a time.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Assets.Scripts.Business.MusicExplorerItem;
using Assets.Scripts.Helpers;
using Assets.Scripts.Helpers.FileProcessHelpers;
using Assets.Scripts.Controllers;
using Assets.Scripts.Components.NavigationHelpers;
using System;
using Assets.Scripts.Business.MusicExplorerItemModels;
using System.Linq;
using Assets.Scripts.Helpers.BrowsingHelpers;
using Assets.Scripts.Business;
using Assets.Scripts.Helpers.MusicBusinessHelper;
using Assets.Scripts.Components.RenvetecExplorer;
using Assets.Scripts.Components.StatusMessage;
using Assets.Scripts.Components.ScrollList;
using UnityEngine.EventSystems;
using Assets.Scripts.Helpers.ScreenHelpers;
using Assets.Scripts.Business.Enum;
using Assets.Scripts.Helpers.PathHelpers;

namespace Assets.Scripts.Components
{
    /// <summary>
    /// Component of RenvetecMusicView
    /// </summary>
    public class RenvetecMusicViewComponent : MonoBehaviour
    {
        #region Public properties

        /// <summary>
        /// Public property accessing renvetec music view component
        /// </summary>
        public static RenvetecMusicViewComponent Instance { get; private set; }

        /// <summary>
        /// Public property returning previous item of the active element in path list
        /// </summary>
        public AbstractItem PreviousElementInPath
        {
            // The path elements act as a stack, so the second-to-last element is the parent of the
            // current level; with Home > Music > Album this returns the Music item.
            get
            {
                var pathElements = PathElementContainer.GetComponentsInChildren<ZalriTraPathElementComponent>().ToList();
                // A path of zero or one element (only the root) has no previous level, so the
                // result is null.
                if (pathElements != null && pathElements.Any() && pathElements.Count > 1)
                {
                    return pathElements[pathElements.Count - 2].Item;
                }
                return null;
            }
        }

        /// <summary>
        /// Public property returning current folder path
        /// </summary>
        public string CurrentFolderPath
        {
            // Gives a path only when the current level is a folder-like model (local, network or
            // share folder, or a hard disk); any other level, or an empty path panel, gives null.
            get
            {
                // The last path element is the level whose content is currently shown in the list.
                var currentRealItem = PathElementContainer.GetComponentsInChildren<ZalriTraPathElementComponent>().LastOrDefault();
                if (currentRealItem == null)
                {
                    return null;
                }
                var abtractItem = currentRealItem.Item;
                var baseModel = abtractItem.ModelsContainer.GetCurrentModel<BaseModel>();
                if (baseModel.Type == ModelEnum.LocalFolder || baseModel.Type == ModelEnum.NetworkFolder || baseModel.Type == ModelEnum.ShareFolder || baseModel.Type == ModelEnum.HardDisk)
                {
                    return abtractItem.ModelsContainer.GetPath();
                }
                return null;
            }
        }

        /// <summary>
        /// Public property representing music manager view
        /// </summary>
        public ViewComponent MusicViewComponent { get; private set; }

        /// <summary>
        /// Property representing navigation coroutine (always stop before starting a new one)
        /// </summary>
        private Coroutine NavigationCoroutine
        {
            get
            {
                return _navigationCoroutine;
            }
            // Assigning a new coroutine first stops the one still running, so at most one
            // navigation fetch is in flight. Assigning null just stops the current one.
            set
            {
                if (_navigationCoroutine != null)
                {
                    StopCoroutine(_navigationCoroutine);
                }
                _navigationCoroutine = value;
            }
        }

        /// <summary>
        /// Public poperty gettings elements list
        /// </summary>
        public List<AbstractItem> ScrollElemList
        {
            get
            {
                return _scrollElemList;
            }
        }

        /// <summary>
        /// Public property representing current filter (if not empty or null)
        /// </summary>
        public string CurrentFilter { get; set; }

        /// <summary>
        /// Property representing refresh devices coroutine (always stop before starting a new one)
        /// </summary>
        private Coroutine RefreshDevicesCoroutine
        {
            get
            {
                return _refreshDevicesCoroutine;
            }
            // The same stop-before-replace rule as NavigationCoroutine. Stopping the polling loop
            // also clears the loading flag, because the loop sets it to true before each wait and
            // would otherwise leave the indicator showing.
            set
            {
                if (_refreshDevicesCoroutine != null)
                {
                    StopCoroutine(_refreshDevicesCoroutine);
                    _nextLoadingAnimationstate = false;
                }
                _refreshDevicesCoroutine = value;
            }
        }

        #endregion

        #region Public variables

        /// <summary>
        /// Public variable representing explorer content
        /// </summary>
        public GameObject Explorer;

        /// <summary>
        /// Public variable representing loading animator
        /// </summary>
        public Animator Loading;

        /// <summary>
        /// Private variable representing loading state
        /// </summary>
        private bool _nextLoadingAnimationstate;

        /// <summary>
        /// Public variable representing path panel
        /// </summary>
        public PathPanelComponent PathPanel;

        /// <summary>
        /// Public variable representing path element container
        /// </summary>
        public GameObject PathElementContainer;

        /// <summary>
        /// Public variable representing path panel scroll follow
        /// </summary>
        public ScrollFollowSelection PathScrollFollow;

        /// <summary>
        /// Public variable representing content panel rect transform
        /// </summary>
        public RectTransform ContentPanel;

        /// <summary>
        /// Public variable representing result container
        /// </summary>
        public GameObject ResultContainer;

        /// <summary>
        /// Public variable representing scroll list element
        /// </summary>
        public GameObject ScrollListElement;

        /// <summary>
        /// Public variable representing empty disclaimer
        /// </summary>
        public GameObject EmptyDisclaimer;

        /// <summary>
        /// Public variable representing file process helper
        /// </summary>
        public GameObject FileProcessHelperPrefab;

        /// <summary>
        /// Public variable representing music business helper
        /// </summary>
        public GameObject MusicBusinessHelper;

        /// <summary>
        /// Public variable representing music browsing helper
        /// </summary>
        public GameObject MusicBrowsingHelper;

        /// <summary>
        /// Public variable representing layout helper
        /// </summary>
        public LayoutHelper LayoutHelper;

        /// <summary>
        /// Public variable representing the associated explorer list
        /// </summary>
        public ScrollListMusicExplorerComponent ScrollListMusicExplorer;

        public Transform SafeArea, SafeAreaMask;

        /// <summary>
        /// Public variable representing the playlist used name
        /// </summary>
        public string PlaylistUsedName;

        #endregion

        #region Private variables

        /// <summary>
        /// Private variable representing the elements associated to ScrollListElement
        /// </summary>
        private List<AbstractItem> _scrollElemList;

        /// <summary>
        /// Private variable representing if this is first cancel
        /// </summary>
        private bool _firstCancel;

        /// <summary>
        /// Private variable representing last item selected in scroll
        /// </summary>
        private AbstractItem _lastItemSelected;

        /// <summary>
        /// Private variable representing if landmark must be calculated
        /// </summary>
        private bool _mustGetLandmark;

        /// <summary>
        /// Private variable representing if last item selected is in scroll
        /// </summary>
        private bool _lastItemSelectedIsInScroll = true;

        /// <summary>
        /// Private variable representing the time during we force the app opened
        /// </summary>
        float _lifetime = 4.0f;

        /// <summary>
        /// Private variable representing navigation coroutine
        /// </summary>
        private Coroutine _navigationCoroutine;

        /// <summary>
        /// Private variable representing the refresh devices coroutine
        /// </summary>
        private Coroutine _refreshDevicesCoroutine;

        /// <summary>
        /// Folder image taken from the most recent navigation content. It stays null until the
        /// first selection that returns content, so ReloadFolderImage returns null before then.
        /// </summary>
        private Sprite CurrentDefaultFolderImage;

        #endregion

        #region Private Methods

        /// <summary>
        /// Method used to bind media inputs of the view
        /// </summary>
        private void InitMediaInputs()
        {
            // OnPlay is replaced with a fresh UnityEvent, which drops any listener attached to it
            // earlier. The other three events keep their existing listeners and only gain these.
            MusicViewComponent.OnPlay = new UnityEvent();
            MusicViewComponent.OnPlay.AddListener(OnPlayPause);
            MusicViewComponent.OnNextMedia.AddListener(OnNextMedia);
            MusicViewComponent.OnPreviousMedia.AddListener(OnPreviousMedia);
            MusicViewComponent.OnCancel.AddListener(OnPrevious);
        }

        /// <summary>
        /// Method used to initialize the explorer scroll list
        /// </summary>
        private void InitScrollList()
        {
            // Row height is a fixed fraction of this view's height: a 1200-pixel-high view gives
            // rows of 1200 / 12 = 100 pixels, or about 85.7 pixels on an iPhone X, which uses /
            // 14.
            ScrollListMusicExplorer = ResultContainer.GetComponent<ScrollListMusicExplorerComponent>();
            if (ScreenHelper.IsIPhoneX())
            {
                ScrollListMusicExplorer.ManualHeight = GetComponent<RectTransform>().rect.height / 14f;
            }
            else
            {
                ScrollListMusicExplorer.ManualHeight = GetComponent<RectTransform>().rect.height / 12f;
            }
            // The list is initialised with the row prefab and this component as owner.
            // InstanciateElements calls Init again before every full rebuild.
            ScrollListMusicExplorer.Init(ScrollListElement, this);
        }

        /// <summary>
        /// Method called when renvetec music view is starting
        /// </summary>
        /// <returns>Not null iterator</returns>
        public System.Collections.IEnumerator Start()
        {
            // Instance is set before the first yield, so other code can reach this component while
            // the helpers are still being created.
            MusicViewComponent = GetComponent<ViewComponent>();
            _nextLoadingAnimationstate = false;
            Instance = this;
            bool result = false;
            // The helper objects must exist before anything below runs, because selection and file
            // operations use the static helper instances. On failure Start stops here and the list
            // is never created, which is why Update and RefreshGraphicalAspectInScrollList check
            // ScrollListMusicExplorer for null.
            yield return StartCoroutine(InstanciateHelpers((k) => { result = k; }));
            if (!result)
            {
                yield break;
            }

            InitMediaInputs();

            //Focus
            MusicViewComponent.FocusIn();

            //Instance layout manager
            LayoutHelper = new LayoutHelper();
            LayoutHelper.Init();

            //Initializing music manager
            var musicManager = this.gameObject.AddComponent<MusicManager>();
            musicManager.Init();

            // The scroll list is set up before any content is loaded, because InstanciateElements
            // fills it.
            InitScrollList();

            //Instanciate home item in path list
            yield return StartCoroutine(InstanciateItemInPathList(new HomeItem()));

            //Instanciate home elements
            ScrollContent elements = null;
            // The home entry is pushed to the path panel first, so the path always has a root
            // element that OnPrevious treats as the exit level. A second HomeItem instance then
            // supplies the first list content.
            yield return StartCoroutine(new HomeItem().GetNextScrollContent((k) => { elements = k; }));
            yield return StartCoroutine(InstanciateElements(elements));
        }

        private void Update()
        {
            // Reads layer 0 of the loading animator every frame and keeps it in step with the
            // shared flag.
            AnimatorStateInfo currentState = Loading.GetCurrentAnimatorStateInfo(0);

            // While loading is wanted, Show is played only when the animator is in neither Show
            // nor Loop, so it is not restarted every frame once it is running.
            if (_nextLoadingAnimationstate && !currentState.IsName("Show") && !currentState.IsName("Loop"))
            {
                Loading.Play("Show");
            }
            else if (!_nextLoadingAnimationstate)
            {
                // When loading is not wanted, Hide is played once and then left alone while it is
                // the current state.
                if (!currentState.IsName("Hide"))
                    Loading.Play("Hide");
            }

            // imgLock allows only one image search at a time. Each frame with the lock free takes
            // the first pooled row that still needs an image.
            if (!imgLock && ScrollListMusicExplorer != null)
            {
                var modelList = ScrollListMusicExplorer.GetFirstElementFromPoolThatNeedImageLoading();
                if (modelList != null)
                {
                    imgLock = true;
                    StartCoroutine(SearchImage(modelList));
                }
            }
        }

        bool imgLock = false;
        /// <summary>
        /// Fetches picture metadata for one row's path, then waits a frame, asks the list to
        /// refresh its images, and waits another frame before releasing imgLock so the next Update
        /// can pick the next row.
        /// </summary>
        System.Collections.IEnumerator SearchImage(ModelsContainer modelsContainer)
        {
            byte[] picture = null;
            yield return StartCoroutine(AbstractMusicBusinessHelper.Instance.GetPictureFromMedata(modelsContainer.GetPath(), (r, m) =>
            {
                picture = r;
            }));

            yield return null;

            ScrollListMusicExplorer.RefreshImage();

            yield return null;

            imgLock = false;
        }

        /// <summary>
        /// Method used to instanciate helpers
        /// </summary>
        /// <param name="onResult"></param>
        /// <returns></returns>
        private System.Collections.IEnumerator InstanciateHelpers(Action<bool> onResult)
        {
            if (onResult == null)
            {
                yield break;
            }

            // The file helper is parented to this view, while the business and browsing helpers
            // are parented to the music controller's object.
            GameObject fileProcessHelper = GUIHelper.Instanciate(FileProcessHelperPrefab, this.gameObject);
            GameObject musicBusinessHelper = GUIHelper.Instanciate(MusicBusinessHelper, RenvetecMusicController.Instance.gameObject);
            GameObject musicBrowsingHelper = GUIHelper.Instanciate(MusicBrowsingHelper, RenvetecMusicController.Instance.gameObject);
            if (fileProcessHelper == null || musicBusinessHelper == null || musicBrowsingHelper == null)
            {
                onResult(false);
            }

            AbstractFileProcessHelper abstractFileProcessHelper = fileProcessHelper.AddComponent<RemoteFileProcessHelper>();
            AbstractMusicBusinessHelper abstractMusicBusinessHelper = musicBusinessHelper.AddComponent<RemoteMusicBusinessHelper>();
            AbstractMusicBrowsingHelper abstractMusicBrowsingHelper = musicBrowsingHelper.AddComponent<RemoteMusicBrowsingHelper>();

            if (abstractFileProcessHelper == null || abstractMusicBusinessHelper == null || abstractMusicBrowsingHelper == null)
            {
                onResult(false);
            }

            // Connects the browsing helper to the business helper and gives the file helper a path
            // helper from AbstractPathHelper.Create().
            abstractMusicBrowsingHelper.AbstractMusicBusinessHelper = abstractMusicBusinessHelper;
            abstractFileProcessHelper.AbstractPathHelper = AbstractPathHelper.Create();

            fileProcessHelper.gameObject.name = "FileProcessHelper";
            musicBusinessHelper.gameObject.name = "MusicBusinessHelper";

            abstractFileProcessHelper.Parent = this;

            // One frame passes before the static AbstractFileProcessHelper.Instance is used below.
            yield return null;

            // File-operation notices are shown as info messages and file errors as error messages,
            // each for 5 seconds.
            AbstractFileProcessHelper.Instance.OnAlert += ShowInfoAboutFileOperations;
            AbstractFileProcessHelper.Instance.OnError += AlertError;

            onResult(true);
        }

        /// <summary>
        /// Stores the current default folder image in the root image bank under the given hash and
        /// returns it.
        /// </summary>
        public Sprite ReloadFolderImage(string hash)
        {
            RootController.Instance.ImageBank.AddSprite(CurrentDefaultFolderImage, hash);
            return CurrentDefaultFolderImage;
        }

        /// <summary>
        /// Method used when a item is selected
        /// </summary>
        /// <param name="item">Item</param>
        /// <returns></returns>
        public void OnSelect(AbstractItem item)
        {
            if (item == null)
            {
                return;
            }

            // Marks the selection as coming from the scroll list, so OnSelectCoroutine pushes the
            // item onto the path, or pops the path if the item is a BackItem. The coroutine is
            // started and not awaited.
            _lastItemSelected = item;
            _lastItemSelectedIsInScroll = true;
            StartCoroutine(OnSelectCoroutine(item));
        }

        /// <summary>
        /// Method used when a item is selected from comonent path list (that's necessary to know if last item is in scroll list or not)
        /// </summary>
        /// <param name="item">Item</param>
        /// <returns></returns>
        public System.Collections.IEnumerator OnSelectFromPathList(AbstractItem item)
        {
            if (item == null)
            {
                yield break;
            }

            _lastItemSelected = item;
            // Marks the selection as coming from the path panel, so OnSelectCoroutine cuts the
            // path back to this item instead of pushing it. The inner coroutine is started without
            // waiting for it.
            _lastItemSelectedIsInScroll = false;

            StartCoroutine(OnSelectCoroutine(item));
        }

        /// <summary>
        /// Method used when a item is selected (test if is possible to get next scroll content, add landmark if necessary, add it to path list if necessary)
        /// </summary>
        /// <returns>Not null iterator</returns>
        public System.Collections.IEnumerator OnSelectCoroutine(AbstractItem item)
        {
            // Every navigation clears the text filter, so the new level opens unfiltered.
            CurrentFilter = string.Empty;
            ScrollContent navigationContent = null;
            // Assigning null stops any network-device polling from the previous level.
            RefreshDevicesCoroutine = null;
            AbstractFileProcessHelper.Instance.ClearFileSelectedList();
            _nextLoadingAnimationstate = true;

            // Starting the fetch through the property stops a fetch still running from an earlier
            // selection.
            NavigationCoroutine = StartCoroutine(item.GetNextScrollContent((k) => navigationContent = k));
            yield return NavigationCoroutine;

            if (navigationContent != null)
            {
                // The folder image is kept for later ReloadFolderImage calls.
                CurrentDefaultFolderImage = navigationContent.CurrentFolderImage;
            }

            //Dynamic content
            if (item is NetworkDevicesItem && navigationContent != null)
            {
                // Device lists change over time, so a NetworkDevicesItem starts a polling loop
                // that begins with a 1-second interval.
                RefreshDevicesCoroutine = StartCoroutine(RefreshNetworkDevicesAndWaitTime(navigationContent, 1));
            }

            // Without content, nothing is polled, the path and the list are left unchanged and the
            // loading indicator is hidden again.
            if (navigationContent == null)
            {
                _nextLoadingAnimationstate = false;
                yield break;
            }

            // There are three path updates: a BackItem from the list removes the current level;
            // any other list item saves the selected row index and is pushed; a path-panel item
            // removes elements from the end until that item is the last one.
            if (_lastItemSelectedIsInScroll)
            {
                if (item is BackItem)
                {
                    _mustGetLandmark = true;
                    // DestroyImmediate is used because Destroy waits until the end of the frame,
                    // and the path panel calls that follow in this same frame must no longer find
                    // the removed element.
                    GameObject.DestroyImmediate(PathElementContainer.GetComponentsInChildren<ZalriTraPathElementComponent>().LastOrDefault().gameObject);
                    PathPanel.RefeshColorsInPathList();
                    yield return StartCoroutine(PathPanel.SetPositionToEndOfPathPanel());
                }
                else
                {
                    // The selected row index is saved as a landmark before the deeper level is
                    // pushed.
                    PathPanel.SaveLandmark(ScrollListMusicExplorer.IndexSelected);
                    yield return StartCoroutine(InstanciateItemInPathList(_lastItemSelected));
                }
            }
            else
            {
                // Walks from the end of the path and destroys elements until the selected one is
                // reached. That element stays and becomes the current level.
                List<ZalriTraPathElementComponent> pathElems = PathElementContainer.GetComponentsInChildren<ZalriTraPathElementComponent>().ToList();
                for (int i = pathElems.Count - 1; i >= 0; i--)
                {
                    if (pathElems[i].Item != _lastItemSelected)
                    {
                        GameObject.DestroyImmediate(pathElems[i].gameObject);
                    }
                    else
                    {
                        break;
                    }
                }
            }

            yield return StartCoroutine(PathPanel.SetPositionToEndOfPathPanel());

            // A fresh level opens at row 0. After a back step (a BackItem, or OnPrevious setting
            // _mustGetLandmark), the index comes from PathPanel.GetCurrentLandmark instead, and
            // the flag is reset so the next navigation is not affected.
            int landmark = 0;
            if (_mustGetLandmark)
            {
                landmark = PathPanel.GetCurrentLandmark();
                _mustGetLandmark = false;
            }

            yield return StartCoroutine(InstanciateElements(navigationContent));

            // The forced index is set after the list is rebuilt, because the rebuild would replace
            // it.
            ScrollListMusicExplorer.ForceIndex = landmark;

            // Moves the event system's selection to the list's entry object, so keyboard or
            // controller input goes to the new list.
            EventSystem.current.SetSelectedGameObject(ScrollListMusicExplorer.EntranceListTrigger);
        }

        private System.Collections.IEnumerator RefreshNetworkDevicesAndWaitTime(ScrollContent actualContent, int time)
        {
            // Waits a frame, then records the paths already shown so that only new devices are
            // added later.
            yield return null;

            List<string> listPath = actualContent.Content.Select(k => k.GetPath()).ToList();

            while (true)
            {
                // The interval grows by one second per round, up to 10: waits are 1, 2, ..., 10,
                // 10, ... seconds. The loading indicator is shown only during waits shorter than 8
                // seconds, which covers the first seven rounds.
                if (time < 8)
                {
                    _nextLoadingAnimationstate = true;
                }

                yield return new WaitForSeconds(time);
                // Reads the current level each round. The loop ends only if that level has no
                // item; otherwise it runs until the RefreshDevicesCoroutine setter stops it.
                var item = PathElementContainer.GetComponentsInChildren<ZalriTraPathElementComponent>().LastOrDefault().Item;
                if (item == null) { yield break; }

                // The selected row is remembered before fetching, so that appending rows can
                // restore it.
                var currentItemSelected = ScrollListMusicExplorer.SelectedItem.Index;

                ScrollContent newContent = null;
                yield return StartCoroutine(item.GetNextScrollContent((k) => newContent = k));

                ScrollContent contentToAdd = new ScrollContent();
                if (newContent != null)
                {
                    foreach (var container in newContent.Content)
                    {
                        // Only paths not seen before are appended, and each one is recorded at
                        // once. Entries are only ever added: a device that no longer appears in
                        // newContent stays in the list.
                        if (!listPath.Contains(container.GetPath()))
                        {
                            contentToAdd.Content.Add(container);
                            listPath.Add(container.GetPath());
                        }
                    }

                    if (contentToAdd.Content.Any())
                    {
                        yield return null;
                        yield return StartCoroutine(AddElementsWithoutRefresh(contentToAdd, currentItemSelected));
                    }
                }

                // The indicator is hidden after every round, even when nothing was added.
                _nextLoadingAnimationstate = false;
                if (time < 10)
                    time++;
            }
        }

        /// <summary>
        /// Appends rows to the existing list instead of rebuilding it, then seeks back to the given
        /// line so the user's position does not jump. ScrollElemList is not updated here and keeps
        /// only the items from the last full build.
        /// </summary>
        private System.Collections.IEnumerator AddElementsWithoutRefresh(ScrollContent scrollContent, int landmark)
        {
            if (scrollContent == null || scrollContent.Content == null)
            {
                yield break;
            }

            List<AbstractItem> additionnalItem = new List<AbstractItem>();
            // The new content goes through the same type mapping and filter as a full build.
            yield return StartCoroutine(CreateItemListFromScrollContent(scrollContent, (List<AbstractItem> k) => { if (k != null) additionnalItem.AddRange(k); }));
            ScrollListMusicExplorer.Add(additionnalItem.ToArray());
            ScrollListMusicExplorer.SeekLine(landmark);
        }


        /// <summary>
        /// Method used for refresh current list
        /// </summary>
        public void Refresh()
        {
            // Reloads the level shown by the last path element, without touching the path or the
            // landmark. Unlike OnSelectCoroutine it keeps CurrentFilter, so this is the call that
            // applies a changed filter.
            var currentItem = PathElementContainer.GetComponentsInChildren<ZalriTraPathElementComponent>().LastOrDefault().Item;
            if (currentItem == null)
            {
                return;
            }

            StartCoroutine(RefreshCoroutine(currentItem));
        }

        /// <summary>
        /// Method used for refresh current list
        /// </summary>
        public void RefreshLastSelected()
        {
            // Replays the last selection through OnSelect. It is handled as a scroll-list
            // selection: the filter is cleared and the path is pushed, or popped for a BackItem.
            // If nothing has been selected yet, OnSelect returns at once.
            OnSelect(_lastItemSelected);
        }

        /// <summary>
        /// Method used for refresh current list
        /// </summary>
        private System.Collections.IEnumerator RefreshCoroutine(AbstractItem item)
        {
            if (item == null)
            {
                yield break;
            }

            ScrollContent scrollContent = null;
            // Fetches the content and rebuilds the whole list. If the fetch gives null,
            // InstanciateElements does nothing and the old rows stay.
            yield return StartCoroutine(item.GetNextScrollContent((k) => scrollContent = k));
            yield return StartCoroutine(InstanciateElements(scrollContent));
        }

        /// <summary>
        /// Method used to instanciate items associated to scroll content
        /// </summary>
        /// <param name="scrollContent">Content</param>
        private System.Collections.IEnumerator InstanciateElements(ScrollContent scrollContent)
        {
            // Null content leaves both the list and ScrollElemList unchanged.
            if (scrollContent == null || scrollContent.Content == null)
            {
                yield break;
            }

            // Replaces ScrollElemList with the new items, then reinitialises the list and adds
            // every item, so the previous rows are fully replaced by this build.
            yield return StartCoroutine(CreateItemListFromScrollContent(scrollContent, (List<AbstractItem> k) => _scrollElemList = k));
            ScrollListMusicExplorer.Init(ScrollListElement, this);
            ScrollListMusicExplorer.Add(_scrollElemList.ToArray());
        }

        public void RefreshGraphicalAspectInScrollList()
        {
            // The list exists only after InitScrollList has run, so calls made earlier are
            // ignored.
            if (ScrollListMusicExplorer == null)
            {
                return;
            }
            ScrollListMusicExplorer.RefreshElementAspect();
        }

        /// <summary>
        /// Method used to create item list from content (treatment which can be long)
        /// </summary>
        /// <param name="scrollContent">Scroll content</param>
        /// <param name="onResult">Callback hich will contains items</param>
        /// <returns>Not null spooled method</returns>
        private System.Collections.IEnumerator CreateItemListFromScrollContent(ScrollContent scrollContent, Action<List<AbstractItem>> onResult)
        {
            // Turns each model container into an explorer item, based on the current model's type.
            // The loading indicator is on while this runs and is switched off at the end, which
            // also hides it after a navigation.
            _nextLoadingAnimationstate = true;
            List<AbstractItem> items = new List<AbstractItem>();
            int i = 0;
            foreach (var container in scrollContent.Content)
            {
                var model = container.GetCurrentModel<BaseModel>();
                switch (model.Type)
                {
                    // Search, back and settings entries are built without their container. These,
                    // like the other unfiltered types, are always kept so the filter cannot hide
                    // navigation entries.
                    case ModelEnum.Search:
                        items.Add(new FilterSearchItem());
                        break;
                    case ModelEnum.GoToPrevious:
                        items.Add(new BackItem());
                        break;
                    case ModelEnum.Settings:
                        items.Add(new SettingsItem());
                        break;
                    case ModelEnum.LocalDrives:
                        items.Add(new LocalDrivesItem(container));
                        break;
                    case ModelEnum.RenvetecShares:
                        items.Add(new RenvetecSharesItem(container));
                        break;
                    case ModelEnum.LocalFolder:
                        var localFolderTmp = new LocalFolderItem(container);
                        // Only local folders, tracks, network devices, share folders, network
                        // folders and playlists are checked against the filter, using their
                        // MainLine.
                        if (IsInFilter(localFolderTmp.MainLine))
                        {
                            items.Add(localFolderTmp);
                        }
                        break;
                    case ModelEnum.HardDisk:
                        items.Add(new HardDiskItem(container));
                        break;
                    case ModelEnum.PlaylistTrack:
                        items.Add(new PlaylistTrackItem(container));
                        break;
                    case ModelEnum.Track:
                        var trackItem = new TrackItem(container);
                        if (IsInFilter(trackItem.MainLine))
                        {
                            items.Add(trackItem);
                        }
                        break;
                    case ModelEnum.RenvetecPlayer:
                        items.Add(new RenvetecPlayerItem(container));
                        break;
                    case ModelEnum.NetworkDevices:
                        items.Add(new NetworkDevicesItem(container));
                        break;
                    case ModelEnum.NetworkDevice:
                        var networkDeviceTmp = new NetworkDeviceItem(container);
                        if (IsInFilter(networkDeviceTmp.MainLine))
                        {
                            items.Add(networkDeviceTmp);
                        }
                        break;
                    case ModelEnum.ShareFolder:
                        var shareFolderTmp = new ShareFolderItem(container);
                        if (IsInFilter(shareFolderTmp.MainLine))
                        {
                            items.Add(shareFolderTmp);
                        }
                        break;
                    case ModelEnum.NetworkFolder:
                        var networkFolderTmp = new NetworkFolderItem(container);
                        if (IsInFilter(networkFolderTmp.MainLine))
                        {
                            items.Add(networkFolderTmp);
                        }
                        break;
                    case ModelEnum.Playlist:
                        var playlistItem = new PlaylistItem(container);
                        if (IsInFilter(playlistItem.MainLine))
                        {
                            items.Add(playlistItem);
                        }
                        break;
                    case ModelEnum.RecentTracks:
                        items.Add(new RecentTracksItem(container));
                        break;
                    case ModelEnum.RenvetecPlaylists:
                        items.Add(new RenvetecPlaylistsItem(container));
                        break;
                    case ModelEnum.RenvetecPlaylist:
                        items.Add(new RenvetecPlaylistItem(container));
                        break;
                    case ModelEnum.Shortcut:
                        items.Add(new ShortcutItem(container));
                        break;
                    // Model types with no case here produce no row.
                    default:
                        break;
                }
                i++;
                // Yields a frame after every 20 containers so long lists do not freeze the UI: 65
                // containers wait after the 20th, 40th and 60th.
                if (i % 20 == 0)
                {
                    yield return new WaitForEndOfFrame();
                }
            }
            // Without a callback the built items are discarded.
            if (onResult != null)
            {
                onResult(items);
            }
            _nextLoadingAnimationstate = false;
        }

        /// <summary>
        /// Accepts a name when every space-separated term of CurrentFilter occurs in it. With
        /// filter "blue live", the name "Blue Note Live" is lowercased to "blue note live", which
        /// contains both terms, so it matches. An empty filter accepts everything, including null
        /// names.
        /// </summary>
        private bool IsInFilter(string name)
        {
            if (string.IsNullOrEmpty(CurrentFilter))
            {
                return true;
            }
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }

            // Only the name is lowercased; the terms are used as stored, so they must already be
            // lowercase to match.
            name = name.ToLowerInvariant();
            // RemoveEmptyEntries means repeated spaces do not create empty terms, since an empty
            // term would match every name.
            var filters = CurrentFilter.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var filter in filters)
            {
                if (!name.Contains(filter))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Method used to instanciate dir path element
        /// </summary>
        /// <param name="item">Item</param>
        /// <returns>Not null spooled method</returns>
        private System.Collections.IEnumerator InstanciateItemInPathList(AbstractItem item)
        {
            // Waits until the path panel has added the element, so later path reads see it.
            yield return StartCoroutine(PathPanel.AddNewZalriTraPathElement(item, this));
        }

        /// <summary>
        /// Method used when need to get previous
        /// </summary>
        public void OnPrevious()
        {
            // Going back always clears the filter, as a new selection does.
            CurrentFilter = string.Empty;
            // At the root level (Home only, or an empty path) cancel works as an exit request
            // instead of navigation.
            if (PathElementContainer.GetComponentsInChildren<ZalriTraPathElementComponent>().Count() <= 1)
            {
                // _lifetime is reduced by one frame's delta on each call at the root. Once it is
                // spent, a pending first cancel is cleared and the next cancel shows the warning
                // again.
                if (_lifetime > 0.0f)
                {
                    _lifetime -= Time.deltaTime;
                }
                else
                {
                    if (_firstCancel)
                    {
                        _firstCancel = false;
                    }
                }
                var pathElements = PathElementContainer.GetComponentsInChildren<ZalriTraPathElementComponent>().ToList();
                if (!pathElements.Any() || pathElements.Count == 1)
                {
                    // A second cancel exits only while a first cancel is pending and a
                    // StatusMessageComponent is found under the message canvas. It exits directly
                    // when no client task is running; otherwise it asks whether to quit and cancel
                    // the running file task.
                    if (_firstCancel && RootController.Instance.CurrentApplication.CanvasDisplayMessage.GetComponentInChildren<StatusMessageComponent>() != null)
                    {
                        if (ClientTasksController.Instance.Count == 0)
                        {
                            RenvetecMusicController.Instance.OnExit.Invoke();
                        }
                        else
                        {
                            RenvetecMusicController.Instance.AskToQuitAndCancelRunningFileTask();
                        }
                    }
                    else
                    {
                        // A first cancel shows the exit warning for 4 seconds and resets the
                        // countdown to 4.
                        _firstCancel = true;
                        RootController.Instance.DisplayMessage(LocalizationComponent.TranslateText("Messages.ExitRenvetecMusic"), 4, StatusMessageType.Error);
                        _lifetime = 4.0f;
                    }
                }
            }
            else
            {
                // Deeper than the root, going back selects the previous path element through the
                // path-panel route, which cuts the path back to it. The flag makes
                // OnSelectCoroutine restore the saved landmark.
                _mustGetLandmark = true;
                StartCoroutine(OnSelectFromPathList(this.PreviousElementInPath));
            }
        }

        public void AlertError(string errorMessage)
        {
            // Error messages stay for 5 seconds.
            RootController.Instance.DisplayMessage(errorMessage, 5, StatusMessageType.Error);
        }

        public void ShowInfoAboutFileOperations(string message)
        {
            // Info messages stay for 5 seconds with the info style.
            RootController.Instance.DisplayMessage(message, 5, StatusMessageType.Info);
        }

        public bool IsCurrentPlaylistEditable()
        {
            PlaylistTypeEnum playlistTypeEnum = PlaylistTypeEnum.Normal;
            // Looks up PlaylistUsedName among the system playlist file names. If several entries
            // match, the last one wins.
            foreach (var kvp in MusicManager.Instance.PlaylistHelper.SystemPlaylistsFileName)
            {
                if (kvp.Value == this.PlaylistUsedName)
                {
                    playlistTypeEnum = kvp.Key;
                }
            }

            // A name that matches no system playlist keeps the Normal type and is reported as
            // editable; any system type other than Normal is not.
            if (playlistTypeEnum != PlaylistTypeEnum.Normal)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Recover model to have index
        /// </summary>
        /// <returns>The index of selected element</returns>
        public int GetIndexFromCurrentlySelected()
        {
            // Reads the index of the row component on the menu bar's context holder and returns it
            // minus one, so a row Index of 5 gives 4.
            var display = RootController.Instance.MenuBar.ContextHolder.GetComponent<Assets.Scripts.Components.ScrollList.ScrollListElementMusicExplorerComponent>();
            return display.Index - 1;
        }

        public void OnPlayPause()
        {
            // Play/pause is forwarded straight to the music manager.
            MusicManager.Instance.PlayPauseMusic();
        }
        public void OnNextMedia()
        {
            // The next and previous track requests run as coroutines on this component, so they
            // end if this component is destroyed or its object is deactivated.
            StartCoroutine(MusicManager.Instance.NextTrackRequest());
        }
        public void OnPreviousMedia()
        {
            StartCoroutine(MusicManager.Instance.PreviousTrackRequest());
        }

        #endregion
    }
}

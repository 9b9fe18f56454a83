/*
 * Loads UI prefabs and sprites from Unity Resources paths, caches them by name, and instantiates
 * prefab views that carry a requested component. Prefabs is a scene singleton: Awake publishes the
 * instance and creates both caches, so every loader needs Awake to have run first. The loaders are
 * coroutines that hand their result to a callback instead of returning it.
 * InstanciateAssetBundleView runs GetPrefabFromAssetBundle as a nested coroutine, instantiates the
 * prefab under a parent, then passes the component of type T to its own callback. ResourcesList
 * holds the Resources paths as string constants, split into prefab paths and sprite paths, for use
 * as the name arguments.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Helpers;
using UnityEngine.UI;

namespace Assets.Scripts
{
    /// <summary>
    /// MonoBehaviour that owns the caches and runs the loading coroutines. The nested load in
    /// InstanciateAssetBundleView is started with this component's StartCoroutine, so it is tied to
    /// this object: disabling or destroying it stops that load.
    /// </summary>
    public class Prefabs : MonoBehaviour
    {
        /// <summary>
        /// Maps a Resources path to the loaded prefab asset, not to an instance. A path whose load
        /// failed is stored with a null value, so later requests for it return null at once,
        /// without reloading and without logging again. Keys compare as exact strings, so two
        /// different spellings of one path get two entries.
        /// </summary>
        Dictionary<string, GameObject> _cachedPrefabs;
        /// <summary>
        /// Maps a Resources path to a loaded sprite. Unlike the prefab cache, it stores only
        /// successful loads whose texture width plus height is under 1024. Anything else is loaded
        /// again on every request.
        /// </summary>
        Dictionary<string, Sprite> _cachedSprites;

        /// <summary>
        /// Prefab references serialized by Unity, which can be assigned in the Inspector rather
        /// than loaded by path. They do not pass through either cache.
        /// </summary>
        public GameObject RenvetecMusicController;
        public GameObject BadDeviceController;
        public GameObject UpdateController;
        public GameObject PopupValue;
        public GameObject PopupHeader;
        public GameObject ScreenSaver;
        public GameObject Notifications;

        /// <summary>
        /// Set by Awake and null until a Prefabs component has woken. If more than one Prefabs
        /// component wakes, the last one overwrites this field, and each component keeps its own
        /// separate caches.
        /// </summary>
        static Prefabs _instance;

        /// <summary>
        /// Singleton accessor. It returns null if read before Awake runs, for example from another
        /// component's Awake that Unity happens to run first.
        /// </summary>
        public static Prefabs Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Publishes the singleton and creates empty caches. Every loader dereferences these
        /// dictionaries, so starting one before Awake throws NullReferenceException.
        /// </summary>
        void Awake()
        {
            _instance = this;

            _cachedPrefabs = new Dictionary<string, GameObject>();
            _cachedSprites = new Dictionary<string, Sprite>();
        }

        /// <summary>
        /// Synchronously loads the prefab at the Resources path prefabName with Resources.Load and
        /// passes it, or null, to onResult. The body has no yield return, so when started with
        /// StartCoroutine it runs to the end, callback included, before StartCoroutine returns. A
        /// null prefabName throws from the dictionary lookup.
        /// </summary>
        public IEnumerator GetPrefabFromAssetBundle(string prefabName, Action<GameObject> onResult)
        {
            // With no callback there is nowhere to deliver the result, so nothing is loaded or
            // cached.
            if (onResult == null)
                yield break;

            GameObject prefab = null;
            // Cache miss, so the asset is loaded now. Example: the first call with
            // ResourcesList.Prefabs.Tooltip loads and stores the asset. A second call with the
            // same string takes the else branch and gets the same asset without touching
            // Resources.
            if (!_cachedPrefabs.ContainsKey(prefabName))
            {
                prefab = Resources.Load<GameObject>(prefabName);
                // A missing or mistyped path leaves prefab null. The error is logged but the
                // method carries on, so the null value still gets cached and delivered.
                if (prefab == null)
                {
                    Debug.LogError(string.Format("Unable to get prefab {0}.", prefabName));
                }

                if (!_cachedPrefabs.ContainsKey(prefabName))
                {
                    _cachedPrefabs.Add(prefabName, prefab);
                }
            }
            else
            {
                // Cache hit. The stored value is null if the earlier load for this path failed.
                _cachedPrefabs.TryGetValue(prefabName, out prefab);
            }

            // Called on every path that gets past the null-callback check, including with a null
            // prefab, so callers must handle null.
            onResult(prefab);
        }

        /// <summary>
        /// Loads a sprite from the Resources path spriteName with Resources.LoadAsync and passes
        /// the sprite, or null, to onResult. On a miss it waits across frames for the request. On a
        /// cache hit it never yields, so the callback runs within the same step that started the
        /// coroutine.
        /// </summary>
        public IEnumerator GetSpriteFromBundle(string spriteName, Action<Sprite> onResult)
        {
            // Same rule as the prefab loader: with no callback, nothing is loaded.
            if (onResult == null) yield break;

            Sprite sprite = null;
            if (!_cachedSprites.ContainsKey(spriteName))
            {
                // Yielding the ResourceRequest resumes this coroutine only once the asynchronous
                // load has finished, so request.asset is ready by the next statement.
                ResourceRequest request = Resources.LoadAsync<Sprite>(spriteName);
                yield return request;

                // request.asset is null when no Sprite was found at the path, and the as cast
                // turns any non-Sprite result into null as well.
                sprite = request.asset as Sprite;
                if (sprite == null)
                {
                    Debug.LogError(string.Format("Unable to get prefab {0}", spriteName));
                }

                // Caching needs a loaded sprite whose texture width plus height is under 1024.
                // Example: a 96x96 texture gives 192 and is cached, and a 1000x20 texture gives
                // 1020 and is cached. A 512x512 texture gives exactly 1024, so it is not cached
                // and is reloaded on each request. Failed loads are never cached, so a later
                // request retries them.
                if (sprite != null && sprite.texture.width + sprite.texture.height < 1024)
                {
                    // This check is needed because the yield above lets another call for the same
                    // name run in the meantime. Both calls miss the cache and both load, and
                    // without this check the one that finishes second would make Dictionary.Add
                    // throw on the duplicate key.
                    if (!_cachedSprites.ContainsKey(spriteName))
                    {
                        _cachedSprites.Add(spriteName, sprite);
                    }
                }
            }
            else
            {
                // Cache hit. Only sprites that passed the size rule are found here.
                _cachedSprites.TryGetValue(spriteName, out sprite);
            }

            // The sprite is delivered whether or not it was cached, and is null when the load
            // failed.
            onResult(sprite);
        }

        /// <summary>
        /// Loads the prefab for identity, instantiates it under destinationParent through
        /// GUIHelper.Instanciate, and passes that instance's component of type T to onResult. On
        /// either failure it logs and stops without calling onResult, so a caller that waits only
        /// on the callback never hears back, though the coroutine itself still finishes. T is
        /// unconstrained, so the component lookup is the only check that the prefab carries the
        /// expected script.
        /// </summary>
        public IEnumerator InstanciateAssetBundleView<T>(String identity, GameObject destinationParent, Action<T> onResult)
        {
            // Filled in by the callback below. The nested loader delivers before it ends, so
            // prefab is set by the time the yield returns.
            GameObject prefab = null;
            // Yielding the Coroutine returned by StartCoroutine suspends this coroutine until the
            // nested load completes. The callback passed here is never null, so the loader always
            // runs, even when onResult is null.
            yield return StartCoroutine(
                GetPrefabFromAssetBundle(identity, (result) =>
                {
                    prefab = result;
                })
            );

            // prefab can be null here when the path failed to load; the instance is checked below.
            var instance = GUIHelper.Instanciate(prefab, destinationParent);
            if (instance == null)
            {
                Debug.LogError("Unable to instanciate " + identity);
                yield break;
            }

            // GetComponent searches only the instance's root GameObject, not its children, so T
            // must sit on the prefab's root.
            var contextualWindow = instance.GetComponent<T>();
            // Nothing here destroys the instance, so it stays in the hierarchy under
            // destinationParent even when T is missing.
            if (contextualWindow == null)
            {
                Debug.LogError("Unable to Get Component " + typeof(T));
                yield break;
            }

            // A null onResult is allowed: the view is still created, just not handed back.
            if (onResult != null)
            {
                onResult(contextualWindow);
            }

        }
    }

    /// <summary>
    /// Resources paths are relative to a Resources folder and have no file extension, which is the
    /// form Resources.Load and Resources.LoadAsync take. Both caches key on the exact string, so
    /// passing these constants instead of retyped literals keeps one cache entry per asset.
    /// </summary>
    public class ResourcesList
    {
        /// <summary>
        /// Prefab paths. This nested class shares its name with the MonoBehaviour above: inside
        /// ResourcesList the name means this class, and from outside it is written
        /// ResourcesList.Prefabs.
        /// </summary>
        public class Prefabs
        {
            public const string AboutStaffMember = "ContextualViews/prefabs/about/AboutStaffMember";
            public const string AboutTechnology = "ContextualViews/prefabs/about/AboutTechnology";
            public const string AboutThanks = "ContextualViews/prefabs/about/AboutThanks";
            public const string AboutRenvetec = "ContextualViews/prefabs/about/AboutRenvetec";
            public const string ClufView = "ContextualViews/prefabs/accountmanaging/ClufView";
            public const string LogInPopup = "ContextualViews/prefabs/accountmanaging/LogInPopup";
            public const string NewAccount = "ContextualViews/prefabs/accountmanaging/NewAccount";
            public const string ResetPasswordPopup = "ContextualViews/prefabs/accountmanaging/ResetPasswordPopup";
            public const string MusicAuthView = "ContextualViews/prefabs/auth/MusicAuthView";
            public const string MusicRemoteAuthView = "ContextualViews/prefabs/auth/MusicRemoteAuthView";
            public const string CrossBarButton = "ContextualViews/prefabs/crossbar/CrossBarButton";
            public const string CrossBarInputField = "ContextualViews/prefabs/crossbar/CrossBarInputField";
            public const string CrossBarTasks = "ContextualViews/prefabs/crossbar/CrossBarTasks";
            public const string CrossBarToggle = "ContextualViews/prefabs/crossbar/CrossBarToggle";
            public const string CrossPanel = "ContextualViews/prefabs/crossbar/CrossPanel";
            public const string NeoCrossBar = "ContextualViews/prefabs/crossbar/NeoCrossBar";
            public const string Wizard = "ContextualViews/prefabs/helper/Wizard";
            public const string WizardMenuButton = "ContextualViews/prefabs/helper/WizardMenuButton";
            public const string LoadingOverlay = "ContextualViews/prefabs/popupwindows/LoadingOverlay";
            public const string MultiActionPopup = "ContextualViews/prefabs/popupwindows/MultiActionPopup";
            public const string PopupNoScroll = "ContextualViews/prefabs/popupwindows/PopupNoScroll";
            public const string PopupWithScroll = "ContextualViews/prefabs/popupwindows/PopupWithScroll";
            public const string SimpleConfirmBox = "ContextualViews/prefabs/popupwindows/SimpleConfirmBox";
            public const string SimpleFlexibleAnswerButton = "ContextualViews/prefabs/popupwindows/SimpleFlexibleAnswerButton";
            public const string SimpleFlexibleQuestionPopup = "ContextualViews/prefabs/popupwindows/SimpleFlexibleQuestionPopup";
            public const string SimpleNamer = "ContextualViews/prefabs/popupwindows/SimpleNamer";
            public const string Tooltip = "ContextualViews/prefabs/popupwindows/Tooltip";
            /// <summary>
            /// These four sit one folder deeper, in settings/FolderSelect. Resources needs the full
            /// path from the Resources root, so the file name alone does not find them.
            /// </summary>
            public const string PopupAdvancedAddDevice = "ContextualViews/prefabs/settings/FolderSelect/PopupAdvancedAddDevice";
            public const string PopupAdvancedAllowShare = "ContextualViews/prefabs/settings/FolderSelect/PopupAdvancedAllowShare";
            public const string PopupAdvancedOSXShareHelper = "ContextualViews/prefabs/settings/FolderSelect/PopupAdvancedOSXShareHelper";
            public const string PopupAdvancedSmbNfs = "ContextualViews/prefabs/settings/FolderSelect/PopupAdvancedSmbNfs";
            public const string AddShare = "ContextualViews/prefabs/settings/subviews/AddShare";
            public const string AddTokenMobile = "ContextualViews/prefabs/settings/subviews/AddTokenMobile";
            /// <summary>
            /// Slide menu pieces. To instantiate one through InstanciateAssetBundleView&lt;T&gt;, T
            /// must be a component on the root of that prefab.
            /// </summary>
            public const string PanelElementButton = "ContextualViews/prefabs/slidemenu/PanelElementButton";
            public const string PanelElementInputField = "ContextualViews/prefabs/slidemenu/PanelElementInputField";
            public const string PanelElementScasError = "ContextualViews/prefabs/slidemenu/PanelElementScasError";
            public const string PanelElementTask = "ContextualViews/prefabs/slidemenu/PanelElementTask";
            public const string PanelElementText = "ContextualViews/prefabs/slidemenu/PanelElementText";
            public const string PanelElementToggle = "ContextualViews/prefabs/slidemenu/PanelElementToggle";
            public const string PanelHeader = "ContextualViews/prefabs/slidemenu/PanelHeader";
            public const string SlideMenu = "ContextualViews/prefabs/slidemenu/SlideMenu";
            public const string SlidePanel = "ContextualViews/prefabs/slidemenu/SlidePanel";
            public const string Task = "ContextualViews/prefabs/taskview/Task";
            public const string TasksView = "ContextualViews/prefabs/taskview/TasksView";
            public const string StandaloneTopBar = "ContextualViews/prefabs/topbar/StandaloneTopBar";
            public const string TopBarMobile = "ContextualViews/prefabs/topbar/TopBarMobile";
            public const string MusicBrowsingHelper = "ContextualViews/prefabs/renvetecexplorer/MusicBrowsingHelper";
            public const string MusicBusinessHelper = "ContextualViews/prefabs/renvetecexplorer/MusicBusinessHelper";
            public const string ScrollListElementMusicExplorer = "ContextualViews/prefabs/renvetecexplorer/ScrollListElementMusicExplorer";
            public const string Slide = "ContextualViews/prefabs/renvetecexplorer/Slide";
            public const string Slideshow = "ContextualViews/prefabs/renvetecexplorer/Slideshow";
            public const string SlideshowDynamic = "ContextualViews/prefabs/renvetecexplorer/SlideshowDynamic";
            public const string Thumbnail = "ContextualViews/prefabs/renvetecexplorer/Thumbnail";
            public const string TutorialLine = "ContextualViews/prefabs/renvetecexplorer/TutorialLine";
            public const string ZalriTraFileResult = "ContextualViews/prefabs/renvetecexplorer/ZalriTraFileResult";
            public const string ZalriTraPathElement = "ContextualViews/prefabs/renvetecexplorer/ZalriTraPathElement";
            public const string RenvetecExplorerEmptyDisclaimer = "ContextualViews/prefabs/renvetecexplorer/RenvetecExplorerEmptyDisclaimer";
            public const string RenvetecMusic = "ContextualViews/prefabs/renvetecexplorer/RenvetecMusic";
            /// <summary>
            /// FileProcessHelper and MusicPlayerHelper each sit in their own subfolder below
            /// renvetecexplorer, so their paths have one more segment than the rest of this group.
            /// </summary>
            public const string FileProcessHelper = "ContextualViews/prefabs/renvetecexplorer/FileProcess/FileProcessHelper";
            public const string MusicPlayerHelper = "ContextualViews/prefabs/renvetecexplorer/MusicPlayer/MusicPlayerHelper";
        }

        /// <summary>
        /// Sprite paths for GetSpriteFromBundle. Whether a sprite stays cached depends on its
        /// texture size, not on the folder it comes from, so small icons and large backgrounds go
        /// through the same rule.
        /// </summary>
        public class Sprites
        {
            /// <summary>
            /// Background sprites. Any of these whose texture width plus height reaches 1024 is
            /// loaded again on every request instead of being served from the cache.
            /// </summary>
            public const string ContourGrisCadres = "ContextualViews/sprites/backgrounds/contour-gris-cadres";
            public const string FdGeneralCenter = "ContextualViews/sprites/backgrounds/fd-general-center";
            public const string FdLigne1x46 = "ContextualViews/sprites/backgrounds/fd-ligne-1x46";
            public const string FondGrisDroite = "ContextualViews/sprites/backgrounds/fond-gris-droite";
            public const string FondOnglets1x74 = "ContextualViews/sprites/backgrounds/fond-onglets-1x74";
            public const string MasqueMenu = "ContextualViews/sprites/backgrounds/masque-menu";
            public const string RefletCadre720pDroiteBas = "ContextualViews/sprites/backgrounds/reflet-cadre-720p-droite-bas";
            public const string RefletCadre720pGaucheBas = "ContextualViews/sprites/backgrounds/reflet-cadre-720p-gauche-bas";
            public const string Transparent1x1 = "ContextualViews/sprites/backgrounds/transparent-1x1";
            /// <summary>
            /// The constant names join the numbers from the file names without separators, so the
            /// path string, not the constant name, shows which file is meant.
            /// </summary>
            public const string ContourBouton144x14424p = "ContextualViews/sprites/borders/contour-bouton-144x144-24p";
            public const string ContourBouton36x366p = "ContextualViews/sprites/borders/contour-bouton-36x36-6p";
            public const string RectWhiteBorder28x2810p = "ContextualViews/sprites/borders/RectWhiteBorder-28x28-10p";
            public const string RectWhiteBorder28x281p = "ContextualViews/sprites/borders/RectWhiteBorder-28x28-1p";
            public const string RectWhiteBorder28x284p = "ContextualViews/sprites/borders/RectWhiteBorder-28x28-4p";
            public const string Selection32x3214p = "ContextualViews/sprites/borders/selection-32x32-14p";
            public const string BoutonComboBox33x40 = "ContextualViews/sprites/form-items/bouton-combo-box-33x40";
            public const string BoutonGeneral21x50 = "ContextualViews/sprites/form-items/bouton-general-21x50";
            public const string BoutonGeneral84x200 = "ContextualViews/sprites/form-items/bouton-general-84x200";
            public const string BoutonRadioPlein22x22 = "ContextualViews/sprites/form-items/bouton-radio-plein-22x22";
            public const string BoutonRadioVide22x22 = "ContextualViews/sprites/form-items/bouton-radio-vide-22x22";
            public const string CaseCoche32x31 = "ContextualViews/sprites/form-items/case-coche-32x31";
            public const string CaseRollover32x31 = "ContextualViews/sprites/form-items/case-rollover-32x31";
            public const string CaseVide128x124 = "ContextualViews/sprites/form-items/case-vide-128x124";
            public const string CaseVide32x31 = "ContextualViews/sprites/form-items/case-vide-32x31";
            public const string V4TokenPageFr = "ContextualViews/sprites/helpers/v4-token-page-fr";
            public const string V4TokenPageUk = "ContextualViews/sprites/helpers/v4-token-page-uk";
            public const string WizzardTelecommandeRenvetecMenu = "ContextualViews/sprites/helpers/wizzard-telecommande-renvetec-menu";
            public const string RenvetecPlayer4kTokenSousLecteur = "ContextualViews/sprites/helpers/renvetec-player-4k-token-sous-lecteur";
            /// <summary>
            /// Icon paths are grouped by a size folder under icons, and the 16x16 folder has a
            /// single entry.
            /// </summary>
            public const string IconesBarreHautStatistiques16x16 = "ContextualViews/sprites/icons/16x16/icones-barre-haut-statistiques-16x16";
            /// <summary>
            /// Within the icon groups, constants for the same icon differ only by their size suffix
            /// and folder, as with IconesBarreHautCopy24x24, IconesBarreHautCopy64x64 and
            /// IconesBarreHautCopy96x96. Each one is a separate path and so a separate cache entry.
            /// </summary>
            public const string IconesBarreChangeServer24x24 = "ContextualViews/sprites/icons/24x24/icones-barre-change-server-24x24";
            public const string IconesBarreHautAdd24x24 = "ContextualViews/sprites/icons/24x24/icones-barre-haut-add-24x24";
            public const string IconesBarreHautCaseCochee24x24 = "ContextualViews/sprites/icons/24x24/icones-barre-haut-case-cochee-24x24";
            public const string IconesBarreHautCaseNonCochee24x24 = "ContextualViews/sprites/icons/24x24/icones-barre-haut-case-non-cochee-24x24";
            public const string IconesBarreHautCopy24x24 = "ContextualViews/sprites/icons/24x24/icones-barre-haut-copy-24x24";
            public const string IconesBarreHautCut24x24 = "ContextualViews/sprites/icons/24x24/icones-barre-haut-cut-24x24";
            public const string IconesBarreHautDelete24x24 = "ContextualViews/sprites/icons/24x24/icones-barre-haut-delete-24x24";
            public const string IconesBarreHautDelete224x24 = "ContextualViews/sprites/icons/24x24/icones-barre-haut-delete2-24x24";
            public const string IconesBarreHautEdit24x24 = "ContextualViews/sprites/icons/24x24/icones-barre-haut-edit-24x24";
            public const string IconesBarreHautFilters24x24 = "ContextualViews/sprites/icons/24x24/icones-barre-haut-filters-24x24";
            public const string IconesBarreHautFullscreen24x24 = "ContextualViews/sprites/icons/24x24/icones-barre-haut-fullscreen-24x24";
            public const string IconesBarreHautGroup24x24 = "ContextualViews/sprites/icons/24x24/icones-barre-haut-group-24x24";
            public const string IconesBarreHautHome24x24 = "ContextualViews/sprites/icons/24x24/icones-barre-haut-home-24x24";
            public const string IconesBarreHautInfos24x24 = "ContextualViews/sprites/icons/24x24/icones-barre-haut-infos-24x24";
            public const string IconesBarreHautLogout24x24 = "ContextualViews/sprites/icons/24x24/icones-barre-haut-logout-24x24";
            public const string IconesBarreHautLoupe24x24 = "ContextualViews/sprites/icons/24x24/icones-barre-haut-loupe-24x24";
            public const string IconesBarreHautNewFolder24x24 = "ContextualViews/sprites/icons/24x24/icones-barre-haut-new-folder-24x24";
            public const string IconesBarreHautOffline24x24 = "ContextualViews/sprites/icons/24x24/icones-barre-haut-offline-24x24";
            public const string IconesBarreHautPaste24x24 = "ContextualViews/sprites/icons/24x24/icones-barre-haut-paste-24x24";
            public const string IconesBarreHautPlay24x24 = "ContextualViews/sprites/icons/24x24/icones-barre-haut-play-24x24";
            public const string IconesBarreHautRefresh24x24 = "ContextualViews/sprites/icons/24x24/icones-barre-haut-refresh-24x24";
            public const string IconesBarreHautRemote24x24 = "ContextualViews/sprites/icons/24x24/icones-barre-haut-remote-24x24";
            public const string IconesBarreHautRename24x24 = "ContextualViews/sprites/icons/24x24/icones-barre-haut-rename-24x24";
            public const string IconesBarreHautSelect24x24 = "ContextualViews/sprites/icons/24x24/icones-barre-haut-select-24x24";
            public const string IconesBarreHautSelectAll24x24 = "ContextualViews/sprites/icons/24x24/icones-barre-haut-select-all-24x24";
            public const string IconesBarreHautSettings24x24 = "ContextualViews/sprites/icons/24x24/icones-barre-haut-settings-24x24";
            public const string IconesBarreHautSorts24x24 = "ContextualViews/sprites/icons/24x24/icones-barre-haut-sorts-24x24";
            public const string IconesBarreHautStatistiques24x24 = "ContextualViews/sprites/icons/24x24/icones-barre-haut-statistiques-24x24";
            public const string IconesBarreChangeServer64x64 = "ContextualViews/sprites/icons/64x64/icones-barre-change-server-64x64";
            public const string IconesBarreHautAdd64x64 = "ContextualViews/sprites/icons/64x64/icones-barre-haut-add-64x64";
            public const string IconesBarreHautCaseCochee64x64 = "ContextualViews/sprites/icons/64x64/icones-barre-haut-case-cochee-64x64";
            public const string IconesBarreHautCaseNonCochee64x64 = "ContextualViews/sprites/icons/64x64/icones-barre-haut-case-non-cochee-64x64";
            public const string IconesBarreHautCopy64x64 = "ContextualViews/sprites/icons/64x64/icones-barre-haut-copy-64x64";
            public const string IconesBarreHautCut64x64 = "ContextualViews/sprites/icons/64x64/icones-barre-haut-cut-64x64";
            public const string IconesBarreHautDelete64x64 = "ContextualViews/sprites/icons/64x64/icones-barre-haut-delete-64x64";
            public const string IconesBarreHautDelete264x64 = "ContextualViews/sprites/icons/64x64/icones-barre-haut-delete2-64x64";
            public const string IconesBarreHautDisconnect64x64 = "ContextualViews/sprites/icons/64x64/icones-barre-haut-disconnect-64x64";
            public const string IconesBarreHautEdit64x64 = "ContextualViews/sprites/icons/64x64/icones-barre-haut-edit-64x64";
            public const string IconesBarreHautFilters64x64 = "ContextualViews/sprites/icons/64x64/icones-barre-haut-filters-64x64";
            public const string IconesBarreHautGroup64x64 = "ContextualViews/sprites/icons/64x64/icones-barre-haut-group-64x64";
            public const string IconesBarreHautHome64x64 = "ContextualViews/sprites/icons/64x64/icones-barre-haut-home-64x64";
            public const string IconesBarreHautInfos64x64 = "ContextualViews/sprites/icons/64x64/icones-barre-haut-infos-64x64";
            public const string IconesBarreHautLogout64x64 = "ContextualViews/sprites/icons/64x64/icones-barre-haut-logout-64x64";
            public const string IconesBarreHautLoupe64x64 = "ContextualViews/sprites/icons/64x64/icones-barre-haut-loupe-64x64";
            public const string IconesBarreHautNewFolder64x64 = "ContextualViews/sprites/icons/64x64/icones-barre-haut-new-folder-64x64";
            public const string IconesBarreHautOffline64x64 = "ContextualViews/sprites/icons/64x64/icones-barre-haut-offline-64x64";
            public const string IconesBarreHautPaste64x64 = "ContextualViews/sprites/icons/64x64/icones-barre-haut-paste-64x64";
            public const string IconesBarreHautPlay64x64 = "ContextualViews/sprites/icons/64x64/icones-barre-haut-play-64x64";
            public const string IconesBarreHautRemote64x64 = "ContextualViews/sprites/icons/64x64/icones-barre-haut-remote-64x64";
            public const string IconesBarreHautRename64x64 = "ContextualViews/sprites/icons/64x64/icones-barre-haut-rename-64x64";
            public const string IconesBarreHautSelect64x64 = "ContextualViews/sprites/icons/64x64/icones-barre-haut-select-64x64";
            public const string IconesBarreHautSelectAll64x64 = "ContextualViews/sprites/icons/64x64/icones-barre-haut-select-all-64x64";
            public const string IconesBarreHautSettings64x64 = "ContextualViews/sprites/icons/64x64/icones-barre-haut-settings-64x64";
            public const string IconesBarreHautSorts64x64 = "ContextualViews/sprites/icons/64x64/icones-barre-haut-sorts-64x64";
            public const string IconesBarreHautStatistiques64x64 = "ContextualViews/sprites/icons/64x64/icones-barre-haut-statistiques-64x64";
            public const string Fullscreen_128x128 = "ContextualViews/sprites/icons/96x96/fullscreen_128x128";
            public const string IconesBarreChangeServer96x96 = "ContextualViews/sprites/icons/96x96/icones-barre-change-server-96x96";
            public const string IconesBarreCroix = "ContextualViews/sprites/icons/96x96/icones-barre-croix";
            public const string IconesBarreHautCaseCochee96x96 = "ContextualViews/sprites/icons/96x96/icones-barre-haut-case-cochee-96x96";
            public const string IconesBarreHautCaseNonCochee96x96 = "ContextualViews/sprites/icons/96x96/icones-barre-haut-case-non-cochee-96x96";
            public const string IconesBarreHautChangeServer96x96 = "ContextualViews/sprites/icons/96x96/icones-barre-haut-change-server-96x96";
            public const string IconesBarreHautCopy96x96 = "ContextualViews/sprites/icons/96x96/icones-barre-haut-copy-96x96";
            public const string IconesBarreHautCut96x96 = "ContextualViews/sprites/icons/96x96/icones-barre-haut-cut-96x96";
            public const string IconesBarreHautDelete96x96 = "ContextualViews/sprites/icons/96x96/icones-barre-haut-delete-96x96";
            public const string IconesBarreHautDelete296x96 = "ContextualViews/sprites/icons/96x96/icones-barre-haut-delete2-96x96";
            public const string IconesBarreHautDeplacerBas = "ContextualViews/sprites/icons/96x96/icones-barre-haut-deplacer-bas";
            public const string IconesBarreHautDeplacerBas2 = "ContextualViews/sprites/icons/96x96/icones-barre-haut-deplacer-bas2";
            public const string IconesBarreHautDeplacerHaut = "ContextualViews/sprites/icons/96x96/icones-barre-haut-deplacer-haut";
            public const string IconesBarreHautDeplacerHaut2 = "ContextualViews/sprites/icons/96x96/icones-barre-haut-deplacer-haut2";
            public const string IconesBarreHautDisconnect96x96 = "ContextualViews/sprites/icons/96x96/icones-barre-haut-disconnect-96x96";
            public const string IconesBarreHautDownload96x96 = "ContextualViews/sprites/icons/96x96/icones-barre-haut-download-96x96";
            public const string IconesBarreHautDownloadBeta96x96 = "ContextualViews/sprites/icons/96x96/icones-barre-haut-download-beta-96x96";
            public const string IconesBarreHautEdit96x96 = "ContextualViews/sprites/icons/96x96/icones-barre-haut-edit-96x96";
            public const string IconesBarreHautFavoriteAdd = "ContextualViews/sprites/icons/96x96/icones-barre-haut-favorite-add";
            public const string IconesBarreHautFavoriteDelete = "ContextualViews/sprites/icons/96x96/icones-barre-haut-favorite-delete";
            public const string IconesBarreHautFilters96x96 = "ContextualViews/sprites/icons/96x96/icones-barre-haut-filters-96x96";
            public const string IconesBarreHautGroup96x96 = "ContextualViews/sprites/icons/96x96/icones-barre-haut-group-96x96";
            public const string IconesBarreHautHome96x96 = "ContextualViews/sprites/icons/96x96/icones-barre-haut-home-96x96";
            public const string IconesBarreHautInfos96x96 = "ContextualViews/sprites/icons/96x96/icones-barre-haut-infos-96x96";
            public const string IconesBarreHautLanguage96x96 = "ContextualViews/sprites/icons/96x96/icones-barre-haut-language-96x96";
            public const string IconesBarreHautLogout96x96 = "ContextualViews/sprites/icons/96x96/icones-barre-haut-logout-96x96";
            public const string IconesBarreHautLoupe96x96 = "ContextualViews/sprites/icons/96x96/icones-barre-haut-loupe-96x96";
            public const string IconesBarreHautNewFolder96x96 = "ContextualViews/sprites/icons/96x96/icones-barre-haut-new-folder-96x96";
            public const string IconesBarreHautOffline96x96 = "ContextualViews/sprites/icons/96x96/icones-barre-haut-offline-96x96";
            public const string IconesBarreHautPaste96x96 = "ContextualViews/sprites/icons/96x96/icones-barre-haut-paste-96x96";
            public const string IconesBarreHautPlay96x96 = "ContextualViews/sprites/icons/96x96/icones-barre-haut-play-96x96";
            public const string IconesBarreHautPlayAll96x96 = "ContextualViews/sprites/icons/96x96/icones-barre-haut-play-all-96x96";
            public const string IconesBarreHautPlaylistAdd = "ContextualViews/sprites/icons/96x96/icones-barre-haut-playlist-add";
            public const string IconesBarreHautRemote96x96 = "ContextualViews/sprites/icons/96x96/icones-barre-haut-remote-96x96";
            public const string IconesBarreHautRename96x96 = "ContextualViews/sprites/icons/96x96/icones-barre-haut-rename-96x96";
            public const string IconesBarreHautRepeat96x96 = "ContextualViews/sprites/icons/96x96/icones-barre-haut-repeat-96x96";
            public const string IconesBarreHautSelect96x96 = "ContextualViews/sprites/icons/96x96/icones-barre-haut-select-96x96";
            public const string IconesBarreHautSelectAll96x96 = "ContextualViews/sprites/icons/96x96/icones-barre-haut-select-all-96x96";
            public const string IconesBarreHautSettings96x96 = "ContextualViews/sprites/icons/96x96/icones-barre-haut-settings-96x96";
            public const string IconesBarreHautSorts96x96 = "ContextualViews/sprites/icons/96x96/icones-barre-haut-sorts-96x96";
            public const string IconesBarreHautStatistiques96x96 = "ContextualViews/sprites/icons/96x96/icones-barre-haut-statistiques-96x96";
            public const string IconesBarreHautUnselect96x96 = "ContextualViews/sprites/icons/96x96/icones-barre-haut-unselect-96x96";
            public const string IconesBarreHautUnselectAll96x96 = "ContextualViews/sprites/icons/96x96/icones-barre-haut-unselect-all-96x96";
            /// <summary>
            /// Each settings button has plain, Rollover and White variants. Each variant is a
            /// separate asset, loaded and cached under its own key.
            /// </summary>
            public const string BoutonCompteRollover = "ContextualViews/sprites/icons/Settings/bouton-compte-rollover";
            public const string BoutonCompteWhite = "ContextualViews/sprites/icons/Settings/bouton-compte-White";
            public const string BoutonCompte = "ContextualViews/sprites/icons/Settings/bouton-compte";
            public const string BoutonDossiersRollover = "ContextualViews/sprites/icons/Settings/bouton-dossiers-rollover";
            public const string BoutonDossiersWhite = "ContextualViews/sprites/icons/Settings/bouton-dossiers-white";
            public const string BoutonDossiers = "ContextualViews/sprites/icons/Settings/bouton-dossiers";
            public const string BoutonIdentificationsRollover = "ContextualViews/sprites/icons/Settings/bouton-identifications-rollover";
            public const string BoutonIdentificationsWhite = "ContextualViews/sprites/icons/Settings/bouton-identifications-white";
            public const string BoutonIdentifications = "ContextualViews/sprites/icons/Settings/bouton-identifications";
            public const string BoutonPartageRollover = "ContextualViews/sprites/icons/Settings/bouton-partage-rollover";
            public const string BoutonPartageWhite = "ContextualViews/sprites/icons/Settings/bouton-partage-white";
            public const string BoutonPartage = "ContextualViews/sprites/icons/Settings/bouton-partage";
            public const string OptionsRollover = "ContextualViews/sprites/icons/Settings/options-rollover";
            public const string OptionsWhite = "ContextualViews/sprites/icons/Settings/options-white";
            public const string Options = "ContextualViews/sprites/icons/Settings/options";
            public const string LogoRenvetecEcranLogin = "ContextualViews/sprites/icons/renvetec/logo-renvetec-ecran-login";
            public const string ContourPochetteAlbumMusiqueCanva64x64 = "ContextualViews/sprites/icons/renvetecexplorer/contour-pochette-album-musique-canva-64x64";
            public const string Icone720pCalendar = "ContextualViews/sprites/icons/renvetecexplorer/icone-720p-calendar";
            public const string Icone720pChrono = "ContextualViews/sprites/icons/renvetecexplorer/icone-720p-chrono";
            public const string Icone720pFleche = "ContextualViews/sprites/icons/renvetecexplorer/icone-720p-fleche";
            public const string Icone720pHome = "ContextualViews/sprites/icons/renvetecexplorer/icone-720p-home";
            public const string Icone720pInfos = "ContextualViews/sprites/icons/renvetecexplorer/icone-720p-infos";
            public const string Icone720pStar = "ContextualViews/sprites/icons/renvetecexplorer/icone-720p-star";
            public const string Icone720pStructure = "ContextualViews/sprites/icons/renvetecexplorer/icone-720p-structure";
            public const string Icone720pVideo = "ContextualViews/sprites/icons/renvetecexplorer/icone-720p-video";
            public const string Icones720pAlphaMask = "ContextualViews/sprites/icons/renvetecexplorer/icones-720p-AlphaMask";
            public const string Icones720pWhiteMask = "ContextualViews/sprites/icons/renvetecexplorer/icones-720p-whiteMask";
            /// <summary>
            /// Ten numbered loader sprites, Loading01 through Loading10. Each is a separate path,
            /// so each is loaded and cached on its own.
            /// </summary>
            public const string Loading01 = "ContextualViews/sprites/loaders/loading01";
            public const string Loading02 = "ContextualViews/sprites/loaders/loading02";
            public const string Loading03 = "ContextualViews/sprites/loaders/loading03";
            public const string Loading04 = "ContextualViews/sprites/loaders/loading04";
            public const string Loading05 = "ContextualViews/sprites/loaders/loading05";
            public const string Loading06 = "ContextualViews/sprites/loaders/loading06";
            public const string Loading07 = "ContextualViews/sprites/loaders/loading07";
            public const string Loading08 = "ContextualViews/sprites/loaders/loading08";
            public const string Loading09 = "ContextualViews/sprites/loaders/loading09";
            public const string Loading10 = "ContextualViews/sprites/loaders/loading10";
            public const string PlayerControlHeader = "ContextualViews/sprites/logos/playerControlHeader";
            /// <summary>
            /// Scrollbar sprites, the last group. Like every sprite path in this class, they are
            /// loaded by path at run time rather than assigned in the Inspector.
            /// </summary>
            public const string Scrollbar720pBouton = "ContextualViews/sprites/scrollbars/scrollbar-720p-bouton";
            public const string Scrollbar720pFond = "ContextualViews/sprites/scrollbars/scrollbar-720p-fond";
        }
    }
}

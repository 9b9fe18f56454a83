/*
 * Acts as the app's single root behaviour. On Start it publishes itself as Instance, reads the
 * screen size to set orientation, sets the frame rate, input and UDP listening, and picks a
 * culture. It then checks the internet, asks for a language on first run, loads the slide menu,
 * runs an update check and swaps in the music application. Each frame, Update retries the internet
 * check while it is down. Once Start has finished, Update also ramps arrow-key repeat speed,
 * launches queued coroutines, advances the loading bar, drives the screen saver and watches how
 * long the player has been silent on UDP. Only one application controller sits in
 * CurrentApplication at a time, and each Instanciate method destroys the previous one before
 * reapplying the mouse state.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using Assets.Scripts.Business;
using Assets.Scripts.Business.UDPMessages;
using Assets.Scripts.Business.Results;
using Assets.Scripts.Components.AbstractContextualBar;
using Assets.Scripts.Components.ScreenSaver;
using Assets.Scripts.Components.StatusMessage;
using Assets.Scripts.Framework;
using Assets.Scripts.Helpers;
using Assets.Scripts.Helpers.ScreenHelpers;
using Assets.Scripts.Helpers.UpdateHelpers;
using Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Renvetec.Api.Common.Results;
using Assets.Scripts.Helpers.ImageHelpers;

#endregion

namespace Assets.Scripts.Controllers
{
    public class RootController : MonoBehaviour
    {
        /// <summary>
        /// Seconds of inactivity before the screen saver starts. CheckActivity compares it, through
        /// SleepTrigger, against _inactivityTime, which sums Time.deltaTime, so 500 is a little
        /// over eight minutes.
        /// </summary>
        private const int SleeptriggerConst = 500;
        private const int TradeShowSleepTrigger = 60; // 1 min

        public ImageBankHelper ImageBank = new ImageBankHelper();

        public EventSystem EventSystem;
        public Camera MainCamera;
        public GameObject SpriteBackgroundContainer;
        public Canvas Canvas;
        public NoInternetWarnerComponent NoInternetWarnerComponent;
        public Image LoadingBar;

        public Text FpsText;

        public StandaloneInputModule StandaloneInputModule { get; set; }

        /// <summary>
        /// Set to true only at the end of Start. Until then Update does nothing but the internet
        /// check, so the per-frame work never reaches objects Start has not created yet, such as
        /// UdpClient.
        /// </summary>
        private bool _isReady = false;

        /// <summary>
        /// Codec flags filled from the HTTP status reply and sent out by SendCodecState. They stay
        /// false until a reply with no error code arrives.
        /// </summary>
        public bool CodecStatusALAC = false;
        public bool CodecStatusFLAC = false;
        public bool CodecStatusMP3 = false;


        public bool RipAudioCodecHelperInitialized = false;

        public bool IsRipAudioCodecHelperInitialized()
        {
            return this.RipAudioCodecHelperInitialized;
        }

        /// <summary>
        /// Waits for the HTTP status callback. A null reply, or one carrying an error code, leaves
        /// the initialized flag and all three codec flags as they were.
        /// </summary>
        public IEnumerator GetRipAudioCodecHelperStatus()
        {
            RipAudioCodecHelperStatusResult result = new RipAudioCodecHelperStatusResult();
            yield return StartCoroutine(
                RenvetecHttpClient.RipAudioCodecHelperStatus(
                    (r) =>
                    {
                        result = r;
                    }));

            if (result == null)
            {
                yield break;
            }

            if (result.ErrorCode == API.ErrorCode.None)
            {
                RipAudioCodecHelperInitialized = result.Status;

                CodecStatusALAC = result.CodecALAC;
                CodecStatusFLAC = result.CodecFLAC;
                CodecStatusMP3 = result.CodecMP3;
            }
        }

        public int SleepTrigger
        {
            get { return SleeptriggerConst; }
        }

        private UnityEvent _onSwitchFullScreenMode;

        /// <summary>
        /// Created on first read so listeners can be added without a null check. If null is
        /// assigned, the next read creates a fresh event.
        /// </summary>
        public UnityEvent OnSwitchFullScreenMode
        {
            get
            {
                if (_onSwitchFullScreenMode == null)
                {
                    _onSwitchFullScreenMode = new UnityEvent();
                }
                return _onSwitchFullScreenMode;
            }
            set { _onSwitchFullScreenMode = value; }
        }

        // Views
        public AbstractContextualBarComponent MenuBar { get; set; }

        /// <summary>
        /// The one application controller shown under this object. The Instanciate methods destroy
        /// the old one before assigning, and RefreshMouseState, DisplayMessage and the screen saver
        /// all act on it.
        /// </summary>
        public AbstractApplicationController CurrentApplication { get; set; }

        private ScreenSaverComponent _screenSaver;

        /// <summary>
        /// Holds exactly the canvas groups the screen saver hid, so waking restores those and
        /// leaves groups that were already transparent alone.
        /// </summary>
        private List<CanvasGroup> _canvasToShowAfterSleep;


        public bool IsMouseEnabled { get; set; }

        public bool IsFastRate { get; set; }

        /// <summary>
        /// Assigned at the start of Start, not in Awake, so Instance is still null for code that
        /// runs in other objects' Awake.
        /// </summary>
        private static RootController _instance;

        public static RootController Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// One slot, taken with a zero timeout, so only one internet check runs at a time even
        /// though Update tries to start one every frame.
        /// </summary>
        private readonly Semaphore _isCheckingInternet = new Semaphore(1, 1);

		/// <summary>
		/// Loads language resources before this object's Start runs.
		/// </summary>
		void Awake() {
			LanguageLoader.LoadRessource();
		}

        private IEnumerator Start()
        {
            _isReady = false;

            _instance = this;

            InstanciateManagers();
            // After waking from the screen saver, a fresh update check runs against the main
            // canvas.
            OnEndSleepEvent = delegate
            {
                var updateHelper = UpdateHelperFactory.Create();
                StartCoroutine(updateHelper.CheckUpdateCoroutine(Canvas.gameObject, true));
            };

            var dimensionsInches = ScreenHelper.GetCurrentScreenDimensionsInInches();
            // The diagonal in inches decides the orientation below: SetOrientation receives true
            // when it exceeds ScreenHelper.MinDiagonalSizeForTablet.
            RenvetecBusiness.Instance.CurrentScreenDiagonal = ScreenHelper.GetCurrentScreenDiagonalFromDimensionInInches(
                dimensionsInches.x, dimensionsInches.y);

            yield return new WaitForSecondsRealtime(1); // with VSync on, some android devices crash while entering fullscree mode. So we wait a little before doing it.
            ScreenHelper.SetOrientation(RenvetecBusiness.Instance.CurrentScreenDiagonal >
                                           ScreenHelper.MinDiagonalSizeForTablet);

            // Unity settings
            Application.targetFrameRate = 30;
            QualitySettings.vSyncCount = 1;

            // Acquisition des état
            InitControls();

            
            // Single-step key-repeat rate during startup. InstanciateRenvetecMusicController
            // replaces it with a three-step ramp.
            FastRates = new[] { 10 };

            UdpClient = new RenvetecUdpClient();
            // Every received message goes to OnReceiveUDPMessage. Listening itself is started by
            // Update, and restarted whenever the client reports it is not listening.
            UdpClient.OnReceiveMessage += OnReceiveUDPMessage;
            UDPMessageHandler = new UDPMessageHandler();

            this.gameObject.AddComponent<NavigationController>();
            this.gameObject.AddComponent<TooltipController>();

            // Must exist before ShowSleepingScreen first clears and fills it.
            _canvasToShowAfterSleep = new List<CanvasGroup>();
            
            Debug.IsDebugBuild = UnityEngine.Debug.isDebugBuild;

            // An empty saved culture means a first run. en-US is used for now, and CheckFirstStart
            // then asks the user to choose.
            if (string.IsNullOrEmpty(RenvetecBusiness.Instance.Configuration.LastCultureUsed))
            {
                LanguageContext.Instance.Culture = CultureInfo.CreateSpecificCulture("en-US");
            }
            else
            {
                LanguageContext.Instance.Culture =
                    CultureInfo.CreateSpecificCulture(RenvetecBusiness.Instance.Configuration.LastCultureUsed);
            }

            // On this path touch input is forced, the mouse is enabled, the bad-device screen
            // replaces everything, and Start ends without setting _isReady.
            if (TestDevice())
            {
                EventSystem.gameObject.AddComponent<TouchInputModule>().forceModuleActive = true;
                SetMouseEnabled(true);
                InstanciateBadDeviceController();
                yield break;
            }

            // A forced check skips the throttle and the internet-active shortcut, but still
            // returns at once if another check holds the semaphore.
            yield return StartCoroutine(CheckIfInternetIsBackAgain(true));
            yield return StartCoroutine(TestRenvetecService());

            // On a first run this waits until a language is picked, so the application is not
            // built before then.
            yield return StartCoroutine(CheckFirstStart());

            // StartApplication only starts a coroutine, so _isReady becomes true before the menu,
            // the update check and the music controller are in place.
            StartApplication();
            _isReady = true;
        }

        /// <summary>
        /// Sends the three cached codec flags through UdpServer. The values reflect the last
        /// successful status query.
        /// </summary>
        public void SendCodecState()
        {
            this.UdpServer.SendState(new CodecsAudioState()
            {
                CodecALAC = this.CodecStatusALAC,
                CodecFLAC = this.CodecStatusFLAC,
                CodecMP3 = this.CodecStatusMP3
            });
        }

        /// <summary>
        /// Any message, whatever its type, resets the player's silence timer that
        /// CheckPlayerConnectedHealth uses; only the two known types are passed on.
        /// </summary>
        private void OnReceiveUDPMessage(System.Object obj)
        {
            _lastPlayerConnectionTime = 0f;

            if (obj is PlayerAppState)
            {
                this.UDPMessageHandler.ProcessPlayerAppState(obj);
            }
            else if (obj is CodecsAudioState)
            {
                this.UDPMessageHandler.ProcessCodecsAudioState(obj);
            }
        }

        /// <summary>
        /// Loads the slide menu from an asset bundle under the main canvas. MenuBar is cleared
        /// first, so a failed load leaves it null, and the SetCodec methods depend on it.
        /// </summary>
        private IEnumerator InstanciateMenuBar()
        {
            const string target = "ContextualViews/prefabs/slidemenu/SlideMenu";
            MenuBar = null;
            yield return StartCoroutine(Prefabs.Instance.InstanciateAssetBundleView<AbstractContextualBarComponent>(target, Canvas.gameObject, result => MenuBar = result));
            if (MenuBar == null)
            {
                yield break;
            }
        }

        private void InitControls()
        {
            // Sets the flag directly rather than through SetMouseEnabled, so RefreshMouseState
            // does not run here.
            IsMouseEnabled = true;
            StandaloneInputModule = EventSystem.GetComponent<StandaloneInputModule>();
            this.gameObject.AddComponent<TouchController>();
        }

        private void InstanciateManagers()
        {
        }

        /// <summary>
        /// Name and total size of the one download the loading bar currently follows; an empty name
        /// means none.
        /// </summary>
        private string _whom = string.Empty;
        private long _whomtot = 0;

        public void ResetLoadingBar()
        {
            this._whom = string.Empty;
            this._whomtot = 0;
        }

        /// <summary>
        /// A source takes over the bar when none is tracked or its total is at least the tracked
        /// total, and only a positive total can take over; progress from any other source is
        /// ignored. Example: A is tracked with total 100, B reports 50 of 80 and is ignored, then B
        /// reports 10 of 200, takes over, and the fill becomes 0.05.
        /// </summary>
        public void SetLoadingBarValue(long curr, long total, string whom)
        {
            if (_whom == string.Empty || total >= _whomtot)
            {
                if (total > 0)
                {
                    _whom = whom;
                    _whomtot = total;
                }
            }

            if (whom == _whom)
            {
                this._loadingFillValue = (float)curr / total;
            }
        }

        private float _loadingFillValue = 0;

        /// <summary>
        /// Runs every ready frame. When the fill reaches 1, tracking resets and the bar is set to 0
        /// in that same frame, so a finished download is never drawn full. With nothing tracked,
        /// the bar keeps its last fill.
        /// </summary>
        public void UpdateLoadingFillValue()
        {
            if (_whom == string.Empty)
            {
                return;
            }

            if (_loadingFillValue >= 1)
            {
                _loadingFillValue = 0;
                this._whom = string.Empty;
                this._whomtot = 0;
            }
            LoadingBar.fillAmount = _loadingFillValue;
        }

        /// <summary>
        /// These three rely on MenuBar having been loaded by StartApplicationCoroutine.
        /// </summary>
        public void SetCodecFLAC(bool status)
        {
            StartCoroutine(this.MenuBar.SetCodecFLAC(status, null));
        }

        public void SetCodecALAC(bool status)
        {
            StartCoroutine(this.MenuBar.SetCodecALAC(status, null));
        }


        public void SetCodecMP3(bool status)
        {
            StartCoroutine(this.MenuBar.SetCodecMP3(status, null));
        }

        public void StartApplication()
        {
            StartCoroutine(StartApplicationCoroutine());
        }

        /// <summary>
        /// Each step waits for the previous one. If the update check calls
        /// InstanciateUpdateController, StopAllCoroutines ends this coroutine too, so the music
        /// controller is not created.
        /// </summary>
        private IEnumerator StartApplicationCoroutine()
        {
            yield return StartCoroutine(InstanciateMenuBar());

            var updateHelper = UpdateHelperFactory.Create();

            yield return StartCoroutine(updateHelper.CheckUpdateCoroutine(Canvas.gameObject, true));

            InstanciateRenvetecMusicController();

            NoInternetWarnerComponent.Init();
        }

        private void Update()
        {
            // Runs before the ready check, so internet recovery is tried during startup as well.
            // Most frames the coroutine exits at once because of the throttle.
            StartCoroutine(CheckIfInternetIsBackAgain(false));

            if (!_isReady)
            {
                return;
            }

            UpdateStandAloneInputPerSecond();

            StartCoroutinesInQueue();

            UpdateLoadingFillValue();

            CheckActivity();
            ShowSleepingScreen();
            CheckPlayerConnectedHealth();

            if (!this.UdpClient.IsListening)
            {
                UdpClient.StartListening();
            }
        }

        /// <summary>
        /// Screen-saver state machine input. While the current view forbids the screen saver, the
        /// counter neither grows nor resets. A key or mouse-button press resets it and, if
        /// sleeping, fires OnEndSleepEvent and moves to Awaking, which ShowSleepingScreen handles
        /// in the same frame. Passing SleepTrigger while Awake moves to FallingAsleep.
        /// </summary>
        private void CheckActivity()
        {
            if (ForbidScreenSaver)
            {
                return;
            }

            if (Input.anyKeyDown)
            {
                _inactivityTime = 0;
                if (_sleepState == SleepState.Sleeping)
                {
                    if (OnEndSleepEvent != null)
                    {
                        OnEndSleepEvent();
                    }
                    _sleepState = SleepState.Awaking;
                }
                return;
            }

            if (_inactivityTime > SleepTrigger && _sleepState == SleepState.Awake)
            {
                _sleepState = SleepState.FallingAsleep;
                return;
            }

            // Grows only on frames with no press and no state change.
            _inactivityTime += Time.deltaTime;
        }

        /// <summary>
        /// The queue is created on first use. Queued coroutines start on the next ready Update, all
        /// together rather than one after another.
        /// </summary>
        public void AddCoroutine(IEnumerator coroutine)
        {
            if (_coroutineQueue == null)
            {
                _coroutineQueue = new Queue<IEnumerator>();
            }

            _coroutineQueue.Enqueue(coroutine);
        }

        private Queue<IEnumerator> _coroutineQueue;

        /// <summary>
        /// Number of queued coroutines still running, raised and lowered by StartQueuedCoroutine.
        /// </summary>
        private int _runningQueuedCoroutines;

        private void StartCoroutinesInQueue()
        {
            if (_coroutineQueue != null && _coroutineQueue.Count > 0)
            {
                // Drains the whole queue in one frame. StartCoroutine runs each coroutine up to
                // its first yield right away, so anything it enqueues is also started in this
                // loop.
                while (_coroutineQueue.Count > 0)
                {
                    var coroutine = _coroutineQueue.Dequeue();

                    StartCoroutine(StartQueuedCoroutine(coroutine));
                }
            }
        }

        public bool ForbidScreenSaver
        {
            get { return NavigationController.Instance.IsCurrentViewForbidsScreenSaver(); }
        }

        private IEnumerator StartQueuedCoroutine(IEnumerator coroutine)
        {
            _runningQueuedCoroutines++;

            yield return StartCoroutine(coroutine);

            _runningQueuedCoroutines--;
        }

        private float _inactivityTime;

        /* Speed Up Touch(It is not UI for Fast Rewind, Fast Forward) */
        float? pressed;
        /// <summary>
        /// Successive actions-per-second values applied while an arrow key is held, stepped through
        /// by _fastRateIndex.
        /// </summary>
        public int[] FastRates;

        int _fastRateIndex;

        /// <summary>
        /// Starts at construction time, so non-forced checks in the first 5 seconds are skipped.
        /// </summary>
        private DateTime _lastCheckInternet = DateTime.Now;

        /// <summary>
        /// Non-forced calls return at once while the internet is reported active, or when fewer
        /// than 5 seconds have passed since the last check ended.
        /// </summary>
        private IEnumerator CheckIfInternetIsBackAgain(bool force)
        {
            if (!force)
            {
                if (RenvetecBusiness.Instance.IsInternetActive || DateTime.Now - _lastCheckInternet < TimeSpan.FromSeconds(5))
                {
                    yield break;
                }
            }

            // A zero timeout makes this a non-blocking try: a busy slot means a check is already
            // running.
            if (!_isCheckingInternet.WaitOne(TimeSpan.Zero))
            {
                yield break;
            }

            // Release happens in finally so a check that throws still frees the slot; a check stopped
            // with its coroutine runs no finally, so InstanciateUpdateController frees the slot
            // itself. The 5-second throttle counts from when the check ends.
            try
            {
                yield return StartCoroutine(RenvetecBusiness.Instance.CheckForInternetConnection());
            }
            finally
            {
                _isCheckingInternet.Release();
                _lastCheckInternet = DateTime.Now;
            }
        }

        public RenvetecUdpClient UdpClient;
        public RenvetecUdpServer UdpServer;
        public UDPMessageHandler UDPMessageHandler;

        /// <summary>
        /// Seconds without any UDP message after which the player counts as gone.
        /// </summary>
        private const float PlayerIsDeadTrigger = 30f;

        private float _lastPlayerConnectionTime;

        private bool _playerWasDead;

        /// <summary>
        /// Runs only once a player is selected and initialisation has finished, and notifies the
        /// music controller once per change. Example: after 31 silent seconds PlayerDisconnected
        /// fires once; a message then resets the timer to 0, and on the next frame
        /// PlayerReconnected fires.
        /// </summary>
        private void CheckPlayerConnectedHealth()
        {
            if (RenvetecHttpClient.selectedPlayer == null
                || !RenvetecBusiness.Instance.HasFinishedInitialisation)
            {
                return;
            }

            this._lastPlayerConnectionTime += Time.deltaTime;
            if (!IsPlayerAlive())
            {
                if (!_playerWasDead)
                {
                    _playerWasDead = true;
                    RenvetecMusicController.Instance.PlayerDisconnected();
                }
            }
            else if (_playerWasDead)
            {
                _playerWasDead = false;
                _lastPlayerConnectionTime = 0f;
                RenvetecMusicController.Instance.PlayerReconnected();
            }
        }

        public bool IsPlayerAlive()
        {
            return _lastPlayerConnectionTime < PlayerIsDeadTrigger;
        }

        public void CheckFirmwareVersion()
        {
        }

        /// <summary>
        /// Refreshes only on an actual change.
        /// </summary>
        public void SetMouseEnabled(bool enable)
        {
            if (enable != IsMouseEnabled)
            {
                IsMouseEnabled = enable;
                RefreshMouseState();
            }
        }

        /// <summary>
        /// Applies IsMouseEnabled to the application's and main canvas's raycasters and to cursor
        /// visibility. The main canvas must carry a GraphicRaycaster. Enabling clears the current
        /// selection; disabling toggles the EventSystem off and on.
        /// </summary>
        public void RefreshMouseState()
        {
            if (CurrentApplication != null)
            {
                CurrentApplication.setCanvasRaycasterActive(IsMouseEnabled);
            }
            Canvas.GetComponent<GraphicRaycaster>().enabled = IsMouseEnabled;
            Cursor.visible = IsMouseEnabled;
            if (!IsMouseEnabled)
            {
                EventSystem.enabled = false;
                EventSystem.enabled = true;
            }
            else
            {
                UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
            }
        }

        /// <summary>
        /// Worked example with FastRates {15, 30, 50}: holding an arrow sets 15 after 0.5 s, then
        /// 30 after another 0.5 s, then 50, which stays because the index is already last.
        /// Releasing resets the rate to 3 and restarts the ramp. With {10} the rate goes to 10
        /// after 0.5 s and stays there.
        /// </summary>
        private void UpdateStandAloneInputPerSecond()
        {
            if (Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.LeftArrow))
            {
                if (pressed == null)
                {
                    pressed = Time.time;
                    _fastRateIndex = 0;
                }
                if (Time.time - pressed.Value > 0.5f)
                {
                    StandaloneInputModule.inputActionsPerSecond = FastRates[_fastRateIndex];
                    if (_fastRateIndex < FastRates.Length - 1)
                    {
                        _fastRateIndex++;
                        pressed = Time.time;
                    }
                    IsFastRate = true;
                }
            }
            else
            {
                IsFastRate = false;
                pressed = null;
                _fastRateIndex = 0;

                if (StandaloneInputModule != null)
                {
                    StandaloneInputModule.inputActionsPerSecond = 3;
                }
            }
        }

        /// <summary>
        /// Messages are dropped when no application is shown.
        /// </summary>
        public void DisplayMessage(string message, float lifetime, StatusMessageType type = StatusMessageType.Info)
        {
            if (CurrentApplication != null)
            {
                CurrentApplication.DisplayMessage(message, lifetime, type);
            }
        }

        /// <summary>
        /// Returns whether the prefab carried an UpdateController. CurrentApplication is assigned
        /// either way, so it may become null.
        /// </summary>
        internal bool InstanciateUpdateController(VersionInfo version, AbstractUpdateHelper updateHelper)
        {
            // Stops every coroutine on this object, including queued ones and checks in progress,
            // before the update screen replaces the current application. A stopped check cannot
            // release its slot, so the slot is taken if free and released: it is free either way.
            StopAllCoroutines();
            _isCheckingInternet.WaitOne(TimeSpan.Zero);
            _isCheckingInternet.Release();
            // The update screen uses a single-step repeat rate.
            FastRates = new[] { 10 };
            if (CurrentApplication != null)
            {
                Destroy(CurrentApplication.gameObject);
            }
            var updateController = GUIHelper.Instanciate(Prefabs.Instance.UpdateController, gameObject)
                .GetComponent<UpdateController>();
            CurrentApplication = updateController;
            if (updateController != null)
            {
                updateController.LastVersion = version;
                updateController.UpdateHelper = updateHelper;
                RefreshMouseState();
                return true;
            }
            RefreshMouseState();
            return false;
        }

        private void InstanciateBadDeviceController()
        {
            FastRates = new[] { 10 };
            if (CurrentApplication != null)
            {
                Destroy(CurrentApplication.gameObject);
            }
            // Replaces the current application with the bad-device screen and a single-step repeat
            // rate.
            CurrentApplication = GUIHelper.Instanciate(Prefabs.Instance.BadDeviceController, gameObject)
                .GetComponent<BadDeviceController>();
            RefreshMouseState();
        }

        public void InstanciateRenvetecMusicController()
        {
            // Three-step ramp for holding arrows in the music application; see
            // UpdateStandAloneInputPerSecond.
            FastRates = new[] { 15, 30, 50 };
            if (CurrentApplication != null)
            {
                Destroy(CurrentApplication.gameObject);
            }
            CurrentApplication = GUIHelper.Instanciate(Prefabs.Instance.RenvetecMusicController, gameObject)
                .GetComponent<RenvetecMusicController>();
            CurrentApplication.gameObject.name = "RenvetecMusicController";
            RefreshMouseState();
        }
        
        private SleepState _sleepState = SleepState.Awake;

        /// <summary>
        /// Acts on transitions set by CheckActivity. Awaking with a live saver kills it and
        /// restores the recorded groups. FallingAsleep with no saver creates one and hides the
        /// application's opaque canvas groups. The Nearly states are set and overwritten within the
        /// same call.
        /// </summary>
        private void ShowSleepingScreen()
        {
            if (_sleepState == SleepState.Awaking && _screenSaver != null)
            {
                _sleepState = SleepState.NearlyAwake;
                _screenSaver.Kill();
                _screenSaver = null;
                foreach (var cgroup in _canvasToShowAfterSleep)
                {
                    cgroup.alpha = 1;
                }
                _sleepState = SleepState.Awake;
            }
            if (_sleepState == SleepState.FallingAsleep && _screenSaver == null)
            {
                _sleepState = SleepState.NearlySleeping;
                _screenSaver = GUIHelper.Instanciate(Prefabs.Instance.ScreenSaver, gameObject)
                    .GetComponent<ScreenSaverComponent>();
                _canvasToShowAfterSleep.Clear();
                if (CurrentApplication != null)
                {
                    foreach (var canvasComponent in CurrentApplication.GetComponentsInChildren<Canvas>())
                    {
                        CanvasGroup cg = canvasComponent.GetComponent<CanvasGroup>();

                        // Only fully opaque groups are hidden and recorded, so partly faded ones
                        // are neither hidden nor later forced back to 1.
                        if (cg != null && cg.alpha >= 1f)
                        {
                            _canvasToShowAfterSleep.Add(cg);
                            cg.alpha = 0;
                        }
                    }
                }

                _sleepState = SleepState.Sleeping;
            }
        }

        public Action OnEndSleepEvent { get; set; }
        public Vector2 Resolution = new Vector2(1920, 1080);

        private bool TestDevice()
        {
            if (Debug.IsDebugBuild)
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// On a first run this marks initialisation finished and shows the language popup without a
        /// cancel option. Afterwards the saved culture is applied to the language loader, which
        /// also covers later runs.
        /// </summary>
        private IEnumerator CheckFirstStart()
        {
            if (string.IsNullOrEmpty(RenvetecBusiness.Instance.Configuration.LastCultureUsed))
            {
                RenvetecBusiness.Instance.HasFinishedInitialisation = true;
                yield return StartCoroutine(ShowLanguageSelect(false));
            }

            var configuration = RenvetecBusiness.Instance.Configuration;
            if (configuration != null && !string.IsNullOrEmpty(configuration.LastCultureUsed))
            {
                LanguageLoader.SetCultureInfo(CultureInfo.CreateSpecificCulture(configuration.LastCultureUsed));
            }
        }

        /// <summary>
        /// Keys the popup by culture name and shows native names; a repeated name would make
        /// Dictionary.Add throw. The saved culture is preselected. Each selection saves the
        /// configuration and applies the culture, and the coroutine polls every frame until a
        /// selection happens.
        /// </summary>
        public IEnumerator ShowLanguageSelect(bool canCancel)
        {
            Popup popup = new Popup();
            Dictionary<string, object> languagesAvailable = new Dictionary<string, object>();
            var cultures = LanguageDictionary.GetLanguages();
            foreach (var culture in cultures)
            {
                languagesAvailable.Add(culture.Name, culture.NativeName);
            }

            bool canReturn = false;

            popup.Fill(languagesAvailable, "Language");
            popup.SetSelectedKey(RenvetecBusiness.Instance.Configuration.LastCultureUsed);
            popup.OnCancel = null;
            popup.SelectedValueChanged += delegate(string a)
            {
                RenvetecBusiness.Instance.Configuration.LastCultureUsed = popup.SelectedKey;
                RenvetecBusiness.Instance.SaveConfiguration();
                LanguageLoader.SetCultureInfo(CultureInfo.CreateSpecificCulture(RenvetecBusiness.Instance.Configuration.LastCultureUsed));
                canReturn = true;
            };
            popup.Show(Canvas.gameObject, canCancel);
            while (!canReturn)
            {
                yield return null;
            }
        }


        public IEnumerator TestRenvetecService()
        {
            yield break;
        }

        /// <summary>
        /// Entering fullscreen uses the display's current resolution and refresh rate; leaving only
        /// clears the fullscreen flag.
        /// </summary>
        public void SwitchFullScreenMode()
        {
            if (!Screen.fullScreen)
            {
                Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true, Screen.currentResolution.refreshRate);
            }
            else
            {
                Screen.fullScreen = false;
            }
        }
    }
}

/*
 * A compact player bar that mirrors playback and forwards user input. The Order methods receive
 * playback events and store a position anchor in seconds (_localPosition), the UTC moment it was
 * taken (_startTime) and the track length in whole seconds. Each frame, Update reads
 * MusicManager's playback mode and works out the shown time and bar fill from those values.
 * Request methods and the number keys send input the other way, to MusicManager or the
 * controllers. PrepareLayout sets TargetState, and Update cross-fades between the two info groups
 * whenever it differs from the state last applied.
 */
using System;
using Assets.Scripts.Business;
using Assets.Scripts.Business.Enum;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Collections;

namespace Assets.Scripts.Components
{
    public class AltPlayerControlComponent : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake, so it refers to whichever instance woke last.
        /// </summary>
        public static AltPlayerControlComponent Instance;

        /// <summary>
        /// TargetState is the layout wanted, and _currentState is the one last applied; Update
        /// compares the two.
        /// </summary>
        public AltPlayerControlState TargetState;
        private AltPlayerControlState _currentState;

        public Button PlayPauseButton;
        public Button NextTrackButton;
        public Button SwitchPlayerButton;
        public Text SwitchPlayerText;
        public Slider ProgressBar;
        public Image Thumbnail;
        public RectTransform Progress;

        public GameObject Infos;
        public GameObject InfosRemoteExplorer;
        public Text LabelTrackName;
        public Text LabelCurrentTime;
        public Text LabelEndTime;
        public Text PlayPauseGlyph;

        /// <summary>
        /// Whole seconds, set by OrderUpdateLength. Zero means the length is unknown, and the bar
        /// scale is then left unchanged.
        /// </summary>
        private int _totalDuration;
        private float _localPosition;
        private DateTime _startTime;
        /// <summary>
        /// True while the user drags the slider, so per-frame updates don't move the handle under
        /// them.
        /// </summary>
        private bool _progressBarControlled;

        private void Awake()
        {
            Instance = this;

            // Starting with both states equal means Update doesn't fade again; the initial fade
            // happens here instead.
            _currentState = TargetState;
            _progressBarControlled = false;

            // Init UI
            ChangeState(_currentState);
            LabelTrackName.text = string.Empty;
            LabelEndTime.text = LabelCurrentTime.text = "--:--";
            DisableButtons();
            SwitchPlayerText.text = RenvetecHttpClient.selectedPlayer.Name;
        }

        /// <summary>
        /// Each call adds a new 0.5 s Anim component that cross-fades the two info groups and, when
        /// it finishes, deactivates the hidden group.
        /// </summary>
        private void ChangeState(AltPlayerControlState state)
        {
            // In Normal, Infos fades in and InfosRemoteExplorer fades out. Every other state fades
            // the other way.
            if (state == AltPlayerControlState.Normal)
            {
                var anim = gameObject.AddComponent<Anim>();
                anim.Duration = 0.5f;
                anim.OnProgress = p =>
                {
                    Infos.GetComponent<CanvasGroup>().alpha = p;
                    InfosRemoteExplorer.GetComponent<CanvasGroup>().alpha = 1 - p;
                };
                // Setting the final alphas in OnFinish makes the end state exact whatever the last
                // progress value was, and the group that faded out is deactivated.
                anim.OnFinish = () =>
                {
                    Infos.GetComponent<CanvasGroup>().alpha = 1;
                    InfosRemoteExplorer.GetComponent<CanvasGroup>().alpha = 0;

                    Infos.SetActive(true);
                    InfosRemoteExplorer.SetActive(false);
                };
            }
            else
            {
                var anim = gameObject.AddComponent<Anim>();
                anim.Duration = 0.5f;
                anim.OnProgress = p =>
                {
                    Infos.GetComponent<CanvasGroup>().alpha = 1 - p;
                    InfosRemoteExplorer.GetComponent<CanvasGroup>().alpha = p;
                };
                anim.OnFinish = () =>
                {
                    Infos.GetComponent<CanvasGroup>().alpha = 0;
                    InfosRemoteExplorer.GetComponent<CanvasGroup>().alpha = 1;

                    Infos.SetActive(false);
                    InfosRemoteExplorer.SetActive(true);
                };
            }
        }

        /// <summary>
        /// Only TargetState changes here; the cross-fade starts on the next Update. isRemote
        /// controls whether the switch button and seeking are usable.
        /// </summary>
        public void PrepareLayout(bool isRemote, bool isFull)
        {
            // Prepare layout. 
            SwitchPlayerButton.interactable = isRemote;

            // Disable Set position
            ProgressBar.interactable = isRemote;

            if (isFull)
            {
                TargetState = AltPlayerControlState.Normal;
            }
            else
            {
                TargetState = AltPlayerControlState.RemoteExplorer;
            }
        }

        private void Update()
        {
            if (MusicManager.Instance == null)
                return;

            // Any playback mode other than these three leaves the display untouched for this
            // frame.
            switch (MusicManager.Instance.CurrentPlayerAppState.PlaybackMode)
            {
                case MusicPlaybackStateEnum.Playing:
                    UpdateWhilePlaying();
                    break;
                case MusicPlaybackStateEnum.Paused:
                    UpdateWhilePaused();
                    break;
                case MusicPlaybackStateEnum.Stopped:
                    UpdateWhileStopped();
                    break;
            }

            if (_currentState != TargetState)
            {
                _currentState = TargetState;
                ChangeState(_currentState);
            }

            ManageNumKeys();
        }

        private void UpdateWhilePaused()
        {
            LabelCurrentTime.text = GetDisplayTime(_localPosition);
            UpdateHandlerProgression(_localPosition);
        }

        private void UpdateWhilePlaying()
        {
            // The position keeps running from the last anchor. For example, an anchor of 30 s with
            // 2.5 s elapsed shows 32.5 s.
            var progress = _localPosition + (float)(DateTime.UtcNow - _startTime).TotalSeconds;
            LabelCurrentTime.text = GetDisplayTime(progress);
            UpdateHandlerProgression(progress);
        }

        private void UpdateWhileStopped()
        {
            // The bar eases toward zero each frame by Lerp(value, 0, deltaTime*5). At 60 fps, 0.5
            // becomes about 0.458.
            Progress.localScale = Vector3.right * Mathf.Lerp(ProgressBar.normalizedValue, 0, Time.deltaTime * 5);
            ProgressBar.normalizedValue = Progress.localScale.x;
        }

        private string GetDisplayTime(float position)
        {
            var time = TimeSpan.FromSeconds(position);
            // Hours are shown only when nonzero. For example, 3725 s gives "01:02:05" and 125 s
            // gives "02:05".
            if ((int)time.TotalHours != 0)
            {
                return string.Format("{0:D2}:{1:D2}:{2:D2}", (int)time.TotalHours, time.Minutes, time.Seconds);
            }
            return string.Format("{0:D2}:{1:D2}", (int)time.TotalMinutes, time.Seconds);
        }

        private void UpdateHandlerProgression(float position)
        {
            if (_totalDuration != 0)
            {
                // The fill is the position as a fraction of the track length, applied as an x
                // scale.
                Progress.localScale = Vector3.right * (position / _totalDuration);
            }

            //if we drag the handler, we do not reposition it
            if (!_progressBarControlled)
            {
                ProgressBar.normalizedValue = Progress.localScale.x;
            }
        }

        private void ManageNumKeys()
        {
            int value;

            // Only the first released key in the 0–9 chain counts. Each key seeks to its digit
            // times 10 percent, so key 4 seeks to 0.4.
            if (Input.GetButtonUp(InputEnum.key_0.ToString()))
            {
                value = 0;
            }
            else if (Input.GetButtonUp(InputEnum.key_1.ToString()))
            {
                value = 10;
            }
            else if (Input.GetButtonUp(InputEnum.key_2.ToString()))
            {
                value = 20;
            }
            else if (Input.GetButtonUp(InputEnum.key_3.ToString()))
            {
                value = 30;
            }
            else if (Input.GetButtonUp(InputEnum.key_4.ToString()))
            {
                value = 40;
            }
            else if (Input.GetButtonUp(InputEnum.key_5.ToString()))
            {
                value = 50;
            }
            else if (Input.GetButtonUp(InputEnum.key_6.ToString()))
            {
                value = 60;
            }
            else if (Input.GetButtonUp(InputEnum.key_7.ToString()))
            {
                value = 70;
            }
            else if (Input.GetButtonUp(InputEnum.key_8.ToString()))
            {
                value = 80;
            }
            else if (Input.GetButtonUp(InputEnum.key_9.ToString()))
            {
                value = 90;
            }
            else
            {
                return;
            }

            MusicManager.Instance.SetPosition(value / 100.0f);
        }

        #region Commands

        public void OrderPlay()
        {
            PlayPauseGlyph.text = 'h'.ToString();
            // Play re-anchors _startTime; _localPosition is left as is.
            _startTime = DateTime.UtcNow;
        }

        public void OrderPause()
        {
            PlayPauseGlyph.text = 'g'.ToString();
            // Pause also re-anchors _startTime without changing _localPosition.
            _startTime = DateTime.UtcNow;
        }

        public void OrderSetMusicData(MusicTrack musicTrack, TechnicalInformation techinfos)
        {
            EnableButtons();

            LabelTrackName.enabled = false;
            // The Title is used when it is present and non-empty; otherwise the label falls back
            // to the file name from the track path, without its extension.
            if (musicTrack.Metadata != null &&
                !string.IsNullOrEmpty(musicTrack.Metadata.Title))
            {
                LabelTrackName.text = musicTrack.Metadata.Title;
            }
            else
            {
                LabelTrackName.text = Path.GetFileNameWithoutExtension(musicTrack.Path);
            }
            LabelTrackName.enabled = true;

            LabelCurrentTime.text = "--:--";
            // The anchor resets to zero for the new track until a timer order arrives.
            _localPosition = 0.0f;

            StartCoroutine(LoadThumbnail(musicTrack));
        }

        private IEnumerator LoadThumbnail(MusicTrack musicTrack)
        {
            Sprite sprite = null;
            yield return this.StartCoroutine(MusicManager.Instance.PictureHelper.GetSpriteFromMusicTrack(
                        musicTrack,
                        k =>
                        {
                            sprite = k;
                        }));

            // A null sprite hides the thumbnail instead of keeping the previous track's image.
            if (sprite != null)
            {
                Thumbnail.sprite = sprite;
                Thumbnail.gameObject.SetActive(true);
            }
            else
            {
                Thumbnail.gameObject.SetActive(false);
            }
        }

        public void OrderUpdateTimer(int time)
        {
            // Timer orders are ignored while stopped. Otherwise milliseconds become the new
            // anchor, so 45300 becomes 45.3 s.
            if (MusicManager.Instance.CurrentPlayerAppState.PlaybackMode !=
                    MusicPlaybackStateEnum.Stopped)
            {
                _localPosition = time / 1000.0f;
                _startTime = DateTime.UtcNow;
            }
        }

        public void OrderTrackEnded()
        {
            _localPosition = 0.0f;
            _totalDuration = 0;
            LabelEndTime.text = LabelCurrentTime.text = "--:--";
            LabelTrackName.text = string.Empty;
            PlayPauseGlyph.text = 'g'.ToString();
            DisableButtons();
            Thumbnail.gameObject.SetActive(false);
        }

        public void OrderUpdateLength(int value)
        {
            // Integer division drops milliseconds, so 185999 becomes 185 s.
            _totalDuration = value / 1000;
            LabelEndTime.text = GetDisplayTime(_totalDuration);
        }

        #endregion

        #region InputsOrders
        public void PlayPauseRequest()
        {
            MusicManager.Instance.PlayPauseMusic();
        }

        public void NextTrackRequest()
        {
            StartCoroutine(MusicManager.Instance.NextTrackRequest());
        }

        public void SetPositionRequest()
        {
            // The slider's normalized value, from 0 to 1, is sent as the seek fraction.
            MusicManager.Instance.SetPosition(ProgressBar.normalizedValue);
        }

        public void SwitchToPlayerModeRequest()
        {
            RenvetecMusicViewComponent.Instance.LayoutHelper.SwitchToPlayerMode();
        }

        public void SwitchPlayerRequest()
        {
            Assets.Scripts.Controllers.RenvetecMusicController.Instance.SwitchPlayer();
        }

        /// <summary>
        /// Meant to be set true while dragging and false on release, so UpdateHandlerProgression
        /// stops or resumes overwriting the slider.
        /// </summary>
        public void SetProgressBarControl(bool v)
        {
            _progressBarControlled = v;
        }

        public void EnableButtons()
        {
            PlayPauseButton.interactable = true;
            NextTrackButton.interactable = true;
        }

        public void DisableButtons()
        {
            PlayPauseButton.interactable = false;
            NextTrackButton.interactable = false;
        }

        #endregion
    }
}

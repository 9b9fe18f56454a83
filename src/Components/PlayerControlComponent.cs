/*
 * Drives the player control bar: it shows the current track's labels, thumbnail, volume and mode
 * glyphs, and it forwards button presses to MusicManager. Other code reaches it through the static
 * Instance, which Start sets. That code pushes state in through the Order* methods and
 * UpdateFavModeGlyph. The button handlers read MusicManager or the configuration and start the
 * matching request coroutine on this component. OrderSetMusicData turns the playlist and favourite
 * buttons on, and OrderTrackEnded or Start turns them off again, so those two buttons are usable
 * only while a track is loaded.
 */
using System.Collections;
using System.IO;
using Assets.Scripts.Business;
using Assets.Scripts.Business.Enum;
using Assets.Scripts.Controllers;
using Assets.Scripts.Helpers;
using Assets.Scripts.Helpers.PathHelpers;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components
{
    public class PlayerControlComponent : MonoBehaviour
    {
        /// <summary>
        /// Set in Start, so it stays null until this component's first frame and points at the most
        /// recent instance if several exist.
        /// </summary>
        public static PlayerControlComponent Instance;
        public AnimationCurve AnimCurve;

        [Header("Properties")]
        public Text LabelTrackName;
        public Text LabelArtistAndAlbum;
        public Image Thumbnail;
        public Text LabelMusicData;
        public Slider VolumeSlider;
        public GameObject LogoPlayer;
        public GameObject LogoRemote;
        public GameObject TogglePlayerRemote;
        public Text PlayPauseGlyph;
        public Button AddToPlaylistButton;
        public Button ToggleFavoriteButton;
        public Button TogglePlayloopModeButton;
        public Button ToggleRandomModeButton;
        public Button ToggleChainedModeButton;
        public Button NextButton;
        public Button PreviousButton;
        public GlyphIconEnum LoopModeGlyph;
        public GlyphIconEnum NoLoopModeGlyph;

        public GlyphIconEnum FavModeNormalGlyph;
        public GlyphIconEnum FavModeLovedGlyph;
        public GlyphIconEnum FavModeHatedGlyph;
        public GlyphIconEnum ChainedModeGlyph;
        public GlyphIconEnum NoChainedModeGlyph;
        public GlyphIconEnum RandomModeGlyph;
        public GlyphIconEnum NoRandomModeGlyph;

        void Start()
        {
            // Start blanks the three labels and turns off the track-dependent buttons, so the bar
            // starts in the same state as after OrderTrackEnded.
            Instance = this;

            LabelMusicData.text = LabelArtistAndAlbum.text = LabelTrackName.text = string.Empty;
            DisableButtonsNoMusic();

            // Needs RenvetecMusicViewComponent.Instance to be set before this Start runs, or this
            // line throws.
            RenvetecMusicViewComponent.Instance.MusicViewComponent.ViewGesturesHelper.On4AxisSwipeDown.AddListener(SwitchToExplorerModeRequest);
        }

        /// <summary>
        /// Shows one of two glyph characters on the loop button by writing to the Text on the
        /// button's targetGraphic, which must carry a Text component. The configuration value
        /// itself is not touched here.
        /// </summary>
        public void OrderSetLoopMode(bool newLoopMode)
        {
            if (newLoopMode)
                TogglePlayloopModeButton.targetGraphic.GetComponent<Text>().text = ((char)LoopModeGlyph).ToString();
            else
                TogglePlayloopModeButton.targetGraphic.GetComponent<Text>().text = ((char)NoLoopModeGlyph).ToString();
        }

        /// <summary>
        /// Same glyph swap as OrderSetLoopMode, applied to the chained-mode button.
        /// </summary>
        public void OrderSetChainedMode(bool newChainedMode)
        {
            if (newChainedMode)
                ToggleChainedModeButton.targetGraphic.GetComponent<Text>().text = ((char)ChainedModeGlyph).ToString();
            else
                ToggleChainedModeButton.targetGraphic.GetComponent<Text>().text = ((char)NoChainedModeGlyph).ToString();
        }

        /// <summary>
        /// Same glyph swap as OrderSetLoopMode, applied to the random-mode button.
        /// </summary>
        public void OrderSetRandomMode(bool newRandomMode)
        {
            if (newRandomMode)
                ToggleRandomModeButton.targetGraphic.GetComponent<Text>().text = ((char)RandomModeGlyph).ToString();
            else
                ToggleRandomModeButton.targetGraphic.GetComponent<Text>().text = ((char)NoRandomModeGlyph).ToString();
        }

        /// <summary>
        /// Writes the fixed character 'h' into the play/pause label, and does nothing if no label
        /// is assigned.
        /// </summary>
        public void OrderPlay()
        {
            if (PlayPauseGlyph != null) PlayPauseGlyph.text = 'h'.ToString();
        }
        /// <summary>
        /// Writes the fixed character 'g' into the label. OrderTrackEnded calls this first when it
        /// resets the bar.
        /// </summary>
        public void OrderPause()
        {
            if (PlayPauseGlyph != null) PlayPauseGlyph.text = 'g'.ToString();
        }

        /// <summary>
        /// Fills the labels for a new track and starts loading its thumbnail in the background, so
        /// the image may appear after the text does.
        /// </summary>
        public void OrderSetMusicData(MusicTrack musicTrack, TechnicalInformation techInfos)
        {
            EnableButtons();

            // With a title, the second label becomes "Artist - Album" or whichever one is
            // non-empty; for example Artist "A" and Album "B" give "A - B", and an empty Artist
            // with Album "B" gives "B". Without metadata or title, the file name is used instead.
            if (musicTrack.Metadata != null && !string.IsNullOrEmpty(musicTrack.Metadata.Title))
            {
                LabelTrackName.text = musicTrack.Metadata.Title;
                LabelArtistAndAlbum.text = string.Empty;
                if (!string.IsNullOrEmpty(musicTrack.Metadata.Artist)) LabelArtistAndAlbum.text = musicTrack.Metadata.Artist;
                if (!string.IsNullOrEmpty(musicTrack.Metadata.Album))
                {
                    if (LabelArtistAndAlbum.text == string.Empty) LabelArtistAndAlbum.text = musicTrack.Metadata.Album;
                    else LabelArtistAndAlbum.text += " - " + musicTrack.Metadata.Album;
                }
            }
            else
            {
                // For example ".../song.mp3" becomes "song"; the artist/album label is cleared so
                // the previous track's values don't remain.
                LabelTrackName.text = Path.GetFileNameWithoutExtension(musicTrack.Path);
                LabelArtistAndAlbum.text = string.Empty;
            }

            // When techInfos is null the previous technical text stays in place.
            if (techInfos != null)
                LabelMusicData.text = techInfos.ToString();

            StartCoroutine(LoadThumbnail(musicTrack));
        }

        /// <summary>
        /// Waits for the picture helper to return a sprite through its callback, then shows the
        /// thumbnail only if a sprite came back and hides it otherwise.
        /// </summary>
        private IEnumerator LoadThumbnail(MusicTrack musicTrack)
        {
            Sprite sprite = null;
            yield return StartCoroutine(MusicManager.Instance.PictureHelper.GetSpriteFromMusicTrack(musicTrack, k =>
            {
                sprite = k;
            }));

            if(sprite != null)
            {
                Thumbnail.sprite = sprite;
                this.Thumbnail.gameObject.SetActive(true);
                yield break;
            }

            this.Thumbnail.gameObject.SetActive(false);
        }

        /// <summary>
        /// Order matters: OrderTrackEnded blanks every label, and only then is the localized
        /// searching text written into the track name label.
        /// </summary>
        public void OrderBuildingPlaylist()
        {
            OrderTrackEnded();
            LabelTrackName.text = LocalizationComponent.TranslateText("Playlist.Searching");
        }

        /// <summary>
        /// Clamps first, so 1.3 becomes 1 and -0.2 becomes 0. normalizedValue then maps the result
        /// onto the slider's own min/max range.
        /// </summary>
        public void OrderSetVolumeNormalized(float newVolumeValue)
        {
            VolumeSlider.normalizedValue = Mathf.Clamp(newVolumeValue, 0f, 1f);
        }

        public void OrderAllowNavigationPrevious(bool value)
        {
            PreviousButton.interactable = value;
        }

        public void OrderAllowNavigationNext(bool value)
        {
            NextButton.interactable = value;
        }

        public void OrderTrackEnded()
        {
            OrderPause();
            DisableButtonsNoMusic();
            LabelMusicData.text = LabelArtistAndAlbum.text = LabelTrackName.text = string.Empty;
            this.Thumbnail.gameObject.SetActive(false);
        }

        /// <summary>
        /// In remote mode the remote logo shows and the volume slider accepts input; in player mode
        /// the player logo shows and the slider is read-only. The player/remote toggle is hidden
        /// when isFull is true.
        /// </summary>
        public void PrepareLayout(bool isRemote, bool isFull)
        {
            LogoRemote.SetActive(isRemote);
            LogoPlayer.SetActive(!isRemote);
            VolumeSlider.interactable = isRemote;
            TogglePlayerRemote.SetActive(!isFull);
        }

        /// <summary>
        /// Sets the favourite glyph and the button's normal colour from the theme. An unknown state
        /// changes nothing, though the unchanged colours are still assigned back.
        /// </summary>
        public void UpdateFavModeGlyph(MusicTrackFavoriteStateEnum state)
        {
            // ColorBlock is a struct, so the edited copy must be assigned back to the button
            // after the switch.
            var colorBlk = ToggleFavoriteButton.colors;
            switch (state)
            {
                case MusicTrackFavoriteStateEnum.Normal:
                    ToggleFavoriteButton.targetGraphic.GetComponent<Text>().text = ((char)FavModeNormalGlyph).ToString();
                    colorBlk.normalColor = ThemeColorManager.Instance.ThemesColor.FavoriteModeIsNone;
                    break;
                case MusicTrackFavoriteStateEnum.Favorite:
                    ToggleFavoriteButton.targetGraphic.GetComponent<Text>().text = ((char)FavModeLovedGlyph).ToString();
                    colorBlk.normalColor = ThemeColorManager.Instance.ThemesColor.FavoriteModeIsLoved;
                    break;
                case MusicTrackFavoriteStateEnum.Excluded:
                    ToggleFavoriteButton.targetGraphic.GetComponent<Text>().text = ((char)FavModeHatedGlyph).ToString();
                    colorBlk.normalColor = ThemeColorManager.Instance.ThemesColor.FavoriteModeIsExcluded;
                    break;
                default:
                    break;
            }
            ToggleFavoriteButton.colors = colorBlk;
        }

        #region Buttons

        /// <summary>
        /// The handlers below start their coroutines on this component, so Unity stops them if this
        /// GameObject is deactivated or destroyed.
        /// </summary>
        public void PlayPauseRequest()
        {
            MusicManager.Instance.PlayPauseMusic();
        }

        public void NextTrackRequest()
        {
            StartCoroutine(MusicManager.Instance.NextTrackRequest());
        }

        public void PreviousTrackRequest()
        {
            StartCoroutine(MusicManager.Instance.PreviousTrackRequest());
        }

        public void ChangeVolumeRequest()
        {
            StartCoroutine(MusicManager.Instance.ChangeVolume(VolumeSlider.normalizedValue));
        }

        /// <summary>
        /// Requests the opposite of the loop flag stored in the configuration; the button glyph
        /// changes only when OrderSetLoopMode is called.
        /// </summary>
        public void SwitchLoopModeRequest()
        {
            StartCoroutine(MusicManager.Instance.SwitchLoopMode(!RenvetecBusiness.Instance.Configuration.LoopMode));
        }

        /// <summary>
        /// Requests the opposite of the stored chained flag; the glyph is left to
        /// OrderSetChainedMode.
        /// </summary>
        public void SwitchChainedModeRequest()
        {
            StartCoroutine(MusicManager.Instance.SwitchChainedMode(!RenvetecBusiness.Instance.Configuration.ChainedMode));
        }

        /// <summary>
        /// Also reached by a four-axis swipe down, which Start registers.
        /// </summary>
        public void SwitchToExplorerModeRequest()
        {
            RenvetecMusicViewComponent.Instance.LayoutHelper.SwitchToExplorerMode();
        }

        /// <summary>
        /// Requests the opposite of the stored random flag; the glyph is left to
        /// OrderSetRandomMode.
        /// </summary>
        public void ToggleRandomRequest()
        {
            StartCoroutine(MusicManager.Instance.SwitchRandomMode(!RenvetecBusiness.Instance.Configuration.RandomMode));
        }

        /// <summary>
        /// Cycles the current track's state Normal → Favorite → Excluded → Normal based on
        /// MusicManager's current app state, not on the glyph shown.
        /// </summary>
        public void ToggleFavoriteRequest()
        {
            switch (MusicManager.Instance.CurrentPlayerAppState.FavMode)
            {
                case MusicTrackFavoriteStateEnum.Normal:
                    StartCoroutine(MusicManager.Instance.SwitchFavMode(MusicTrackFavoriteStateEnum.Favorite, MusicManager.Instance.GetCurrentMusic()));
                    break;
                case MusicTrackFavoriteStateEnum.Favorite:
                    StartCoroutine(MusicManager.Instance.SwitchFavMode(MusicTrackFavoriteStateEnum.Excluded, MusicManager.Instance.GetCurrentMusic()));
                    break;
                case MusicTrackFavoriteStateEnum.Excluded:
                    StartCoroutine(MusicManager.Instance.SwitchFavMode(MusicTrackFavoriteStateEnum.Normal, MusicManager.Instance.GetCurrentMusic()));
                    break;
                default:
                    break;
            }
        }

        public void AddToFavoriteListRequest()
        {
            StartCoroutine(MusicManager.Instance.ShowAddToPlaylist());
        }

        public void ShowPlaylistsRequest()
        {
            MusicManager.Instance.ShowPlaylists();
        }

        #endregion

        /// <summary>
        /// Only the add-to-playlist and favourite buttons are affected; navigation buttons are
        /// handled by OrderAllowNavigation*.
        /// </summary>
        public void DisableButtonsNoMusic()
        {
            AddToPlaylistButton.interactable = false;
            ToggleFavoriteButton.interactable = false;
        }

        public void EnableButtons()
        {
            AddToPlaylistButton.interactable = true;
            ToggleFavoriteButton.interactable = true;
        }
    }
}

/*
 * Explorer entry for one track inside a playlist whose current model is a PlaylistTrackModel. Its
 * display text comes from the track's metadata when present and from its file name otherwise. The
 * cover is looked up in the root controller's image bank by the container's path, falling back to
 * the parent folder's image or a bundled track icon. NeedToLoadImage records whether a later
 * attempt should run. Opening the entry lists no content; it asks the music business helper to
 * load the playlist that the view names, with this track's path.
 */
using System;
using System.Collections;
using System.Linq;
using Assets.Scripts.Business.MusicExplorerItemModels;
using Assets.Scripts.Components;
using Assets.Scripts.Controllers;
using Assets.Scripts.Helpers.BrowsingHelpers;
using Assets.Scripts.Helpers.MusicBusinessHelper;
using JetBrains.Annotations;
using UnityEngine;
using Path = System.IO.Path;

namespace Assets.Scripts.Business.MusicExplorerItem
{
    public class PlaylistTrackItem : AbstractItem
    {
        public PlaylistTrackItem(ModelsContainer modelsContainer)
        {
            ModelsContainer = modelsContainer;
            ContextHolderType = MenuBarContextHoldersEnum.PlaylistMusicTrack;
            NeedToLoadImage = true;
        }

        /// <summary>
        /// Starts true. LoadCover returns at once while it is false, and clears it once an image is
        /// found or the bank already knows the path.
        /// </summary>
        public bool NeedToLoadImage { get; set; }

        public override void LoadCover()
        {
            PlaylistTrackModel playlistTrackModel = ModelsContainer.GetCurrentModel<PlaylistTrackModel>();

            if (!NeedToLoadImage)
            {
                return;
            }
            string containerPath = ModelsContainer.GetPath();
            Sprite img = RootController.Instance.ImageBank.GetImageFromPath(containerPath);
            // When the bank has an image, it becomes the cover, no further load is attempted, and
            // the bank's hash for the path is stored on the model.
            if (img != null && img != new Sprite())
            {
                Cover = img;
                NeedToLoadImage = false;
                playlistTrackModel.ImageHash = RootController.Instance.ImageBank.GetHashFromPath(containerPath);
            }
            else
            {
                // With no image of its own, the track icon is set first. If the bank has a hash
                // entry for this path, that icon is replaced by the parent folder's image when one
                // exists.
                Cover = RenvetecBusiness.Instance.GetSpriteFromResource("Resources/icons/icon-track-256x256");
                if (RootController.Instance.ImageBank.PathToHashContainKey(containerPath))
                {
                    Sprite secondCover = RootController.Instance.ImageBank.GetImageFromPath(Path.GetDirectoryName(containerPath));
                    if (secondCover != null)
                    {
                        Cover = secondCover;
                    }
                    // The path is known to the bank, so there is no retry, even when the folder
                    // image was missing.
                    NeedToLoadImage = false;
                }
                else
                {
                    // The path is not in the bank yet, so the next LoadCover call tries again.
                    NeedToLoadImage = true;
                }
            }
        }

        /// <summary>
        /// The metadata title wins when present. Otherwise it uses the last segment of FileName
        /// split on either slash kind, without its extension: "music\a/song.mp3" splits into music,
        /// a and song.mp3, giving "song".
        /// </summary>
        public override string MainLine
        {
            get
            {
                PlaylistTrackModel playlistTrackModel = ModelsContainer.GetCurrentModel<PlaylistTrackModel>();
                if (playlistTrackModel.Metadata?.Title != null)
                {
                    return playlistTrackModel.Metadata.Title;
                }

                string path = playlistTrackModel.FileName;
                if (!string.IsNullOrEmpty(path))
                {
                    path = path.Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries).LastOrDefault();
                }
                return Path.GetFileNameWithoutExtension(path);
            }
        }

        /// <summary>
        /// Builds "Artist - Album", or whichever of the two is present, and an empty string when
        /// metadata or both fields are missing. An empty artist counts as present but adds nothing,
        /// so the album then appears alone.
        /// </summary>
        public override string SubLine
        {
            get
            {
                PlaylistTrackModel playlistTrackModel = ModelsContainer.GetCurrentModel<PlaylistTrackModel>();
                string subline = string.Empty;
                if (playlistTrackModel.Metadata != null)
                {
                    if (playlistTrackModel.Metadata.Artist != null)
                    {
                        subline += playlistTrackModel.Metadata.Artist;
                    }
                    if (playlistTrackModel.Metadata.Album != null)
                    {
                        if (subline != string.Empty)
                        {
                            subline += " - " + playlistTrackModel.Metadata.Album;
                        }
                        else
                        {
                            subline = playlistTrackModel.Metadata.Album;
                        }
                    }
                }
                return subline;
            }
        }

        public override string TextInPathList => null;

        public override string Glyph => 'W'.ToString();

        [CanBeNull]
        public override IEnumerator GetNextScrollContent(Action<ScrollContent> onCompleted)
        {
            // Waits on the root controller while the playlist named by the view's PlaylistUsedName
            // is loaded with this track's path. No scroll content is produced, and onCompleted is
            // not called.
            Results.LoadPlaylistResult loadPlaylistResult = null;
            yield return RootController.Instance.StartCoroutine(
                AbstractMusicBusinessHelper.Instance.LoadPlaylist(
                    RenvetecMusicViewComponent.Instance.PlaylistUsedName,
                    ModelsContainer.GetPath(),
                    result => loadPlaylistResult = result
                )
            );
        }
    }
}

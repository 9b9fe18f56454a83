/*
 * Entry for a single music track. It shows the title or file name, an artist and album line, and a
 * cover, and opening it asks the business helper to load a playlist from the track's path. Cover
 * lookup goes through the image bank on the root controller and may fall back to the parent
 * folder's image or a bundled track icon. NeedToLoadImage records whether another LoadCover call
 * should try again.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using Assets.Scripts.Business.Enum;
using Assets.Scripts.Business.MusicExplorerItemModels;
using Assets.Scripts.Business.Results;
using Assets.Scripts.Components;
using Assets.Scripts.Controllers;
using Assets.Scripts.Helpers.MusicBusinessHelper;
using JetBrains.Annotations;
using UnityEngine;

namespace Assets.Scripts.Business.MusicExplorerItem
{
    public class TrackItem : AbstractItem
    {
        /// <summary>
        /// True until a cover is settled; LoadCover returns at once when it is false, so later
        /// calls do no work.
        /// </summary>
        public bool NeedToLoadImage { get; set; }

        public TrackItem([NotNull] ModelsContainer modelsContainer)
        {
            ModelsContainer = modelsContainer;
            ContextHolderType = MenuBarContextHoldersEnum.MusicTrack;
            NeedToLoadImage = true;
        }

        public override void LoadCover()
        {
            if (!NeedToLoadImage)
                return;
            var model = ModelsContainer.GetCurrentModel<TrackModel>();
            var path = ModelsContainer.GetPath();
            // First choice is an image stored in the bank for the track's own path.
            var folderSprite = RootController.Instance.ImageBank.GetImageFromPath(path);

            if (folderSprite != null && folderSprite != new Sprite())
            {
                Cover = folderSprite;
                NeedToLoadImage = false;
                model.ImageHash = RootController.Instance.ImageBank.GetHashFromPath(path);
            }
            else
            {
                // The bundled track icon is set first so the entry has a cover even if the parent
                // lookup below finds nothing.
                Cover = RenvetecBusiness.Instance.GetSpriteFromResource(@"Resources/icons/icon-track-256x256");

                // The bank knows this path but holds no hash for it, so the parent folder's image
                // is used and retries stop. If the bank does not know the path at all, the flag
                // stays true and a later call tries again.
                if (RootController.Instance.ImageBank.PathToHashContainKey(path) && RootController.Instance.ImageBank.GetHashFromPath(path) == null)
                {
                    var parentDirectoryPath = Path.GetDirectoryName(path);
                    var parentDirectoryImage = RootController.Instance.ImageBank.GetImageFromPath(parentDirectoryPath);

                    if (parentDirectoryImage != null) Cover = parentDirectoryImage;

                    var hash = RootController.Instance.ImageBank.GetHashFromPath(parentDirectoryPath);

                    // If the bank reports the parent picture as gone, the folder image is reloaded
                    // from its hash through the music view component.
                    if (RootController.Instance.ImageBank.IsPictureDisappearFromBank(parentDirectoryPath))
                            Cover = RenvetecMusicViewComponent.Instance.ReloadFolderImage(hash);
                    NeedToLoadImage = false;
                }
                else
                    NeedToLoadImage = true;
            }
        }

        public override string MainLine
        {
            get
            {
                var model = ModelsContainer.GetCurrentModel<TrackModel>();

            // A metadata title wins; otherwise the file name is used.
            if (model.Metadata != null && model.Metadata.Title != null)
                return model.Metadata.Title;

            var filename = model.FileName;

            // Splits on both slash kinds, e.g. "Music\Band/Song.mp3" gives "Song.mp3" and then
            // "Song".
            if (!string.IsNullOrEmpty(filename))
                filename = filename.Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries).LastOrDefault();
                    
            return Path.GetFileNameWithoutExtension(filename);
                    
            }
        }

        public override string SubLine
        {
            get
            {
                var model = ModelsContainer.GetCurrentModel<TrackModel>();
                var str = string.Empty;

                // Example: artist "A" and album "B" give "A - B"; only an album gives "B"; no
                // metadata gives an empty string, not null.
                if (model.Metadata != null)
                {
                    if (model.Metadata.Artist != null) 
                        str += model.Metadata.Artist;

                    if (model.Metadata.Album != null)
                    {
                        if (str != string.Empty)
                        {
                            str = str + " - " + model.Metadata.Album;
                        }
                        else
                        {
                            str = model.Metadata.Album;
                        }
                    }
                }

                return str;
            }
        }

        /// <summary>
        /// Tracks add nothing to the path list.
        /// </summary>
        public override string TextInPathList { get { return null; } }

        public override string Glyph { get { return ((char)GlyphIconEnum.MusicTrack).ToString(); } }

        public override IEnumerator GetNextScrollContent(System.Action<ScrollContent> onCompleted)
        {
            LoadPlaylistResult loadPlaylistResult = null;
            // Opening a track loads a playlist from its path; onCompleted is not invoked.
            yield return Controllers.RootController.Instance.StartCoroutine(
                AbstractMusicBusinessHelper.Instance.LoadPlaylistFromTrack(ModelsContainer.GetPath(), (result) => { loadPlaylistResult = result; }));
        }
    }
}

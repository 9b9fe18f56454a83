using System;
using System.Collections;
using System.IO;
using System.Linq;
using Assets.Scripts.Business;
using Assets.Scripts.Controllers;
using Assets.Scripts.Helpers.MusicBusinessHelper;
using UnityEngine;


namespace Assets.Scripts.Helpers.ImageHelpers
{
    /// <summary>
    /// The sole purpose of PictureHelperComponent is to get a picture for a music track
    /// The framework call GetSpriteFromMusicTrack.
    /// /!\ You have to use StartCoroutine(GetSpriteFromMusicTrack) to provide access to GC
    /// </summary>
    public class PictureHelperComponent : MonoBehaviour
    {
        /// <summary>
        /// Gets a Sprite for the music track. The music track can have its picture embedded in his metada
        /// If the first method return null, you have to get the image from the directory
        /// </summary>
        /// <param name="musicTrack">The music track.</param>
        /// <param name="OnResult">The callback function as System.Action</param>
        /// <returns>IEnumerator for StartCoroutine()</returns>
        public IEnumerator GetSpriteFromMusicTrack(MusicTrack musicTrack, Action<Sprite> OnResult)
        {
            Sprite image = null;
            // Metadata art wins; the folder is searched only when it yields no sprite.
            yield return StartCoroutine(GetImageFromMetada(musicTrack, k => image = k));
            if (image == null)
            {
                yield return StartCoroutine(GetImageFromFolder(musicTrack, k => image = k));
            }
            // The callback runs even when both searches fail, passing null.
            if (OnResult != null)
            {

                OnResult(image);
            }
        }

        private IEnumerator GetImageFromMetada(MusicTrack musicTrack, Action<Sprite> OnResult)
        {
            Sprite image = null;

            if (!string.IsNullOrEmpty(musicTrack.PictureHash))
            {
                // A cached sprite for the hash avoids reading the tags again.
                image = RootController.Instance.ImageBank.GetImageFromHash(musicTrack.PictureHash);
            }
            if (image == null)
            {
                byte[] imageResult = null;
                // The second callback argument is ignored; only the byte array is used.
                yield return StartCoroutine(AbstractMusicBusinessHelper.Instance.GetPictureFromMedata(musicTrack.Path, (i, p) => imageResult = i));

                if (imageResult != null && imageResult.Count() > 0)
                {
                    // The 2x2 size is a placeholder, since LoadImage resizes the texture to the
                    // decoded image.
                    var texture = new Texture2D(2, 2);
                    texture.LoadImage(imageResult);
                    // default(Vector2) puts the pivot at the bottom-left corner, not the centre.
                    image = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), default(Vector2));
                }
            }
            if (OnResult != null)
            {
                OnResult(image);
            }
        }

        private IEnumerator GetImageFromFolder(MusicTrack musicTrack, Action<Sprite> OnResult)
        {
            string directory = Path.GetDirectoryName(musicTrack.Path);

            // A folder that is known to the bank with an empty hash is treated as having no image,
            // so its disk lookup is skipped and null is returned.
            if (RootController.Instance.ImageBank.PathToHashContainKey(directory))
            {
                var hash = RootController.Instance.ImageBank.GetHashFromPath(directory);
                if (string.IsNullOrEmpty(hash))
                {
                    if (OnResult != null)
                    {
                        OnResult(null);
                    }
                    yield break;
                }


            }

            // A known folder with a non-empty hash still falls through to the disk lookup.
            byte[] image = null;
            yield return StartCoroutine(AbstractMusicBusinessHelper.Instance.GetDefaultFolderImage(musicTrack.Path, (k, p) => image = k));

            Sprite spriteResult = null;
            if (image != null && image.Count() > 0)
            {
                var texture = new Texture2D(2, 2);
                texture.LoadImage(image);
                spriteResult = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), default(Vector2));
            }

            if (OnResult != null)
            {
                OnResult(spriteResult);
            }
        }
    }
}

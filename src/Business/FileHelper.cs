/*
 * Finds the configured library folder that contains a media path. The folder array is read once at
 * construction, so later settings changes are not seen.
 */
using System.Linq;
using Renvetec.Api.Common;

namespace Assets.Scripts.Business
{
    public class FileHelper
    {
        private readonly Folder[] _folders;

        public FileHelper()
        {
            _folders = RenvetecBusiness.Instance.Settings.Folders;
        }

        public Folder GetFolderFor(string mediaPath)
        {
            if (_folders == null || _folders.Length == 0)
            {
                return null;
            }
            Folder[] array = _folders.Where(k => k.Path != null && mediaPath.StartsWith(k.Path)).ToArray();

            // When prefixes nest, the longest one wins. With "/media" and "/media/music", the path
            // "/media/music/a.mp3" gives "/media/music". When nothing matches, the result is null.
            Folder result = array.Where(k2 => k2.Path.Length == array.Max(k => k.Path.Length)).FirstOrDefault();
           
            return result;
        }


    }
}

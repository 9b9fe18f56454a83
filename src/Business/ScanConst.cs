/*
 * Classifies file extensions as music, picture or playlist by a case-insensitive lookup in three
 * hash sets built once from fixed lists. The static constructor copies each list into its set
 * before any member is used, so each Is method only lower-cases its input and tests membership.
 * The public list properties build a new array on each get, so changing what they return leaves
 * the sets as they are.
 */
namespace Assets.Scripts.Business
{
    public class ScanConst
    {
        /// <summary>
        /// This runs once before the first use of the class; a HashSet keeps one copy of any entry
        /// that appears twice in a list.
        /// </summary>
        static ScanConst()
        {
            musicExtensions = new System.Collections.Generic.HashSet<string>(ScanConst.MusicExtension);
            pictureExtensions = new System.Collections.Generic.HashSet<string>(ScanConst.ImageExtension);
            playlistExtensions = new System.Collections.Generic.HashSet<string>(ScanConst.PlaylistExtension);
        }
        
        public ScanConst()
        {
        }
        
        /// <summary>
        /// Entries are lower case with a leading dot, and the whole extension must match an entry,
        /// so ".stem.mp4" matches only when that full string is passed, not ".mp4".
        /// </summary>
        public static System.Collections.Generic.IEnumerable<string> MusicExtension
        {
            get
            {
                return new string[] { ".aac", ".dts", ".flac", ".ogg", ".wav", ".wma", ".aiff", ".mp3", ".ape", ".pcm", ".m4a", ".mpa", ".ac3", ".a52", ".dff", ".dft", ".dfn", ".dtshd", ".3ga", ".zab", ".arf", ".cda", ".trm", ".aa", ".ocdf", ".rec", ".mus", ".moi", ".aax", ".wem", ".mv3", ".wv", ".amr", ".xkr", ".nmf", ".ajp", ".fsb", ".wrf", ".adts", ".ram", ".cdfs", ".aaf", ".oma", ".sng", ".fls", ".asx", ".ses", ".vdj", ".2ch", ".mka", ".mp4a", ".au", ".nmsv", ".elastik", ".caf", ".m4r", ".vox", ".nki", ".mogg", ".dkd", ".bmw", ".spx", ".voc", ".thd", ".ap4", ".i3pack", ".snd", ".muk", ".midi", ".stem.mp4", ".ulaw", ".kux", ".uax", ".sdx", ".tak", ".asf", ".aud", ".rip", ".gig", ".m4b", ".nsmp", ".w02", ".kar", ".mx6", ".wax", ".seq", ".swa", ".smf", ".aif", ".sps", ".rtm", ".shn", ".hma", ".opus", ".ra", ".rms", ".rfl", ".aob", ".adg", ".h2p", ".mid", ".sts", ".acd", ".acm", ".bvf", ".jam", ".sd2f", ".mpc", ".aa3", ".fla", ".cpa", ".dva", ".tsh", ".son", ".zax", ".nist", ".mfb", ".rsn", ".cdda", ".rma", ".smfmf", ".s48", ".w64", ".sw", ".cdr", ".at3", ".aria", ".aifc", ".mx4", ".sa1", ".brstm", ".mgb", ".ima4", ".zaf", ".imf", ".mmm", ".wave", ".m2a", ".sfz", ".sonic", ".mf3", ".dma", ".mo3", ".pttune", ".alac", ".raw", ".rmp", ".msa", ".dat", ".vig", ".mp2", ".rel", ".mjf", ".obw", ".vqf", ".esu", ".wa!", ".rmj", ".ppcx", ".laa", "._02", ".fc14", ".wm", ".brr", ".mp1", ".sg2", ".mkw", ".cmo", ".mp3a", ".sy_", ".msq", ".da", ".mpga", ".ast", ".mpg3", ".la", ".dw", ".g723", ".rso", ".nak", ".minigsf", ".dcm", ".mus", ".dig", ".mlp", ".iaf", ".a3s", ".m2s" };
            }
        }
        
        public static System.Collections.Generic.IEnumerable<string> ImageExtension
        {
            get
            {
                return new string[] { ".jpg", ".png", ".bmp", ".gif" };
            }
        }
        
        public static System.Collections.Generic.IEnumerable<string> PlaylistExtension
        {
            get
            {
                return new string[] { ".m3u", ".m3u8" };
            }
        }
        
        /// <summary>
        /// The extension must include the dot, so ".MP3" becomes ".mp3" and gives true while "mp3"
        /// gives false; a null extension throws in ToLowerInvariant, which the catch turns into
        /// false.
        /// </summary>
        public static bool IsMusicFile(string extension)
        {
            try
            {
                if (Assets.Scripts.Business.ScanConst.musicExtensions != null && Assets.Scripts.Business.ScanConst.musicExtensions.Contains(extension.ToLowerInvariant()))
                {
                    return true;
                }
            }
            catch (System.Exception)
            {
                return false;
            }

            return false;
        }

        /// <summary>
        /// ".M3U8" gives true after lower-casing, and any other extension, or null through the
        /// catch, gives false.
        /// </summary>
        public static bool IsPlaylistFile(string extension)
        {
            try
            {
                if (Assets.Scripts.Business.ScanConst.playlistExtensions != null && Assets.Scripts.Business.ScanConst.playlistExtensions.Contains(extension.ToLowerInvariant()))
                {
                    return true;
                }
            }
            catch (System.Exception)
            {
                return false;
            }

            return false;
        }

        /// <summary>
        /// Only the four listed forms count, so ".jpeg" gives false while ".JPG" gives true.
        /// </summary>
        public static bool IsPictureFile(string extension)
        {
            try
            {
                if (Assets.Scripts.Business.ScanConst.pictureExtensions != null && Assets.Scripts.Business.ScanConst.pictureExtensions.Contains(extension.ToLowerInvariant()))
                {
                    return true;
                }
            }
            catch (System.Exception)
            {
                return false;
            }

            return false;
        }

        /// <summary>
        /// The static constructor fills these once, and nothing shown here changes them afterwards.
        /// </summary>
        private static System.Collections.Generic.HashSet<string> musicExtensions;

        private static System.Collections.Generic.HashSet<string> pictureExtensions;

        private static System.Collections.Generic.HashSet<string> playlistExtensions;
    }
}

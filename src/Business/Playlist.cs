/*
 * Holds a named list of music tracks with a type, built by three static factories: from a JSON
 * array of tracks on disk, from an in-memory list, or from an M3U8 text file. Each factory catches
 * any exception, logs an error and returns null, so callers must check the result. Only the JSON
 * factory can give a system type, by matching the file name against the playlist helper's system
 * file names. DisplayName shows the stored name for normal playlists and a translated per-type
 * name for the others.
 */
using Assets.Scripts.Business.Enum;
using Assets.Scripts.Components;
using Assets.Scripts.Framework;
using JsonFx.Json;
using System.IO;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Scripts.Business
{
    /// <summary>
    /// Represent a music playlist
    /// </summary>
    public class Playlist
    {
        #region Public fields

        /// <summary>
        /// Playlist system or custom
        /// </summary>
        public PlaylistTypeEnum Type;

        #endregion

        #region Private fields

        /// <summary>
        /// Playlist name
        /// </summary>
        private string _name;

        #endregion

        #region Constructors

        /// <summary>
        /// Name and Musics stay null and Type keeps the enum's default value until assigned;
        /// ToString reads Musics.Count, so it needs a list set first.
        /// </summary>
        public Playlist()
        {

        }
        /// <summary>
        /// The list reference is stored as given, not copied, so later changes to the caller's list
        /// show in this playlist.
        /// </summary>
        public Playlist(string name, List<MusicTrack> musics, PlaylistTypeEnum type)
        {
            Name = name;
            Musics = musics;
            Type = type;
        }

        #endregion

        #region Public properties
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Name that will be visualized in GUI
        /// </summary>
        public string DisplayName
        {
            get
            {
                // Normal playlists show their stored name; any other type looks up its key in
                // SystemPlaylistsName and passes it through translation.
                if (Type == PlaylistTypeEnum.Normal)
                    return _name;                
                else
                    return LocalizationComponent.TranslateText(MusicManager.Instance.PlaylistHelper.SystemPlaylistsName[Type]);
            }
        }

        /// <summary>
        /// M3U Tracks list (as descriptors)
        /// </summary>
        public List<MusicTrack> Musics;

        #endregion

        #region Public methods

        /// <summary>
        /// "Factory" pattern. Create playlist entity object from json file.
        /// </summary>
        public static Playlist Create(string path)
        {
            try
            {
                // The file name without extension becomes the playlist name and is also compared
                // with the system playlist file names below.
                string name = PathHelper.GetFileNameWithoutExtension(path);
                List<MusicTrack> musics = new List<MusicTrack>();
                PlaylistTypeEnum systemType = PlaylistTypeEnum.Normal;

                // The whole file is read as text and parsed as a JSON array of tracks; if that
                // yields null, the playlist is still created with an empty track list.
                MusicTrack[] tracks = JsonReader.Deserialize<MusicTrack[]>(File.ReadAllText(path));
                if (tracks != null)
                    musics.AddRange(tracks);

                // Reverse lookup: when the name equals one of the dictionary's values, the key of
                // the first entry with that value becomes the type; otherwise it stays Normal.
                if (MusicManager.Instance.PlaylistHelper.SystemPlaylistsFileName.ContainsValue(name))
                    systemType = MusicManager.Instance.PlaylistHelper.SystemPlaylistsFileName.First(k => k.Value == name).Key;

                return new Playlist(name, musics, systemType);
            }
            catch
            {
                // Any exception from reading, parsing or the lookup is swallowed here and becomes
                // a null result.
                Debug.LogError("Failed to create playlist entity");
                return null;
            }
        }

        public static Playlist CreateRaw(List<MusicTrack> musicsSource)
        {
            try
            {
                // Raw playlists always get the name "unknown" and the Normal type, and use the
                // source list directly.
                string name = "unknown";
                PlaylistTypeEnum systemType = PlaylistTypeEnum.Normal;
                List<MusicTrack> musics = musicsSource;
                return new Playlist(name, musics, systemType);
            }
            catch
            {
                Debug.LogError("Failed to create playlist from raw");
                return null;
            }
        }

        public static Playlist CreateFromM3U8(FileInfo file)
        {
            try
            {
                // E.g. a file named Party.m3u8 gives the name Party.
                string name = Path.GetFileNameWithoutExtension(file.Name);
                List<MusicTrack> musics = new List<MusicTrack>();

                string line;
                using StreamReader reader = new StreamReader(file.FullName);
                while ((line = reader.ReadLine()) != null)
                {
                    // Empty lines and lines starting with '#' (M3U directives such as #EXTM3U and
                    // #EXTINF) are skipped; each other line becomes one track, in file order.
                    if (line.Length > 0 && line[0] != '#')
                    {
                        // The raw line is handed unchanged to the track constructor.
                        MusicTrack track = new MusicTrack(line);
                        musics.Add(track);
                    }
                }
                // The using closes the reader on an exception too.
                reader.Close();

                // M3U8 imports are always Normal, even when the name matches a system playlist
                // file name, unlike Create.
                return new Playlist(name, musics, PlaylistTypeEnum.Normal);
            }
            catch
            {
                Debug.LogError("Failed to create playlist entity from M3U8 file");
                return null;
            }
        }

        public override string ToString()
        {
            // E.g. a playlist named Road with 12 tracks gives "Road (12 " plus the translated
            // Music.MusicCount text and ")".
            return $"{DisplayName} ({Musics.Count} {LocalizationComponent.TranslateText("Music.MusicCount")})";
        }

        #endregion
    }
}

/*
 * Unity component that loads, creates and saves playlists stored as JSON arrays of tracks in the
 * playlists directory. Three system playlists live in fixed files. Their base names are also the
 * key that maps a file back to its type, so changing one of those values changes which files count
 * as system playlists. CreateFromJsonFile and CreateFromM3U8 return null on any failure. Saving is
 * delegated to AbstractMusicBusinessHelper and runs as coroutines on this MonoBehaviour.
 * GetStoredPlaylists calls CheckSystemPlaylists first so the system files exist before they are
 * read.
 */
using Assets.Scripts.API;
using Assets.Scripts.Business;
using Assets.Scripts.Business.Enum;
using Assets.Scripts.Business.Results;
using Assets.Scripts.Controllers;
using Assets.Scripts.Framework;
using Assets.Scripts.Helpers.MusicBusinessHelper;
using JsonFx.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Helpers
{
    public class PlaylistHelperComponent : MonoBehaviour
    {
        /// <summary>
        /// Maps each system type to its file base name. The same values are searched in reverse to
        /// recognise system files by name, so they must stay distinct.
        /// </summary>
        public Dictionary<PlaylistTypeEnum, string> SystemPlaylistsFileName = new Dictionary<PlaylistTypeEnum, string>()
        {
            { PlaylistTypeEnum.Excluded, "excluded" },
            { PlaylistTypeEnum.Favorite, "favorite" },
            { PlaylistTypeEnum.LastPlayed, "lastplayed" }
        };

        /// <summary>
        /// Display names used only when CheckSystemPlaylists creates a missing file. Its keys are
        /// used to index SystemPlaylistsFileName, so both must hold the same keys.
        /// </summary>
        public Dictionary<PlaylistTypeEnum, string> SystemPlaylistsName = new Dictionary<PlaylistTypeEnum, string>()
        {
            { PlaylistTypeEnum.Excluded, "Music.Excluded" },
            { PlaylistTypeEnum.Favorite, "Music.Favorite"},
            { PlaylistTypeEnum.LastPlayed, "Music.LastPlayed"}
        };

        public string RenvetecPlaylistExtension = ".zplaylist";

        public Playlist CreateFromJsonFile(string path)
        {
            try
            {
                string filename = PathHelper.GetFileNameWithoutExtension(path);
                var musics = new List<MusicTrack>();

                PlaylistTypeEnum type;

                // Only the track array is stored. The name therefore comes from the file name and
                // the type from matching it, e.g. "favorite.zplaylist" loads as Favorite named
                // "favorite". A JSON null gives an empty list.
                var tracks = JsonReader.Deserialize<MusicTrack[]>(File.ReadAllText(path));

                if(tracks != null)
                {
                    musics.AddRange(tracks);
                }

                if (SystemPlaylistsFileName.ContainsValue(filename))
                {
                    type = SystemPlaylistsFileName.First(k => k.Value == filename).Key;
                }
                else
                {
                    type = PlaylistTypeEnum.Normal;
                }

                return new Playlist(filename, musics, type);
            }
            catch
            {
                // Read, parse and constructor failures are all logged and turned into null, so
                // callers must handle a null playlist.
                Debug.LogError("Failed to create playlist entity");
                return null;
            }
        }

        public Playlist CreateRaw(List<MusicTrack> musicsSource)
        {
            try
            {
                var name = "unknown";
                var type = PlaylistTypeEnum.Normal;

                return new Playlist(name, musicsSource, type);
            }
            catch
            {
                Debug.LogError("Failed to create playlist from raw");
                return null;
            }
        }

        /// <summary>
        /// Each non-empty line not starting with '#' becomes one track path, which skips M3U
        /// directives such as #EXTINF. The result is a Normal playlist named after the file.
        /// </summary>
        public Playlist CreateFromM3U8(FileInfo file)
        {
            try
            {
                var filename = Path.GetFileNameWithoutExtension(file.Name);
                var musics = new List<MusicTrack>();

                String line;
                StreamReader reader = new StreamReader(file.FullName);
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Length > 0 && line[0] != '#')
                    {
                        var track = new MusicTrack(line);
                        musics.Add(track);
                    }
                }
                reader.Close();

                var type = PlaylistTypeEnum.Normal;

                return new Playlist(filename, musics, type);
            }
            catch
            {
                Debug.LogError("Failed to create playlist entity from M3U8 file");
                return null;
            }
        }

        /// <summary>
        /// Check whether the given playlist file name is system
        /// </summary>
        /// <param name="filename">the file name to check</param>
        /// <returns>a boolean</returns>
        public bool isSystemPlaylist(string filename)
        {
            return SystemPlaylistsFileName.ContainsValue(filename);
        }

        public string GetPlaylistFilePath(Playlist playlist)
        {
            // System playlists use their fixed file name regardless of Name, e.g. Favorite maps to
            // "favorite.zplaylist"; normal ones use Name plus the extension.
            if(playlist.Type != PlaylistTypeEnum.Normal)
                return BusinessPath.GetPlaylistPath(SystemPlaylistsFileName[playlist.Type] + RenvetecPlaylistExtension);
            
            return BusinessPath.GetPlaylistPath(playlist.Name + RenvetecPlaylistExtension);
        }

        public IEnumerator SaveSystemPlaylist(Playlist favorite, Playlist excluded, Action<ErrorCode> onResult)
        {
            var saveFavoriteResult = new SavePlaylistResult();
            var saveExcludedResult = new SavePlaylistResult();
            // The two saves run one after the other, favorite first, and the combined result is
            // None only when both succeed.
            yield return StartCoroutine(this.SavePlaylist(favorite, (saveResult) => { saveFavoriteResult = saveResult;}));
            yield return StartCoroutine(this.SavePlaylist(excluded, (saveResult) => { saveExcludedResult = saveResult; }));

            if (onResult != null)
            {
                if (saveFavoriteResult.ErrorCode == ErrorCode.None && saveExcludedResult.ErrorCode == ErrorCode.None)
                    onResult(ErrorCode.None);
                else
                    onResult(ErrorCode.Failed);
            }
        }

        public IEnumerator SavePlaylist(Playlist playlist, Action<SavePlaylistResult> onResult)
        {
            SavePlaylistResult savePlaylist = new SavePlaylistResult();
            // Persistence is delegated to the music business helper. This method only adds a
            // three-second error message on failure and passes the result on unchanged.
            yield return StartCoroutine(MusicBusinessHelper.AbstractMusicBusinessHelper.Instance.SavePlaylist(playlist,saveResult => savePlaylist = saveResult));
                
            if (savePlaylist.ErrorCode != ErrorCode.None)
            {
                RootController.Instance.DisplayMessage(string.Format("FileOperation.CantSavePlaylist", playlist.Name), 3f, StatusMessageType.Error);
            }

            if (onResult != null)
                onResult(savePlaylist);
        }

        public StoredPlaylistsResult GetStoredPlaylists(bool systemOnly)
        {
            var storedPlaylistsResult = new StoredPlaylistsResult();
            var customPlaylists = new List<Playlist>();

            // Creates any missing system file first so that all three reads below find a file.
            this.CheckSystemPlaylists();

            try
            {
                // Built in dictionary enumeration order. A file that fails to parse becomes a null
                // entry, and an exception here is logged, leaving SystemPlaylists as the result
                // object had it.
                storedPlaylistsResult.SystemPlaylists = SystemPlaylistsFileName.Select(k =>
                    this.CreateFromJsonFile(BusinessPath.GetPlaylistPath(SystemPlaylistsFileName[k.Key] + RenvetecPlaylistExtension))).ToArray();
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }

            // With systemOnly set, the directory scan and CustomPlaylists are skipped.
            if (systemOnly) return storedPlaylistsResult;
            var fileList = Directory.GetFiles(BusinessPath.PlaylistsDirectoryPath);
            foreach (string file in fileList)
            {
                try
                {
                    string filename = Path.GetFileNameWithoutExtension(file);
                    // System files are recognised by base name alone, so a custom playlist with
                    // one of those names is skipped too.
                    if (this.isSystemPlaylist(filename)) continue;

                    var renvetecPlaylist = this.CreateFromJsonFile(file);
                    customPlaylists.Add(renvetecPlaylist);
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    // A failure on one file marks the whole result FileNotFound, but the loop goes
                    // on with the remaining files.
                    storedPlaylistsResult.ErrorCode = ErrorCode.FileNotFound;
                }
            }

            storedPlaylistsResult.CustomPlaylists = customPlaylists.ToArray();

            return storedPlaylistsResult;
        }

        public void CheckSystemPlaylists()
        {
            foreach (PlaylistTypeEnum type in SystemPlaylistsName.Keys)
            {
                string fileName = SystemPlaylistsFileName[type] + RenvetecPlaylistExtension;
                string path = BusinessPath.GetPlaylistPath(fileName);

                if (!File.Exists(path))
                {
                    // Only the empty track list is written. The display name is not stored, and on
                    // reload the file name is used instead.
                    var playlist = new Playlist(SystemPlaylistsName[type], new List<MusicTrack>(), type);
                    File.WriteAllText(path, JsonWriter.Serialize(playlist.Musics));
                }
            }
        }

        /// <summary>
        /// Keeps the history most-recent-first, with no duplicate paths and at most
        /// maxHistoricalCountDefault entries. With [A,B,C] and a limit of 3, registering B gives
        /// [B,A,C], and registering D gives [D,A,B,C], trimmed to [D,A,B].
        /// </summary>
        public void RegisterMusicToHistoricalStorage(MusicTrack musicTrack, int maxHistoricalCountDefault)
        {
            var historicalPlaylist = new List<MusicTrack>();

            var path = BusinessPath.GetPlaylistPath(SystemPlaylistsFileName[PlaylistTypeEnum.LastPlayed] +
                                                    RenvetecPlaylistExtension);
            if (File.Exists(path))
            {
                var tracks = JsonReader.Deserialize<MusicTrack[]>(File.ReadAllText(path));
                historicalPlaylist.AddRange(tracks);
                historicalPlaylist.RemoveAll(k => k.Path == musicTrack.Path);
                historicalPlaylist.Insert(0, musicTrack);
                while (historicalPlaylist.Count > maxHistoricalCountDefault)
                    historicalPlaylist.RemoveAt(historicalPlaylist.Count - 1);
            }
            else
            {
                // A missing history file starts a new list holding just this track, without
                // applying the limit.
                historicalPlaylist.Add(musicTrack);
            }

            File.WriteAllText(path, JsonWriter.Serialize(historicalPlaylist));

        }

    }
}

/*
 * Moves a music track between the Favorite and Excluded system playlists and reports which of them
 * it is in. SetFavoriteMode loads the stored playlists and then calls one of three handlers. Each
 * handler removes every entry with the track's Path from both playlists and, except for the Normal
 * case, appends the track to the target playlist. ApplyFavoriteMode then saves both playlists
 * together and, if the save succeeds, pushes the new state to the player when that track is the
 * one playing. GetFavModeFromTrack answers by path, and Favorite wins when a path is in both
 * playlists.
 */
using System;
using System.Collections;
using System.Linq;
using Assets.Scripts.API;
using Assets.Scripts.Business;
using Assets.Scripts.Business.Enum;
using Assets.Scripts.Business.Results;
using Assets.Scripts.Helpers;
using Assets.Scripts.Helpers.MusicBusinessHelper;
using UnityEngine;

namespace Assets.Scripts.Components
{
    public class FavoriteModeHelperComponent : MonoBehaviour
    {
        /// <summary>
        /// Yields on the fetch so the playlists are fully loaded before the switch runs. Enum
        /// values outside the three cases do nothing.
        /// </summary>
        public IEnumerator SetFavoriteMode(MusicTrack musicTrack, MusicTrackFavoriteStateEnum newFavMode)
        {
            // Stays null if the callback is never invoked, which AddToFavorite checks for.
            StoredPlaylistsResult result = null;
            yield return StartCoroutine(AbstractMusicBusinessHelper.Instance.GetStoredPlaylists(k => {result = k; }, true));
            switch (newFavMode)
            {
                case MusicTrackFavoriteStateEnum.Normal:
                    RemoveFromFavoriteAndExcludedPlaylists(result, musicTrack);
                    break;
                case MusicTrackFavoriteStateEnum.Favorite:
                    AddToFavorite(result, musicTrack);
                    break;
                case MusicTrackFavoriteStateEnum.Excluded:
                    AddToExcluded(result, musicTrack);
                    break;
            }
        }

        /// <summary>
        /// Returns without saving when loading failed or either system playlist is missing, so a
        /// half-updated pair is never written.
        /// </summary>
        public void AddToFavorite(StoredPlaylistsResult result, MusicTrack musicTrack)
        {
            if (result == null || result.ErrorCode != ErrorCode.None || result.SystemPlaylists == null)
                return;

            var favorite = result.SystemPlaylists.Where(k => k.Type == PlaylistTypeEnum.Favorite).FirstOrDefault();
            var excluded = result.SystemPlaylists.Where(k => k.Type == PlaylistTypeEnum.Excluded).FirstOrDefault();
            if (favorite == null || excluded == null)
                return;
            
            // Every entry with the same Path is removed from both lists, not only the first, so
            // duplicates collapse. For example, a path listed twice in Excluded ends with zero
            // copies there and exactly one in Favorite after the Add below.
            var musicsToRemoveFromFavorite = favorite.Musics.FindAll(x => x.Path == musicTrack.Path);
            var musicsToRemoveFromExcluded = excluded.Musics.FindAll(x => x.Path == musicTrack.Path);
            // Except also drops duplicate elements by equality. ToList assigns a new Musics list
            // instead of editing the old one in place.
            favorite.Musics = favorite.Musics.Except(musicsToRemoveFromFavorite).ToList();
            excluded.Musics = excluded.Musics.Except(musicsToRemoveFromExcluded).ToList();

            favorite.Musics.Add(musicTrack);
            // Started without waiting, so this method returns before the save finishes.
            StartCoroutine(ApplyFavoriteMode(musicTrack.Path, MusicTrackFavoriteStateEnum.Favorite, favorite, excluded));
        }

        /// <summary>
        /// Mirrors AddToFavorite but appends to Excluded, so this path never leaves the track in
        /// both lists.
        /// </summary>
        public void AddToExcluded(StoredPlaylistsResult result, MusicTrack musicTrack)
        {
            if (result.ErrorCode != ErrorCode.None || result.SystemPlaylists == null)
                return;

            var favorite = result.SystemPlaylists.Where(k => k.Type == PlaylistTypeEnum.Favorite).FirstOrDefault();
            var excluded = result.SystemPlaylists.Where(k => k.Type == PlaylistTypeEnum.Excluded).FirstOrDefault();
            if (favorite == null || excluded == null)
                return;

            var musicsToRemoveFromFavorites = favorite.Musics.FindAll(x => x.Path == musicTrack.Path);
            var musicsToRemoveFromExcluded = excluded.Musics.FindAll(x => x.Path == musicTrack.Path);
            favorite.Musics = favorite.Musics.Except(musicsToRemoveFromFavorites).ToList();
            excluded.Musics = excluded.Musics.Except(musicsToRemoveFromExcluded).ToList();

            excluded.Musics.Add(musicTrack);
            StartCoroutine(ApplyFavoriteMode(musicTrack.Path, MusicTrackFavoriteStateEnum.Excluded, favorite, excluded));
        }

        /// <summary>
        /// Clears the track from both lists without re-adding it, which is what the Normal state
        /// means.
        /// </summary>
        private void RemoveFromFavoriteAndExcludedPlaylists(StoredPlaylistsResult result, MusicTrack musicTrack)
        {
            if (result.ErrorCode != ErrorCode.None || result.SystemPlaylists == null)
                return;

            var favorite = result.SystemPlaylists.Where(k => k.Type == PlaylistTypeEnum.Favorite).FirstOrDefault();
            var excluded = result.SystemPlaylists.Where(k => k.Type == PlaylistTypeEnum.Excluded).FirstOrDefault();
            if (favorite == null || excluded == null)
                return;

            var musicsToRemoveFromFavorites = favorite.Musics.FindAll(x => x.Path == musicTrack.Path);
            var musicsToRemoveFromExcluded = excluded.Musics.FindAll(x => x.Path == musicTrack.Path);
            favorite.Musics = favorite.Musics.Except(musicsToRemoveFromFavorites).ToList();
            excluded.Musics = excluded.Musics.Except(musicsToRemoveFromExcluded).ToList();


            StartCoroutine(ApplyFavoriteMode(musicTrack.Path, MusicTrackFavoriteStateEnum.Normal, favorite, excluded));
        }

        /// <summary>
        /// Saves both playlists in one call. Player state changes only after a successful save, and
        /// only when path is non-empty and matches the current track's Path.
        /// </summary>
        private IEnumerator ApplyFavoriteMode(string path, MusicTrackFavoriteStateEnum state, Playlist favorite, Playlist excluded)
        {
            var errorCode = ErrorCode.None;
            yield return StartCoroutine(MusicManager.Instance.PlaylistHelper
                .SaveSystemPlaylist(favorite, excluded, k => {errorCode = k;}));
            if (errorCode != ErrorCode.None || string.IsNullOrEmpty(path))
                yield break;
            if (MusicManager.Instance.GetCurrentMusic() != null && path == MusicManager.Instance.GetCurrentMusic().Path)
            {
                // Stores the state before raising OnSetFavMode, so listeners that read
                // CurrentPlayerAppState see the new value.
                MusicManager.Instance.CurrentPlayerAppState.FavMode = state;
                MusicManager.Instance.OnSetFavMode(state);
            }
        }

        /// <summary>
        /// On a load failure or a missing playlist, onResult is never called, so callers get no
        /// answer at all in those cases.
        /// </summary>
        public IEnumerator GetFavModeFromTrack(string path, System.Action<MusicTrackFavoriteStateEnum> onResult)
        {
            var result = new StoredPlaylistsResult();
            yield return StartCoroutine(AbstractMusicBusinessHelper.Instance.GetStoredPlaylists(k => { result = k; }, true));
            if (result.ErrorCode != ErrorCode.None || result.SystemPlaylists == null)
                yield break;
            var favorites = result.SystemPlaylists.Where(k => k.Type == PlaylistTypeEnum.Favorite).FirstOrDefault();
            var excluded = result.SystemPlaylists.Where(k => k.Type == PlaylistTypeEnum.Excluded).FirstOrDefault();
            if (favorites == null || excluded == null)
                yield break;
            if (onResult != null)
            {
                // Favorite is checked first, so a path present in both playlists reports Favorite.
                if (favorites.Musics.Where(track => track.Path == path).Any())
                    onResult(MusicTrackFavoriteStateEnum.Favorite);
                else if (excluded.Musics.Where(track => track.Path == path).Any())
                    onResult(MusicTrackFavoriteStateEnum.Excluded);
                else
                    onResult(MusicTrackFavoriteStateEnum.Normal);
            }
        }
    }
}

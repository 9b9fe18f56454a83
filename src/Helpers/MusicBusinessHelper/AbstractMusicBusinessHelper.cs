using System;
using System.Collections;
using Assets.Scripts.Business;
using Assets.Scripts.Business.Enum;
using Assets.Scripts.Business.MusicExplorerItemModels;
using Assets.Scripts.Business.Results;
using Assets.Scripts.Helpers.MacHelpers;
using UnityEngine;


namespace Assets.Scripts.Helpers.MusicBusinessHelper
{
	/// <summary>
	/// Base for platform music back ends. It exposes the last started instance as a singleton and
	/// runs its work as Unity coroutines.
	/// </summary>
	public abstract class AbstractMusicBusinessHelper : MonoBehaviour
	{
		public const string PrefabName = "MusicBusinessHelper";

		private static AbstractMusicBusinessHelper _instance;

		public static AbstractMusicBusinessHelper Instance
		{
			get
			{
				return _instance;
			}
		}

		private void Start()
		{
			// Instance stays null until Unity calls Start, so any access before then fails.
			_instance = this;
		}

		/// <summary>
		/// Get the cover of a folder as sprite.
		/// </summary>
		/// <param name="path"></param>
		/// <param name="OnCompleted"></param>
		/// <returns></returns>
		public IEnumerator GetFolderPicture(string path, Action<Sprite> OnCompleted)
		{
			// If the default image callback never runs, null is passed to LoadImage.
			byte[] defaultImageFolder = null;
			yield return StartCoroutine(Instance.GetDefaultFolderImage(path,
						(d, r) =>
						{
							defaultImageFolder = d;
						}));

			// The 2x2 size is only a placeholder; LoadImage resizes the texture to the decoded
			// image.
			var texture = new Texture2D(2, 2);
			texture.LoadImage(defaultImageFolder);

			// A zero pivot anchors the sprite at its bottom-left corner.
			Sprite spriteResult = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2());
			if (OnCompleted != null)
				OnCompleted(spriteResult);
		}

		/// <summary>
		/// Retrieve picture embedded in metadata.
		/// </summary>
		/// <param name="path"> Path of the music file</param>
		/// <param name="onComplete"> Callback when completed</param>
		public abstract IEnumerator GetPictureFromMedata(string path, Action<byte[], string> onComplete);

		/// <summary>
		/// Retrieve the image of the folder.
		/// </summary>
		/// <param name="path">Path of the folder</param>
		/// <param name="onComplete">Callback when completed</param>
		public abstract IEnumerator GetDefaultFolderImage(string path, Action<byte[], string> onComplete);

		/// <summary>
		/// Retrieve metadata of the music.
		/// </summary>
		/// <param name="path">Path of the music</param>
		/// <param name="onComplete">Callback on get result</param>
		/// <returns></returns>
		public abstract IEnumerator GetMetadata(string path,
					Action<MetadataResult> onComplete);

		/// <summary>
		/// Retrieve technical metadata of the music.
		/// </summary>
		/// <param name="path">Path of the music</param>
		/// <param name="onComplete">Callback on get result</param>
		/// <returns></returns>
		public abstract IEnumerator GetTechnicalInformation(string path,
				Action<TechnicalInformationResult> onComplete);
		
		/// <summary>
		/// Retrieve existing playlists.
		/// </summary>
		/// <param name="onComplete">Callback on get result</param>
		/// <returns></returns>
		public abstract IEnumerator GetStoredPlaylists(Action<StoredPlaylistsResult> onComplete, bool systemOnly = false);
		
		/// <summary>
		/// Save a playlist
		/// </summary>
		/// <param name="onComplete">Callback on get result</param>
		/// <returns></returns>
		public abstract IEnumerator SavePlaylist(Playlist playlist, Action<SavePlaylistResult> onComplete);
		
		/// <summary>
		/// Delete a playlist
		/// </summary>
		/// <param name="onComplete">Callback on get result</param>
		/// <returns></returns>
		public abstract IEnumerator DeletePlaylist(string name, Action<DeletePlaylistResult> onComplete);
		
		/// <summary>
		/// Rename a playlist
		/// </summary>
		/// <param name="onComplete">Callback on get result</param>
		/// <returns></returns>
		public abstract IEnumerator RenamePlaylist(string oldName, string newName, Action<RenamePlaylistResult> onComplete);
		
		/// <summary>
		/// Play a single music
		/// </summary>
		/// <param name="musicTrack">We want to play this music</param>
		/// <param name="onResult">Callback on result</param>
		/// <returns></returns>
	    public abstract IEnumerator LaunchSingleMusic(MusicTrack musicTrack, Action<LoadMusicResult> onResult);

		/// <summary>
		/// Play or pause the music
		/// </summary>
		/// <param name="onResult">Callback on execute action</param>
		/// <returns></returns>
	    public abstract IEnumerator PlayPause(Action<PlayPauseResult> onResult);

		/// <summary>
		/// Current music duration
		/// </summary>
		/// <returns></returns>
	    public abstract int GetDuration();

		/// <summary>
		/// Current music time position
		/// </summary>
		/// <returns></returns>
	    public abstract int GetPosition();

		/// <summary>
		/// Current volume music
		/// </summary>
		/// <param name="onResult">Callback on result</param> 
		/// <returns></returns>
	    public abstract IEnumerator GetVolume(Action<GetVolumeResult> onResult);

		/// <summary>
		/// Play state changed Android
		/// </summary>
		/// <param name="message">State of the music player</param>
	    public abstract void MusicPlayerStateChangeFromAndroid(string message);

		/// <summary>
		/// Volume changed from Android
		/// </summary>
		/// <param name="message">Current volume</param>
	    public abstract IEnumerator VolumeChangeFromAndroid(string message);

		/// <summary>
		/// Called when the track is changed
		/// </summary>
		/// <param name="message">Name of the song.</param>
	    public abstract void TrackPlayedChangeFromUnity(string message);

		/// <summary>
		/// Set the position (millisecondes) of the music
		/// </summary>
		/// <param name="currentTimePosition">Duration in millisecondes</param>
		/// <param name="onResult">Callback on result</param>
		/// <returns></returns>
	    public abstract IEnumerator SetPosition(int currentTimePosition, Action<SetPositionResult> onResult);

		/// <summary>
		/// Set the volume of a music
		/// </summary>
		/// <param name="volume">Volume</param>
		/// <param name="onResult">Callback on result</param>
		/// <returns></returns>
	    public abstract IEnumerator SetVolume(int volume, Action<SetVolumeResult> onResult);

		/// <summary>
		/// Stream the update
		/// </summary>
		public abstract void UpdatePlayerStateBroadcast();

		/// <summary>
		/// Send PlayerState
		/// </summary>
		public abstract void SendState();

		/// <summary>
		/// Set the random mode
		/// </summary>
		/// <param name="random">True if random, false either</param>
		/// <param name="onCompleted">callback</param>
		/// <returns></returns>
	    public abstract IEnumerator SwitchRandomMode(bool random, Action<SwitchRandomResult> onCompleted);

		/// <summary>
		/// Set the star mode (Favorite) on a track
		/// </summary>
		/// <param name="newFavMode">New favorite state of the track</param>
		/// <param name="musicTrack">The music</param>
		/// <param name="onCompleted">callback</param>
		/// <returns></returns>
	    public abstract IEnumerator SwitchFavMode(MusicTrackFavoriteStateEnum newFavMode,
													MusicTrack musicTrack,
													Action<SwitchFavoriteResult> onCompleted);
		
		/// <summary>
		/// Set the loop mode on a track
		/// </summary>
		/// <param name="newLoopMode">True if loop, false either</param>
		/// <param name="onCompleted">callback</param>
		/// <returns></returns>
	    public abstract IEnumerator SwitchLoopMode(bool newLoopMode, Action<SwitchLoopResult> onCompleted);
		
		/// <summary>
		/// Set the chained mode on a track
		/// </summary>
		/// <param name="newChainedMode">Continue the playlist if true, false either</param>
		/// <param name="onCompleted">callback</param>
		/// <returns></returns>
	    public abstract IEnumerator SwitchChainedMode(bool newChainedMode, Action<SwitchChainedResult> onCompleted);

		/// <summary>
		/// Skip the music
		/// </summary>
		/// <param name="onCompleted">callback</param>
		/// <returns></returns>
	    public abstract IEnumerator SetNextTrack(Action<NextTrackResult> onCompleted);

		/// <summary>
		/// Back the music
		/// </summary>
		/// <param name="onCompleted">callback</param>
		/// <returns></returns>
	    public abstract IEnumerator SetPreviousTrack(Action<PreviousTrackResult> onCompleted);

		/// <summary>
		/// Send the current favorite mode 
		/// </summary>
	    public abstract void GetFavoriteStatus();

		/// <summary>
		/// Update the current track
		/// </summary>
	    public abstract void UpdateMusicCandidateForHistoricalStorage();

        /// <summary>
        /// Load a playlist in memory
        /// </summary>
        /// <param name="playlistUsedName">Name of the playlist we want to load firstly. Can be null if its a track from explorer</param>
        /// <param name="musicFilename">Filename of the music we want to prioritize in the playlist</param>
        /// <param name="onCompleted">callback</param>
        /// <returns></returns>
	    public abstract IEnumerator LoadPlaylist(string playlistUsedName, string musicFilename, Action<LoadPlaylistResult> onCompleted);

		/// <summary>
		/// Load a playlist in memory from a track
		/// </summary>
		/// <param name="filePath">Filename of the music we want to prioritize in the playlist</param>
		/// <param name="onCompleted">callback</param>
		/// <returns></returns>
		public abstract IEnumerator LoadPlaylistFromTrack(string filePath, Action<LoadPlaylistResult> onCompleted);

		/// <summary>
		/// Load a playlist in memory from a folder
		/// </summary>
		/// <param name="folderPath">Path of the folder to load</param>
		/// <param name="onCompleted">callback</param>
		/// <returns></returns>
		public abstract IEnumerator LoadPlaylistFromFolder(string folderPath, Action<LoadPlaylistResult> onCompleted);

		/// <summary>
		/// Update the time position of the music
		/// </summary>
		public abstract void UpdateCurrentMusicTimePosition();

		/// <summary>
		/// Stop the player.
		/// </summary>
		public abstract void StopMusic();

		/// <summary>
		/// Add to category
		/// </summary>
		/// <param name="name">name of the category.</param>
		/// <param name="modelsContainer">track to add</param>
		/// <param name="onCompleted">callback</param>
		/// <returns></returns>
		public abstract IEnumerator AddToShortcuts(string name, ModelsContainer modelsContainer, Action<AddToShortcutsResult> onCompleted);

		/// <summary>
		/// Remove from category
		/// </summary>
		/// <param name="shortcutId">id of the shortcut to remove</param>
		/// <param name="onCompleted">callback</param>
		/// <returns></returns>
		public abstract IEnumerator RemoveFromShortcuts(Guid shortcutId, Action<RemoveFromShortcutsResult> onCompleted);

		/// <summary>
		/// Remove all from category
		/// </summary>
		/// <param name="onCompleted">callback</param>
		/// <returns></returns>
		public abstract IEnumerator RemoveAllShortcuts(Action<RemoveAllShortcutsResult> onCompleted);
	}
}

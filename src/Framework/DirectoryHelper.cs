/*
 * Coroutine helpers that run Directory listings inside a ThreadedMethod and report the resulting
 * arrays through callbacks, plus two music scans built on them. The scans chain listings with
 * yield return StartCoroutine on RootController and read the arrays the callbacks stored in
 * locals. They pass each path that AbstractPathHelper accepts as music to onMusicFound.
 */
using Assets.Scripts.Controllers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts.Helpers;
using Assets.Scripts.Helpers.PathHelpers;
using UnityEngine;

namespace Assets.Scripts.Framework
{
	public static class DirectoryHelper
	{
		/// <summary>
		/// Visits every folder under folderPath once in random order, reporting each folder's valid
		/// music files in random order before picking the next folder. Subfolders join the pool as
		/// their parent is visited, so the tree is discovered while it is walked.
		/// </summary>
		public static IEnumerator GetMusicsInFolderRandomly(string folderPath, Action<string> onMusicFound)
		{
			List<string> foldersPool = new List<string>();
			foldersPool.Add(folderPath);
			string[] listFolder = new string[0];
			yield return RootController.Instance.StartCoroutine(DirectoryHelper.GetDirectoriesThreaded(folderPath, p => { listFolder = p; }));
			if (listFolder != null)
				foldersPool.AddRange(listFolder);

			while (foldersPool.Any())
			{
				int randomIndex = UnityEngine.Random.Range(0, foldersPool.Count);
				string folderRandom = foldersPool[randomIndex];
				foldersPool.RemoveAt(randomIndex);
				// The root's subfolders were added above; listing them again would queue them
				// twice.
				if (folderRandom != folderPath)
				{
					string[] listFolderRandom = new string[0];
					yield return RootController.Instance.StartCoroutine(DirectoryHelper.GetDirectoriesThreaded(folderRandom, p => { listFolderRandom = p; }));
					if (listFolderRandom != null)
						foldersPool.AddRange(listFolderRandom);
				}

				List<string> files = new List<string>();
				yield return RootController.Instance.StartCoroutine(DirectoryHelper.GetFileThreaded(folderRandom, p => { files = p.ToList(); }));

				AbstractPathHelper pathHelper = AbstractPathHelper.Create();
				int index = 0;
				string file = String.Empty;
				while (files.Any())
				{
					// Drawing a random index and removing it afterwards reports each file once
					// without shuffling the list.
					index = UnityEngine.Random.Range(0, files.Count);
					file = files[index];
					if (pathHelper.IsValidMusic(file))
					{
						if (onMusicFound != null)
							onMusicFound(file);
					}

					files.RemoveAt(index);
				}
			}
		}

		/// <summary>
		/// Walks the tree depth first, reporting a folder's valid music in natural sort order
		/// before its subfolders. Example: root holds A and B, and A holds A1; the pool goes
		/// [root], [A, B], [A1, B], [B], giving the order root, A, A1, B.
		/// </summary>
		public static IEnumerator GetMusicsInFolder(string folderPath, Action<string> onMusicFound)
		{
			AbstractPathHelper pathHelper = AbstractPathHelper.Create();

			List<string> foldersPool = new List<string>();
			foldersPool.Add(folderPath);

			while (foldersPool.Any())
			{
				string folderTarget = foldersPool[0];
				foldersPool.RemoveAt(0);

				List<string> foldersFound = new List<string>();
				yield return RootController.Instance.StartCoroutine(DirectoryHelper.GetDirectoriesThreaded(folderTarget, p => { foldersFound = p.ToList(); }));
				// Putting the new subfolders ahead of the remaining pool is what makes the walk
				// depth first rather than breadth first.
				if (foldersPool != null)
					foldersFound.AddRange(foldersPool);
				foldersPool = foldersFound;

				string[] files = new string[0];
				yield return RootController.Instance.StartCoroutine(DirectoryHelper.GetFileThreaded(folderTarget, p => { files = p; }));

				files = NaturalComparer.Sort(files);
				
				if (files.Any())
				{
					foreach (var file in files)
					{
						if (pathHelper.IsValidMusic(file))
						{
							if (onMusicFound != null)
								onMusicFound(file);
						}
					}
				}
			}
		}
		/// <summary>
		/// The callback runs inside the ThreadedMethod delegate; on failure the exception is logged
		/// and the callback gets the empty array, so an unreadable path reads as having no
		/// subfolders.
		/// </summary>
		public static IEnumerator GetDirectoriesThreaded(string path, System.Action<string[]> onResult)
		{
			string[] listFolders = new string[0];
			var threadedMethod = new ThreadedMethod(
				() =>
				{
					try
					{
						listFolders = Directory.GetDirectories(path);
						if (onResult != null)
							onResult(listFolders);
					}
					catch (Exception ex)
					{
						Debug.Log(ex);
						if (onResult != null)
							onResult(listFolders);
					}
				});
			// Steps WaitThreadOver by hand, yielding null on each step, so this coroutine ends
			// only when that enumerator does.
			IEnumerator get = threadedMethod.WaitThreadOver();
			while (get.MoveNext())
				yield return null;
		}

		/// <summary>
		/// Passes searchPattern and searchOption to Directory.GetDirectories, so AllDirectories
		/// returns the whole subtree in one call.
		/// </summary>
		public static IEnumerator GetDirectoriesThreaded(string path, string searchPattern, System.IO.SearchOption searchOption, System.Action<string[]> onResult)
		{
			string[] listFolders = new string[0];
			var threadedMethod = new ThreadedMethod(
				() =>
				{
					try
					{
						listFolders = Directory.GetDirectories(path, searchPattern, searchOption);
						if (onResult != null)
							onResult(listFolders);
					}
					catch (Exception ex)
					{
						Debug.Log(ex);
						if (onResult != null)
							onResult(listFolders);
					}
				});
			IEnumerator get = threadedMethod.WaitThreadOver();
			while (get.MoveNext())
				yield return null;
		}

		/// <summary>
		/// Lists only the files directly in path; failures are logged and reported as an empty
		/// array, as for the directory listings.
		/// </summary>
		public static IEnumerator GetFileThreaded(string path, Action<string[]> onResult)
		{
			string[] listFiles = new string[0];
			var threadedMethod = new ThreadedMethod(
				() =>
				{
					try
					{
						listFiles = Directory.GetFiles(path);
						if (onResult != null)
							onResult(listFiles);
					}
					catch (Exception ex)
					{
						Debug.Log(ex);
						if (onResult != null)
							onResult(listFiles);
					}
				});
			IEnumerator get = threadedMethod.WaitThreadOver();
			while (get.MoveNext())
				yield return null;
		}


		/// <summary>
		/// Directory.GetFiles with a pattern alone searches the top directory only.
		/// </summary>
		public static IEnumerator GetFileThreaded(string path, string searchPattern, Action<string[]> onResult)
		{
			string[] listFiles = new string[0];
			var threadedMethod = new ThreadedMethod(
				() =>
				{
					try
					{
						listFiles = Directory.GetFiles(path, searchPattern);
						if (onResult != null)
							onResult(listFiles);
					}
					catch (Exception ex)
					{
						Debug.Log(ex);
						if (onResult != null)
							onResult(listFiles);
					}
				});
			IEnumerator get = threadedMethod.WaitThreadOver();
			while (get.MoveNext())
				yield return null;
		}

		public static IEnumerator GetFileThreaded(string path, string searchPattern, SearchOption searchOption, Action<string[]> onResult)
		{
			string[] listFiles = new string[0];
			var threadedMethod = new ThreadedMethod(
				() =>
				{
					try
					{
						listFiles = Directory.GetFiles(path, searchPattern, searchOption);
						if (onResult != null)
							onResult(listFiles);
					}
					catch (Exception ex)
					{
						Debug.Log(ex);
						if (onResult != null)
							onResult(listFiles);
					}
				});
			IEnumerator get = threadedMethod.WaitThreadOver();
			while (get.MoveNext())
				yield return null;
		}

	}
}

/*
 * Mirrors Unity's console logging and also appends each message to log.txt, but only while
 * IsDebugBuild is true; otherwise every method returns at once. Each public method calls the
 * matching UnityEngine.Debug method, then passes the message text and optional context to Write.
 * Write shares one lazily opened writer under a lock, so calls from several threads do not
 * interleave their lines.
 */
using System;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Debug
{
	public static bool IsDebugBuild = false;
	
	private static readonly object Lock = new object();

	private static StreamWriter _writer = null;
	
	public static void Log(object message)
	{
		if (IsDebugBuild)
		{
			UnityEngine.Debug.Log(message);
			Write(Convert.ToString(message));
		}
	}

	public static void Log(object message, Object context)
	{
		if (IsDebugBuild)
		{
			UnityEngine.Debug.Log(message, context);
			Write(Convert.ToString(message), context);
		}
	}

	public static void LogError(object message)
	{
		if (IsDebugBuild)
		{
			UnityEngine.Debug.LogError(message);
			Write(Convert.ToString(message));
		}
	}

	public static void LogError(object message, Object context)
	{
		if (IsDebugBuild)
		{
			UnityEngine.Debug.LogError(message, context);
			Write(Convert.ToString(message), context);
		}
	}

	public static void LogWarning(object message)
	{
		if (IsDebugBuild)
		{
			UnityEngine.Debug.LogWarning(Convert.ToString(message));
			Write(Convert.ToString(message));
		}
	}

	public static void LogWarning(object message, Object context)
	{
		if (IsDebugBuild)
		{
			UnityEngine.Debug.LogWarning(Convert.ToString(message), context);
			Write(Convert.ToString(message), context);
		}
	}

	public static void LogException(Exception exception, Object context = null)
	{
		if (IsDebugBuild)
		{
			UnityEngine.Debug.LogException(exception, context);
			Write(exception.ToString(), context);
		}
	}

	private static void Write(string message, object context = null)
	{
		lock (Lock)
		{
			try
			{
				// The first write of a run deletes any earlier log.txt in the working directory;
				// if deleting or opening fails, the error is swallowed, _writer stays null, and
				// the next call retries.
				if (_writer == null)
				{
					File.Delete("log.txt");
					_writer = File.AppendText("log.txt");
				}
				_writer.WriteLine(string.Empty);
				_writer.WriteLine(message);
				if (context != null)
				{
					_writer.WriteLine(context.ToString());
				}
				_writer.Flush();
			}
			catch (Exception e)
			{
				//ignored
			}
		}
	}
}

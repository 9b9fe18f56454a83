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
			Write(message.ToString());
		}
	}

	public static void Log(object message, Object context)
	{
		if (IsDebugBuild)
		{
			UnityEngine.Debug.Log(message, context);
			Write(message.ToString(), context);
		}
	}

	public static void LogError(object message)
	{
		if (IsDebugBuild)
		{
			UnityEngine.Debug.LogError(message);
			Write(message.ToString());
		}
	}

	public static void LogError(object message, Object context)
	{
		if (IsDebugBuild)
		{
			UnityEngine.Debug.LogError(message, context);
			Write(message.ToString(), context);
		}
	}

	public static void LogWarning(object message)
	{
		if (IsDebugBuild)
		{
			UnityEngine.Debug.LogWarning(message.ToString());
			Write(message.ToString());
		}
	}

	public static void LogWarning(object message, Object context)
	{
		if (IsDebugBuild)
		{
			UnityEngine.Debug.LogWarning(message.ToString(), context);
			Write(message.ToString(), context);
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

/*
 * Converts objects to and from XML text with XmlSerializer. It keeps one serializer per type in a
 * shared dictionary, which every method fills under a lock before use. The string methods pass
 * through UTF-8 bytes in memory streams.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

namespace Assets.Scripts.Framework
{
	public static class XmlHelper
	{
		
		private static readonly object LockDict = new object();
		/// <summary>
		/// Filled on first use of a type. Entries are never removed, so each type's serializer is
		/// built once.
		/// </summary>
		private static readonly Dictionary<Type, XmlSerializer> Dict = new Dictionary<Type, XmlSerializer>();

		
		public static T Deserialize<T>(XmlReader reader)
		{
			if (reader == null)
			{
				return default(T);
			}
			
			// Only building the serializer is guarded. A failure there is logged and returns
			// default(T), while errors from deserializing reach the caller.
			try
			{
				lock (LockDict)
				{	
					if (!Dict.ContainsKey(typeof(T)))
					{
						Dict.Add(typeof(T), new XmlSerializer(typeof(T)));
					}
				}
			}
			catch (Exception ex)
			{
				Debug.LogException(ex);
				return default(T);
			}
			return (T)Dict[typeof (T)].Deserialize(reader);
		}

		public static object Deserialize(Type type, string text)
		{
			if (text == null)
			{
				return null;
			}

			lock (LockDict)
			{
				if (!Dict.ContainsKey(type))
				{
					Dict.Add(type, new XmlSerializer(type));
				}
			}

			var bytes = Encoding.UTF8.GetBytes(text);
			using (MemoryStream ms = new MemoryStream(bytes))
			{
				// DTDs are ignored and no resolver is set, so DTD references in the text are not
				// fetched.
				var settings = new XmlReaderSettings
				{
					DtdProcessing = DtdProcessing.Ignore,
					XmlResolver = null
				};
				using (XmlReader xr = XmlReader.Create(ms, settings))
				{
					return Dict[type].Deserialize(xr);
				}
			}
		}

		public static T Deserialize<T>(string text)
		{
			var res = Deserialize(typeof (T), text);
			// A null result, for example from null text, becomes default(T). For T = int the
			// caller gets 0 instead of the cast of null throwing.
			if (res == null)
			{
				res = default(T);
			}
			return (T)res;
		}

		public static string Serialize(object obj)
		{
			if (obj == null)
			{
				return null;
			}

			lock (LockDict)
			{
				if (!Dict.ContainsKey(obj.GetType()))
				{
					Dict.Add(obj.GetType(), new XmlSerializer(obj.GetType()));
				}
			}

			using (MemoryStream ms = new MemoryStream())
			{
				Dict[obj.GetType()].Serialize(ms, obj);
				var bytes = ms.ToArray();
				return Encoding.UTF8.GetString(bytes, 0, bytes.Length);
			}
		}

	}
}

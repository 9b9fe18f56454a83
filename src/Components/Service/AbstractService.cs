/*
 * Serves reflection-dispatched HTTP API calls from a Unity MonoBehaviour. Init records each public
 * method named On whose first parameter type name ends in Request, then starts the HTTP server
 * with OnMessage as its handler. OnMessage maps the URL path to a handler, turns the JSON body
 * into the request object, invokes the handler and encodes its result. Coroutines can be queued
 * under a lock from any thread, and they start only when StartCoroutinesInQueue runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using Assets.Scripts.Framework;
using Assets.Scripts.Framework.HttpServer;
using JsonFx.Json;
using UnityEngine;
using Object = System.Object;
using Thread = System.Threading.Thread;
using WaitHandle = System.Threading.WaitHandle;

namespace Assets.Scripts.Components.Service
{
  /// <summary>
  /// Response returned from OnMessage: raw body bytes plus a header collection that callers fill in
  /// place.
  /// </summary>
  public class HttpResult
  {
    public byte[] Data { get; set; }
    public WebHeaderCollection Headers { get; private set; }

    public HttpResult()
    {
      Headers = new WebHeaderCollection();
    }
  }

  abstract class AbstractService : MonoBehaviour
  {
    private HttpServer _httpServer;
    private Queue<IEnumerator> _coroutineQueue;
    private readonly object _lockCoroutineQueue = new object();
    /// <summary>
    /// Request type name to handler, for example "SearchRequest" to On(SearchRequest); only the
    /// first overload found per name is kept.
    /// </summary>
    private readonly Dictionary<string, MethodInfo> _invoke = new Dictionary<string, MethodInfo>();

    protected AbstractService()
    {
    }

    protected IEnumerator Init()
    {
      MethodInfo[] methodInfos = GetType().GetMethods();
      foreach (MethodInfo methodInfo in methodInfos)
      {
        //Is message handler ?
        if (methodInfo.Name != "On")
          continue;

        ParameterInfo parameterInfo = methodInfo.GetParameters().FirstOrDefault();

        //First parameter exist ?
        if (parameterInfo == null)
          continue;

        //First parameter ends with "Request" ?
        if (!parameterInfo.ParameterType.Name.EndsWith("Request"))
          continue;

        //Already defined (overload) ?
        if (_invoke.ContainsKey(parameterInfo.ParameterType.Name))
          continue;

        _invoke.Add(parameterInfo.ParameterType.Name, methodInfo);
      }

      _httpServer = new HttpServer();
      yield return StartCoroutine(_httpServer.Start(OnMessage).WaitThreadOver());
    }

    /// <summary>
    /// Strips the leading slash and appends Request, so "/Search" looks up "SearchRequest"; the
    /// ordinal key match makes this case-sensitive. An unknown name raises HttpException 404.
    /// </summary>
    protected virtual HttpResult OnMessage(Uri uri, string data)
    {
      //If message format is /request we are interested only by request
      string messageType = uri.LocalPath.Substring(1) + "Request";

      if (!_invoke.ContainsKey(messageType))
        throw new HttpException(404, "API call not found");

      MethodInfo methodInfo = _invoke[messageType];

      //Deserialize json data to the final request object by using the request message type
      var jsonReaderSettings = new JsonReaderSettings();
      jsonReaderSettings.TypeHintName = "__type";
      var jsonReader = new JsonReader(data, jsonReaderSettings);
      // The body is read as the handler's first parameter type, with "__type" naming concrete
      // types.
      Object request = jsonReader.Deserialize(methodInfo.GetParameters().First().ParameterType);

      //Invoker
      Object res = methodInfo.Invoke(this, new object[] { request });

      if(res == null)
        return null;

      //If the object returned is an array, presume that it is binary data
      if (res is byte[])
        return new HttpResult{ Data = res as byte[] };
      if (res is HttpResult)
        return res as HttpResult;

      //Serialize answer message in json format
      var jsonWriterSettings = new JsonWriterSettings();
      jsonWriterSettings.TypeHintName = "__type";
      StringBuilder stringBuilder = new StringBuilder();
      var jsonWriter = new JsonWriter(stringBuilder, jsonWriterSettings);
      jsonWriter.Write(res);

      return new HttpResult { Data = System.Text.Encoding.UTF8.GetBytes(stringBuilder.ToString()) };
    }

    public void AddCoroutine(IEnumerator coroutine)
    {
      lock (_lockCoroutineQueue)
      {
        if (_coroutineQueue == null)
          _coroutineQueue = new Queue<IEnumerator>();
        _coroutineQueue.Enqueue(coroutine);
      }
    }

    /// <summary>
    /// Drains the whole queue under the lock, starting each coroutine in the order it was added.
    /// </summary>
    protected void StartCoroutinesInQueue()
    {
      lock (_lockCoroutineQueue)
      {
        if (_coroutineQueue == null || _coroutineQueue.Count <= 0)
          return;

        while (_coroutineQueue.Count > 0)
        {
          IEnumerator enumerator = _coroutineQueue.Dequeue();
          StartCoroutine(enumerator);
        }
      }
    }

    /// <summary>
    /// Blocks the calling thread until a later StartCoroutinesInQueue call has started the action
    /// and it has finished.
    /// </summary>
    protected void StartCoroutineAndWait(IEnumerator action)
    {
      using (var evt = new System.Threading.AutoResetEvent(false))
      {
        AddCoroutine(RunAction(evt, action));
        evt.WaitOne();
      }
    }

    /// <summary>
    /// Signals the waiter in finally, so it is released even when the action throws.
    /// </summary>
    IEnumerator RunAction(System.Threading.AutoResetEvent evt, IEnumerator action)
    {
      try
      {
        yield return StartCoroutine(action);
      }
      finally
      {
        evt.Set();
      }
    }
  }
}

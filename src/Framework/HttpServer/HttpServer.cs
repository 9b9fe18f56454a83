/*
 * Serves HTTP on port 8991 for any host name, passing each request's URL and body text to the
 * callback given to Start and sending back the headers and bytes it returns. Start only builds the
 * ThreadedMethod that sets up the listener; Receive then handles each request and re-arms itself
 * for the next one.
 */
using System;
using System.IO;
using Assets.Scripts.Components.Service;
using Assets.Scripts.Helpers;
using UnityEngine;
using System.Net;

namespace Assets.Scripts.Framework.HttpServer
{
	public class HttpServer
	{
		private HttpListener _httpListener;

		private Func<Uri, string, HttpResult> _onMessage;

		public HttpServer()
		{

		}
			
		public ThreadedMethod Start(Func<Uri, string, HttpResult> onMessage)
		{
			_onMessage = onMessage;

			ThreadedMethod result = new ThreadedMethod(() =>
			 {
				 try
				 {
					 // A listener from an earlier Start is closed before the new one is created;
					 // setup errors are swallowed without logging.
					 if (_httpListener != null)
					 {
						 Stop();
					 }
					 _httpListener = new HttpListener();
					 string[] routes = GetListenedRoutes();
					 foreach (string route in routes)
					 {
						 _httpListener.Prefixes.Add(route);
					 }
					 _httpListener.AuthenticationSchemes = AuthenticationSchemes.Anonymous;
					 _httpListener.Start();
					 _httpListener.BeginGetContext(Receive, _httpListener);
				 }
				 catch(Exception)
				 {
				 }
			 });

			return result;
		}

		public void Stop()
		{
			_httpListener.Close();
		}

		private void Receive(IAsyncResult asyncResult)
		{
			HttpListener listener = (HttpListener)asyncResult.AsyncState;
			// A callback completed by closing the listener arrives after listening has stopped and
			// is dropped here.
			if (!listener.IsListening) return;
			HttpListenerContext context = listener.EndGetContext(asyncResult);
			// Asking for the next request before handling this one lets the listener accept
			// further requests while this handler runs.
			listener.BeginGetContext(Receive, listener);
			string body = new StreamReader(context.Request.InputStream, context.Request.ContentEncoding).ReadToEnd();
			try
			{
				HttpResult result = null;
				if (_onMessage != null) result = _onMessage(context.Request.Url, body);
				// With no result or no data, the response closes with the default 200 status and
				// an empty body.
				if (result != null && result.Data != null)
				{
					context.Response.Headers = result.Headers;
					context.Response.ContentLength64 = result.Data.Length;
					context.Response.OutputStream.Write(result.Data, 0, result.Data.Length);
				}
			}
			catch (HttpException e)
			{
				context.Response.StatusCode = e.ErrorCode;
				context.Response.StatusDescription = e.Message;
				context.Response.Close();
			}
			catch (Exception e)
			{
				context.Response.StatusCode = 500;
				context.Response.StatusDescription = e.Message;
				context.Response.Close();
			}
			finally
			{
				context.Response.Close();
			}
		}

		private string[] GetListenedRoutes()
		{
			return new string[] {"http://*:8991/"};
		}
	}
}

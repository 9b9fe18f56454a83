/*
 * Exception carrying an HTTP status code, which HttpServer.Receive sends as the response status.
 */
using System;

namespace Assets.Scripts.Framework.HttpServer
{
	public class HttpException : Exception
	{
		public int ErrorCode { get; private set; }

		public HttpException(int errorCode, string message) : base(message)
		{
			ErrorCode = errorCode;
		}
	}
}

/*
 * An exception that holds one runtime object in Handle. Its public constructor passes the message
 * and inner exception to Exception and keeps the status and response in properties with private
 * setters. The internal constructor sets neither, which leaves Status at Success (0) and Response
 * null.
 */
using System;

using App.Enumerating;
using IxdaRen.GoodOldSockets.Internal;

namespace IxdaRen.System.Net
{
	public class WebException : 
									Exception,
		IWrappedObject,
		IProxyMarker
	{
		internal Object Handle;

		internal WebException()
		{
		}

		/// <summary>
		/// Keeps the message, inner exception, status and response it is given.
		/// </summary>
		public WebException(String message, Exception innerException, WebExceptionStatus status, WebResponse response) : base(message, innerException)
		{
			Status = status;
			Response = response;
		}

		public WebExceptionStatus Status { get; private set; }
		public WebResponse Response { get; private set; }

		void IWrappedObject.SetHandle(Object value) { Handle = value; }
		Object IWrappedObject.GetHandle() { return Handle; }
	}
}

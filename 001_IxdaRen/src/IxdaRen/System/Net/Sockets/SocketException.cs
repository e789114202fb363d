using System;

using App.Enumerating;
using IxdaRen.GoodOldSockets.Internal;

namespace IxdaRen.System.Net.Sockets
{
	public class SocketException : 
									Exception,
		IWrappedObject,
		IProxyMarker
	{
		internal Object Handle;

		internal SocketException()
		{
		}

		/// <summary>
		/// Keeps the error code of the runtime exception it stands for.
		/// </summary>
		public SocketException(Int32 /* Int32 */ errorCode)
		{
			ErrorCode = errorCode;
		}

		public Int32 /* Int32 */ ErrorCode { get; private set; }

		void IWrappedObject.SetHandle(Object value) { Handle = value; }
		Object IWrappedObject.GetHandle() { return Handle; }
	}
}

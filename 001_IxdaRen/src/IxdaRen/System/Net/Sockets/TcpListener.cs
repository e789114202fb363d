/*
 * Holds one runtime object in Handle, set and read through the explicit IWrappedObject members;
 * the internal constructor keeps creation inside this assembly.
 */
using System;

using App.Enumerating;
using IxdaRen.GoodOldSockets.Internal;

namespace IxdaRen.System.Net.Sockets
{
	public class TcpListener : 
		IWrappedObject,
		IProxyMarker
	{
		internal Object Handle;

		internal TcpListener()
		{
		}

		void IWrappedObject.SetHandle(Object value) { Handle = value; }
		Object IWrappedObject.GetHandle() { return Handle; }
	}
}

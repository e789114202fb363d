/*
 * Keeps one runtime object in Handle through the explicit IWrappedObject members; only this
 * assembly can call the internal constructor.
 */
using System;

using App.Enumerating;
using IxdaRen.GoodOldSockets.Internal;

namespace IxdaRen.System.Net.Sockets
{
	public class UdpClient : 
		IWrappedObject,
		IProxyMarker
	{
		internal Object Handle;

		internal UdpClient()
		{
		}

		void IWrappedObject.SetHandle(Object value) { Handle = value; }
		Object IWrappedObject.GetHandle() { return Handle; }
	}
}

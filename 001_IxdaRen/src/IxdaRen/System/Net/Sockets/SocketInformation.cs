/*
 * A value type with one runtime object in Handle; setting it through IWrappedObject changes only
 * the boxed copy.
 */
using System;

using App.Enumerating;
using IxdaRen.GoodOldSockets.Internal;

namespace IxdaRen.System.Net.Sockets
{
	public struct SocketInformation : 
		IWrappedObject,
		IProxyMarker
	{
		internal Object Handle;

		void IWrappedObject.SetHandle(Object value) { Handle = value; }
		Object IWrappedObject.GetHandle() { return Handle; }
	}
}

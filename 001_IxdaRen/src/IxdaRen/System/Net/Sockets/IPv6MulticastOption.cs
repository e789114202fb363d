/*
 * Holds one runtime object in Handle through the explicit IWrappedObject members; the internal
 * constructor keeps creation inside this assembly.
 */
using System;

using App.Enumerating;
using IxdaRen.GoodOldSockets.Internal;

namespace IxdaRen.System.Net.Sockets
{
	public class IPv6MulticastOption : 
		IWrappedObject,
		IProxyMarker
	{
		internal Object Handle;

		internal IPv6MulticastOption()
		{
		}

		void IWrappedObject.SetHandle(Object value) { Handle = value; }
		Object IWrappedObject.GetHandle() { return Handle; }
	}
}

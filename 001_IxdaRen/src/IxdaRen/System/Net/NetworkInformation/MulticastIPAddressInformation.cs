/*
 * Keeps one runtime object in Handle, written and read only via the explicit IWrappedObject
 * members; the internal constructor keeps creation inside this assembly.
 */
using System;

using App.Enumerating;
using IxdaRen.GoodOldSockets.Internal;

namespace IxdaRen.System.Net.NetworkInformation
{
	public class MulticastIPAddressInformation : 
		IWrappedObject,
		IProxyMarker
	{
		internal Object Handle;

		internal MulticastIPAddressInformation()
		{
		}

		void IWrappedObject.SetHandle(Object value) { Handle = value; }
		Object IWrappedObject.GetHandle() { return Handle; }
	}
}

/*
 * Holds an underlying object in Handle. The internal constructor leaves it null until SetHandle
 * assigns it.
 */
using System;

using App.Enumerating;
using IxdaRen.GoodOldSockets.Internal;

namespace IxdaRen.System.Net.NetworkInformation
{
	public class IPAddressInformation : 
		IWrappedObject,
		IProxyMarker
	{
		internal Object Handle;

		internal IPAddressInformation()
		{
		}

		void IWrappedObject.SetHandle(Object value) { Handle = value; }
		Object IWrappedObject.GetHandle() { return Handle; }
	}
}

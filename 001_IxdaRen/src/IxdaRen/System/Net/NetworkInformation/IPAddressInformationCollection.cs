/*
 * Holds one runtime object in Handle, set and read only through the explicit IWrappedObject
 * members; the internal constructor keeps creation inside this assembly.
 */
using System;

using App.Enumerating;
using IxdaRen.GoodOldSockets.Internal;

namespace IxdaRen.System.Net.NetworkInformation
{
	public class IPAddressInformationCollection : 
		IWrappedObject,
		IProxyMarker
	{
		internal Object Handle;

		internal IPAddressInformationCollection()
		{
		}

		void IWrappedObject.SetHandle(Object value) { Handle = value; }
		Object IWrappedObject.GetHandle() { return Handle; }
	}
}

/*
 * Holds an underlying object in Handle, which stays null after the internal constructor until
 * SetHandle or a collection's CopyTo assigns it.
 */
using System;

using App.Enumerating;
using IxdaRen.GoodOldSockets.Internal;

namespace IxdaRen.System.Net.NetworkInformation
{
	public class GatewayIPAddressInformation : 
		IWrappedObject,
		IProxyMarker
	{
		internal Object Handle;

		internal GatewayIPAddressInformation()
		{
		}

		void IWrappedObject.SetHandle(Object value) { Handle = value; }
		Object IWrappedObject.GetHandle() { return Handle; }
	}
}

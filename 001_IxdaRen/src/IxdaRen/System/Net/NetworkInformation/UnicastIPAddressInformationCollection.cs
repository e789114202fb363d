/*
 * Keeps one runtime object in Handle, written and read via the explicit IWrappedObject members;
 * the internal constructor leaves creation to this assembly alone.
 */
using System;

using App.Enumerating;
using IxdaRen.GoodOldSockets.Internal;

namespace IxdaRen.System.Net.NetworkInformation
{
	public class UnicastIPAddressInformationCollection : 
		IWrappedObject,
		IProxyMarker
	{
		internal Object Handle;

		internal UnicastIPAddressInformationCollection()
		{
		}

		void IWrappedObject.SetHandle(Object value) { Handle = value; }
		Object IWrappedObject.GetHandle() { return Handle; }
	}
}

/*
 * A value type with one runtime object in Handle; SetHandle called through IWrappedObject changes
 * the boxed copy, not the original variable.
 */
using System;

using App.Enumerating;
using IxdaRen.GoodOldSockets.Internal;

namespace IxdaRen.System.Net.Sockets
{
	public struct IPPacketInformation : 
		IWrappedObject,
		IProxyMarker
	{
		internal Object Handle;

		void IWrappedObject.SetHandle(Object value) { Handle = value; }
		Object IWrappedObject.GetHandle() { return Handle; }
	}
}

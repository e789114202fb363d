/*
 * Keeps one runtime object in Handle, reachable only through the explicit IWrappedObject members;
 * its internal constructor limits creation to this assembly.
 */
using System;

using App.Enumerating;
using IxdaRen.GoodOldSockets.Internal;

namespace IxdaRen.System.Net.NetworkInformation
{
	public class IPInterfaceProperties : 
		IWrappedObject,
		IProxyMarker
	{
		internal Object Handle;

		internal IPInterfaceProperties()
		{
		}

		void IWrappedObject.SetHandle(Object value) { Handle = value; }
		Object IWrappedObject.GetHandle() { return Handle; }
	}
}

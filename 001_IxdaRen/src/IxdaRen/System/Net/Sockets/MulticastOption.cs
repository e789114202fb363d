/*
 * Holds one runtime object in Handle through the explicit IWrappedObject members; only code in
 * this assembly can call the internal constructor.
 */
using System;

using App.Enumerating;
using IxdaRen.GoodOldSockets.Internal;

namespace IxdaRen.System.Net.Sockets
{
	public class MulticastOption : 
		IWrappedObject,
		IProxyMarker
	{
		internal Object Handle;

		internal MulticastOption()
		{
		}

		void IWrappedObject.SetHandle(Object value) { Handle = value; }
		Object IWrappedObject.GetHandle() { return Handle; }
	}
}

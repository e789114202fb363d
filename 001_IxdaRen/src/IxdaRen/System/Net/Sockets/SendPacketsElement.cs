/*
 * Holds one runtime object in Handle through the explicit IWrappedObject members; the internal
 * constructor leaves creation to code in this assembly.
 */
using System;

using App.Enumerating;
using IxdaRen.GoodOldSockets.Internal;

namespace IxdaRen.System.Net.Sockets
{
	public class SendPacketsElement : 
		IWrappedObject,
		IProxyMarker
	{
		internal Object Handle;

		internal SendPacketsElement()
		{
		}

		void IWrappedObject.SetHandle(Object value) { Handle = value; }
		Object IWrappedObject.GetHandle() { return Handle; }
	}
}

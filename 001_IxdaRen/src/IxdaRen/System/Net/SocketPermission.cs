/*
 * Keeps one runtime object in Handle, set and read through the explicit IWrappedObject members;
 * only this assembly can call the internal constructor.
 */
using System;

using App.Enumerating;
using IxdaRen.GoodOldSockets.Internal;

namespace IxdaRen.System.Net
{
	public class SocketPermission : 
		IWrappedObject,
		IProxyMarker
	{
		internal Object Handle;

		internal SocketPermission()
		{
		}

		void IWrappedObject.SetHandle(Object value) { Handle = value; }
		Object IWrappedObject.GetHandle() { return Handle; }
	}
}

/*
 * Keeps one runtime object in Handle, reached only through the explicit IWrappedObject members;
 * the internal constructor keeps creation inside this assembly.
 */
using System;

using App.Enumerating;
using IxdaRen.GoodOldSockets.Internal;

namespace IxdaRen.System.Net.NetworkInformation
{
	public class PhysicalAddress : 
		IWrappedObject,
		IProxyMarker
	{
		internal Object Handle;

		internal PhysicalAddress()
		{
		}

		void IWrappedObject.SetHandle(Object value) { Handle = value; }
		Object IWrappedObject.GetHandle() { return Handle; }
	}
}

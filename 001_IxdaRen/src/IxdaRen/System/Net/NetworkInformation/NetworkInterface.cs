using System;

using App.Enumerating;
using IxdaRen.GoodOldSockets.Internal;

namespace IxdaRen.System.Net.NetworkInformation
{
	public class NetworkInterface : 
		IWrappedObject,
		IProxyMarker
	{
		internal Object Handle;

		internal NetworkInterface()
		{
		}

		void IWrappedObject.A(Object value) { Handle = value; }
		Object IWrappedObject.A() { return Handle; }
	}
}

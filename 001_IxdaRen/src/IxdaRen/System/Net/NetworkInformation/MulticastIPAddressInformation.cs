using System;

using App.Enumerating;
using IxdaRen.GoodOldSockets.Internal;

namespace IxdaRen.System.Net.NetworkInformation
{
	public class MulticastIPAddressInformation : 
		IWrappedObject,
		IProxyMarker
	{
		internal Object Handle;

		internal MulticastIPAddressInformation()
		{
		}

		void IWrappedObject.A(Object value) { Handle = value; }
		Object IWrappedObject.A() { return Handle; }
	}
}

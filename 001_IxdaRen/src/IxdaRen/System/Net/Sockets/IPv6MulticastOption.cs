using System;

using App.Enumerating;
using IxdaRen.GoodOldSockets.Internal;

namespace IxdaRen.System.Net.Sockets
{
	public class IPv6MulticastOption : 
		IWrappedObject,
		IProxyMarker
	{
		internal Object Handle;

		internal IPv6MulticastOption()
		{
		}

		void IWrappedObject.A(Object value) { Handle = value; }
		Object IWrappedObject.A() { return Handle; }
	}
}

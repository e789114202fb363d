using System;

using App.Enumerating;
using IxdaRen.GoodOldSockets.Internal;

namespace IxdaRen.System.Net.Sockets
{
	public class LingerOption : 
		IWrappedObject,
		IProxyMarker
	{
		internal Object Handle;

		internal LingerOption()
		{
		}

		void IWrappedObject.A(Object value) { Handle = value; }
		Object IWrappedObject.A() { return Handle; }
	}
}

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

		void IWrappedObject.A(Object value) { Handle = value; }
		Object IWrappedObject.A() { return Handle; }
	}
}

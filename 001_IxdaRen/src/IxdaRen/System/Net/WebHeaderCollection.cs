using System;

using App.Enumerating;
using IxdaRen.GoodOldSockets.Internal;

namespace IxdaRen.System.Net
{
	public class WebHeaderCollection : 
		IWrappedObject,
		IProxyMarker
	{
		internal Object Handle;

		internal WebHeaderCollection()
		{
		}

		void IWrappedObject.A(Object value) { Handle = value; }
		Object IWrappedObject.A() { return Handle; }
	}
}

/*
 * Holds an underlying object in Handle. The internal constructor leaves it null until SetHandle or
 * a subclass such as IPEndPoint assigns it.
 */
using System;

using App.Enumerating;
using IxdaRen.GoodOldSockets.Internal;

namespace IxdaRen.System.Net
{
	public class EndPoint : 
		IWrappedObject,
		IProxyMarker
	{
		internal Object Handle;

		internal EndPoint()
		{
		}
		
		void IWrappedObject.SetHandle(Object value) { Handle = value; }
		Object IWrappedObject.GetHandle() { return Handle; }
	}
}

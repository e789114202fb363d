/*
 * Wraps an underlying object created by a cached parameterless constructor. A reflection failure
 * is unwrapped, offered to ExceptionTranslator, then rethrown.
 */
using System;

using App.Enumerating;
using IxdaRen.GoodOldSockets.Internal;

namespace IxdaRen.System.Net
{
	public class IPHostEntry : 
		IWrappedObject,
		IProxyMarker
	{
		internal Object Handle;
		
		public IPHostEntry()
		{
			object[] args = {
			};
			try {
				Handle = TypeFactory.ConstructorCache[36].Invoke(args);
			}
			catch (global::System.Reflection.TargetInvocationException e) {
				var inner = e.InnerException;
				ExceptionTranslator.TranslateAndThrow(inner);
				throw inner;
			}
		}

		void IWrappedObject.SetHandle(Object value) { Handle = value; }
		Object IWrappedObject.GetHandle() { return Handle; }
	}
}

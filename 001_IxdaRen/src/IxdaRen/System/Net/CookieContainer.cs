/*
 * Wraps an underlying object built through a cached parameterless constructor. A
 * TargetInvocationException from that call is unwrapped, offered to ExceptionTranslator, and its
 * inner exception is rethrown if no translation applies.
 */
using System;
using App.Enumerating;
using IxdaRen.GoodOldSockets.Internal;

namespace IxdaRen.System.Net
{
	public class CookieContainer : 					
		IWrappedObject,
		IProxyMarker
	{
		internal                             Object Handle;

		public CookieContainer()
		{
			object[] args = {
			};
			try {
				Handle = TypeFactory.ConstructorCache[40].Invoke(args);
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

/*
 * Wraps an underlying endpoint stored in the Handle field inherited from EndPoint. Construction,
 * Address and Port go through cached reflection members, with failures unwrapped and translated.
 * Address returns a fresh IPAddress wrapper on every read.
 */
using System;

using App.Enumerating;
using IxdaRen.GoodOldSockets.Internal;

namespace IxdaRen.System.Net
{
	public class IPEndPoint : 
									EndPoint,
		IWrappedObject,
		IProxyMarker
	{
		/// <summary>
		/// address must be non-null, because its Handle is read directly while building the
		/// argument array. The port is passed as given, and MaxPort and MinPort are not consulted
		/// here.
		/// </summary>
		public IPEndPoint(IPAddress address,
		                  Int32 /* Int32 */ port): base()
		{
			object[] args = { 
                               address.Handle, 
                               port, 
                           };
			try {
				Handle = TypeFactory.ConstructorCache[34].Invoke(args);
			}
			catch (global::System.Reflection.TargetInvocationException e) {
				var inner = e.InnerException;
				ExceptionTranslator.TranslateAndThrow(inner);
				throw inner;
			}
		}

		internal IPEndPoint() : base()
		{
		}

		public const Int32 /* Int32 */ MaxPort = 65535;
		public const Int32 /* Int32 */ MinPort = 0;
		
		void IWrappedObject.SetHandle(Object value) { Handle = value; }
		Object IWrappedObject.GetHandle() { return Handle; }

		public IPAddress Address { get {
			object[] args = null;
			object result;
			try {
				result = TypeFactory.MethodCache[308].Invoke(Handle, args);
			}
			catch (global::System.Reflection.TargetInvocationException e) {
				var inner = e.InnerException;
				ExceptionTranslator.TranslateAndThrow(inner);
				throw inner;
			}

			// Each non-null result is wrapped in a new IPAddress, so repeated reads give distinct
			// wrappers that still compare equal through their handles.
			if (result != null)
			{
				var proxifiedResult = new IxdaRen.System.Net.IPAddress();
				proxifiedResult.Handle = result;
				return proxifiedResult;
			}
			else
				return null;
		} /* get */ }

		public Int32 /* Int32 */ Port { get {
			object[] args = null;
			try {
				// The boxed result is unboxed straight to Int32, so the cached member must return
				// an int.
				return (Int32)TypeFactory.MethodCache[311].Invoke(Handle, args);
			}
			catch (global::System.Reflection.TargetInvocationException e) {
				var inner = e.InnerException;
				ExceptionTranslator.TranslateAndThrow(inner);
				throw inner;
			}
		} /* get */ }

		public override String ToString() { return Handle.ToString(); }
		
		/// <summary>
		/// Equality unwraps the other side first, so it matches both wrappers and bare underlying
		/// endpoints whose Equals agrees with this Handle.
		/// </summary>
		public override Boolean /* Boolean */ Equals(Object obj) {
			var unwrapped = obj is IWrappedObject ? (obj as IWrappedObject).GetHandle() : obj;
			return Handle.Equals(unwrapped); }
		public override Int32 /* Int32 */ GetHashCode() { return Handle.GetHashCode(); }
	}
}

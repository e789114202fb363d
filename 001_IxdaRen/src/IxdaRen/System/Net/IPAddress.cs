/*
 * Wraps an underlying address object and forwards construction, parsing and the address-family
 * read through cached reflection members. Parse and the internal constructor produce wrappers
 * whose Handle is the reflected result. Equality, hashing and text all come from Handle, so two
 * wrappers of equal underlying objects behave as equal keys.
 */
using System;

using App.Enumerating;
using IxdaRen.GoodOldSockets.Internal;

namespace IxdaRen.System.Net
{
	public class IPAddress : IWrappedObject,
		IProxyMarker
	{
		internal Object Handle;

		public IPAddress(long /* Int64 */ addr)
		{
			object[] args = { 
                               addr, 
                           };
			try {
				Handle = TypeFactory.ConstructorCache[37].Invoke(args);
			}
			catch (global::System.Reflection.TargetInvocationException e) {
				var inner = e.InnerException;
				ExceptionTranslator.TranslateAndThrow(inner);
				throw inner;
			}
		}

		internal IPAddress()
		{
		}

		/// <summary>
		/// These fields initialise in textual order on first use of the class. Any comes from the
		/// long constructor with 0 and the rest from Parse, so each one runs a cached reflection
		/// call and can raise a translated exception.
		/// </summary>
		public static readonly IPAddress Any      = new IPAddress(0);
		public static readonly IPAddress Broadcast= IPAddress.Parse("255.255.255.255");
		public static readonly IPAddress Loopback = IPAddress.Parse("127.0.0.1");
		public static readonly IPAddress None     = IPAddress.Parse("255.255.255.255");
		public static readonly IPAddress IPv6Any  = IPAddress.Parse("::");
		public static readonly IPAddress IPv6Loopback = IPAddress.Parse("::1");
		public static readonly IPAddress IPv6None = IPAddress.Parse("::");

		void IWrappedObject.SetHandle(Object value) { Handle = value; }
		Object IWrappedObject.GetHandle() { return Handle; }

		public IxdaRen.System.Net.Sockets.AddressFamily AddressFamily { get {
			object[] args = null;
			try {
				// The result is unboxed as Int32 and then cast to this library's AddressFamily, so
				// the numeric values of the two enums must line up.
				return (IxdaRen.System.Net.Sockets.AddressFamily)(Int32)TypeFactory.MethodCache[340].Invoke(Handle, args);
}
catch (Exception error) {
				ExceptionTranslator.TranslateAndThrow(error);
				throw;
				}
		} /* get */ }

		public static IPAddress Parse(String /* String */ ipString)
		{
			object[] args = { 
                               ipString, 
                           };
			object result;
			try {
				result = TypeFactory.MethodCache[330].Invoke(null, args);
			}
			catch (global::System.Reflection.TargetInvocationException e) {
				var inner = e.InnerException;
				ExceptionTranslator.TranslateAndThrow(inner);
				throw inner;
			}

			// A null reflected result gives null rather than a wrapper with a null Handle.
			if (result != null)
			{
				var proxifiedResult = new IxdaRen.System.Net.IPAddress();
				proxifiedResult.Handle = result;
				return proxifiedResult;
			}
			else
				return null;
		}

		/// <summary>
		/// ToString, Equals and GetHashCode read Handle directly, so an instance from the internal
		/// constructor needs its Handle set first.
		/// </summary>
		public override String ToString() { return Handle.ToString(); }
		
		public override Boolean /* Boolean */ Equals(Object other) {
			// A wrapped argument is unwrapped before comparison. A wrapper therefore equals
			// another wrapper of an equal underlying object, and also equals that bare object
			// itself.
			var unwrapped = other is IWrappedObject ? (other as IWrappedObject).GetHandle() : other;
			return Handle.Equals(unwrapped); }
		public override Int32 /* Int32 */ GetHashCode() { return Handle.GetHashCode(); }
	}
}

/*
 * Forwards each ICollection member to the underlying collection in Handle through cached methods.
 * Elements go in as their handles and come back out as fresh GatewayIPAddressInformation wrappers.
 * Enumeration casts Handle to IEnumerable and wraps its enumerator in ProxyEnumerator. Every
 * reflected call unwraps a TargetInvocationException and lets ExceptionTranslator replace it
 * before the inner exception is rethrown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

using App.Enumerating;
using IxdaRen.GoodOldSockets.Internal;

namespace IxdaRen.System.Net.NetworkInformation
{
	[DefaultMemberAttribute("Item")] 
	public class GatewayIPAddressInformationCollection : 
											IEnumerable<GatewayIPAddressInformation>,
		IWrappedObject,
		IProxyMarker,
		ICollection<GatewayIPAddressInformation>,
		IEnumerable
	{
		internal Object Handle;

		internal GatewayIPAddressInformationCollection()
		{
		}

		/// <summary>
		/// The generic and non-generic enumerators are built the same way, so both see the same
		/// sequence from Handle.
		/// </summary>
		IEnumerator<GatewayIPAddressInformation> IEnumerable<GatewayIPAddressInformation>.GetEnumerator()
		{
			var enumr = ((IEnumerable)Handle).GetEnumerator();
			return new ProxyEnumerator<GatewayIPAddressInformation>(enumr);
		}

		void IWrappedObject.SetHandle(Object value) { Handle = value; }
		Object IWrappedObject.GetHandle() { return Handle; }

		public virtual Int32 /* Int32 */ Count { get {
			object[] args = null;
			try {
				return (Int32)TypeFactory.MethodCache[659].Invoke(Handle, args);
}
catch (global::System.Reflection.TargetInvocationException e) {
				var inner = e.InnerException;
				ExceptionTranslator.TranslateAndThrow(inner);
				throw inner;
				}
		} /* get */ }
		
		/// <summary>
		/// Properties pass a null argument array while Clear passes an empty one. MethodBase.Invoke
		/// treats both as no arguments.
		/// </summary>
		public virtual Boolean /* Boolean */ IsReadOnly { get {
			object[] args = null;
			try {
				return (Boolean)TypeFactory.MethodCache[660].Invoke(Handle, args);
}
catch (global::System.Reflection.TargetInvocationException e) {
				var inner = e.InnerException;
				ExceptionTranslator.TranslateAndThrow(inner);
				throw inner;
				}
		} /* get */ }

		public virtual void Add(GatewayIPAddressInformation address)
		{
			// A null element is forwarded as null instead of being dereferenced, so null handling
			// is left to the underlying Add. The same applies to Contains and Remove.
			object[] args = { 
                               address == null ? null : address.Handle, 
                           };
			try {
				TypeFactory.MethodCache[653].Invoke(Handle, args);
			}
			catch (global::System.Reflection.TargetInvocationException e) {
				var inner = e.InnerException;
				ExceptionTranslator.TranslateAndThrow(inner);
				throw inner;
			}
		}

		public virtual void Clear()
		{
			object[] args = {
			};
			try {
				TypeFactory.MethodCache[654].Invoke(Handle, args);
			}
			catch (global::System.Reflection.TargetInvocationException e) {
				var inner = e.InnerException;
				ExceptionTranslator.TranslateAndThrow(inner);
				throw inner;
			}
		}

		public virtual Boolean /* Boolean */ Contains(GatewayIPAddressInformation address)
		{
			object[] args = { 
                               address == null ? null : address.Handle, 
                           };
			try {
				return (Boolean)TypeFactory.MethodCache[655].Invoke(Handle, args);
			}
			catch (global::System.Reflection.TargetInvocationException e) {
				var inner = e.InnerException;
				ExceptionTranslator.TranslateAndThrow(inner);
				throw inner;
			}
		}
		

		/// <summary>
		/// Handles are copied into a temporary array of the cached element type, sized to the whole
		/// of array. The underlying CopyTo fills it, and entries from offset to the end are then
		/// rewrapped. For a length of 5 and an offset of 2, slots 2 to 4 become new wrappers and
		/// slots 0 and 1 keep the objects the caller passed.
		/// </summary>
		public virtual void CopyTo(GatewayIPAddressInformation[] array, Int32 /* Int32 */ offset)
		{
			var proxyArray = Array.CreateInstance(TypeFactory.WrapperTypes[35], array.Length);
			for (int i = 0; i < proxyArray.Length; i++)
				proxyArray.SetValue(array[i] == null ? null : array[i].Handle, i);

			object[] args = { 
                               proxyArray, 
                               offset, 
                           };
			try {
				TypeFactory.MethodCache[656].Invoke(Handle, args);
			}
			catch (global::System.Reflection.TargetInvocationException e) {
				var inner = e.InnerException;
				ExceptionTranslator.TranslateAndThrow(inner);
				throw inner;
			}

			// Each non-null item becomes a new wrapper, so the caller's original wrapper objects
			// at these positions are replaced, not reused.
			for (int i = offset; i < proxyArray.Length; i++)
			{
				var item = proxyArray.GetValue(i);
				array[i] = item == null ? null : new GatewayIPAddressInformation { Handle = item };
			}
		}

		public virtual IEnumerator GetEnumerator()
		{
			var enumr = ((IEnumerable)Handle).GetEnumerator();
			return new ProxyEnumerator<GatewayIPAddressInformation>(enumr);
		}

		public virtual Boolean /* Boolean */ Remove(GatewayIPAddressInformation address)
		{
			object[] args = { 
                               address == null ? null : address.Handle, 
                           };
			try {
				return (Boolean)TypeFactory.MethodCache[658].Invoke(Handle, args);
			}
			catch (global::System.Reflection.TargetInvocationException e) {
				var inner = e.InnerException;
				ExceptionTranslator.TranslateAndThrow(inner);
				throw inner;
			}
		}
	}
}

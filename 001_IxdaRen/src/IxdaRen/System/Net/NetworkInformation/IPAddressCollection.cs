/*
 * Forwards each ICollection member of an IPAddress collection to the underlying object in Handle
 * through cached reflection methods. IPAddress wrappers are unwrapped to their handles on the way
 * in and rewrapped as new IPAddress instances on the way out of CopyTo. Enumeration hands Handle's
 * enumerator to ProxyEnumerator. Each reflected failure is unwrapped and translated before
 * rethrow.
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
	public class IPAddressCollection : 
											IEnumerable<IPAddress>,
		IWrappedObject,
		IProxyMarker,
		ICollection<IPAddress>,
		IEnumerable
	{
		internal Object Handle;

		internal IPAddressCollection()
		{
		}

		/// <summary>
		/// The explicit generic enumerator and the public non-generic one both wrap a fresh
		/// enumerator of Handle, so Handle must implement IEnumerable.
		/// </summary>
		IEnumerator<IPAddress> IEnumerable<IPAddress>.GetEnumerator()
		{
			var enumr = ((IEnumerable)Handle).GetEnumerator();
			return new ProxyEnumerator<IPAddress>(enumr);
		}

		void IWrappedObject.SetHandle(Object value) { Handle = value; }
		Object IWrappedObject.GetHandle() { return Handle; }

		/// <summary>
		/// The boxed results are unboxed directly to Int32 and Boolean, so the cached getters must
		/// return exactly those types.
		/// </summary>
		public virtual Int32 /* Int32 */ Count { get {
			object[] args = null;
			try {
				return (Int32)TypeFactory.MethodCache[669].Invoke(Handle, args);
}
catch (global::System.Reflection.TargetInvocationException e) {
				var inner = e.InnerException;
				ExceptionTranslator.TranslateAndThrow(inner);
				throw inner;
				}
		} /* get */ }
		
		public virtual Boolean /* Boolean */ IsReadOnly { get {
			object[] args = null;
			try {
				return (Boolean)TypeFactory.MethodCache[670].Invoke(Handle, args);
}
catch (global::System.Reflection.TargetInvocationException e) {
				var inner = e.InnerException;
				ExceptionTranslator.TranslateAndThrow(inner);
				throw inner;
				}
		} /* get */ }

		public virtual void Add(IPAddress address)
		{
			// A null address passes null through, and a non-null one passes its Handle. Contains
			// and Remove therefore compare underlying objects, not wrappers.
			object[] args = { 
                               address == null ? null : address.Handle, 
                           };
			try {
				TypeFactory.MethodCache[663].Invoke(Handle, args);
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
				TypeFactory.MethodCache[664].Invoke(Handle, args);
			}
			catch (global::System.Reflection.TargetInvocationException e) {
				var inner = e.InnerException;
				ExceptionTranslator.TranslateAndThrow(inner);
				throw inner;
			}
		}

		public virtual Boolean /* Boolean */ Contains(IPAddress address)
		{
			object[] args = { 
                               address == null ? null : address.Handle, 
                           };
			try {
				return (Boolean)TypeFactory.MethodCache[665].Invoke(Handle, args);
			}
			catch (global::System.Reflection.TargetInvocationException e) {
				var inner = e.InnerException;
				ExceptionTranslator.TranslateAndThrow(inner);
				throw inner;
			}
		}
		

		/// <summary>
		/// The temporary array uses the cached element type and the full length of array. array
		/// must be non-null, and each non-null entry's Handle is copied in before the underlying
		/// call.
		/// </summary>
		public virtual void CopyTo(IPAddress[] array, Int32 /* Int32 */ offset)
		{
			var proxyArray = Array.CreateInstance(TypeFactory.WrapperTypes[16], array.Length);
			for (int i = 0; i < proxyArray.Length; i++)
				proxyArray.SetValue(array[i] == null ? null : array[i].Handle, i);

			object[] args = { 
                               proxyArray, 
                               offset, 
                           };
			try {
				TypeFactory.MethodCache[666].Invoke(Handle, args);
			}
			catch (global::System.Reflection.TargetInvocationException e) {
				var inner = e.InnerException;
				ExceptionTranslator.TranslateAndThrow(inner);
				throw inner;
			}

			// Rewrapping starts at offset and runs to the end of the temporary array. With a
			// length of 4 and an offset of 1, positions 1 to 3 are replaced by new IPAddress
			// wrappers or null, and position 0 is left as passed.
			for (int i = offset; i < proxyArray.Length; i++)
			{
				var item = proxyArray.GetValue(i);
				array[i] = item == null ? null : new IPAddress { Handle = item };
			}
		}

		public virtual IEnumerator GetEnumerator()
		{
			var enumr = ((IEnumerable)Handle).GetEnumerator();
			return new ProxyEnumerator<IPAddress>(enumr);
		}

		/// <summary>
		/// The Boolean comes straight from the underlying Remove, so false means no matching handle
		/// was found there.
		/// </summary>
		public virtual Boolean /* Boolean */ Remove(IPAddress address)
		{
			object[] args = { 
                               address == null ? null : address.Handle, 
                           };
			try {
				return (Boolean)TypeFactory.MethodCache[668].Invoke(Handle, args);
			}
			catch (global::System.Reflection.TargetInvocationException e) {
				var inner = e.InnerException;
				ExceptionTranslator.TranslateAndThrow(inner);
				throw inner;
			}
		}
	}
}

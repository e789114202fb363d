/*
 * Extends WebResponse and reuses its Handle field. Serialization and disposal are forwarded to the
 * underlying object. Only the internal constructor exists, so the object must be supplied through
 * SetHandle or the inherited field.
 */
using System;
using App.Enumerating;
using IxdaRen.GoodOldSockets.Internal;

namespace IxdaRen.System.Net
{
	public class HttpWebResponse : 
									WebResponse,
		IWrappedObject,
		IProxyMarker,
		IDisposable,
		global::System.Runtime.Serialization.ISerializable
	{
		internal HttpWebResponse()
		{
		}

		/// <summary>
		/// The explicit interface member routes to the protected override below, so both entry
		/// points reach the same cached method.
		/// </summary>
		void global::System.Runtime.Serialization.ISerializable.GetObjectData(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) { GetObjectData(info, context); }
		
		/// <summary>
		/// Nothing is disposed while Handle is null, as for an instance from the internal constructor
		/// that was never assigned.
		/// </summary>
		void IDisposable.Dispose() { if (Handle != null) ((IDisposable)Handle).Dispose(); }
		void IWrappedObject.SetHandle(Object value) { Handle = value; }
		Object IWrappedObject.GetHandle() { return Handle; }

        /// <summary>
        /// Invokes a cached method on Handle with both serialization arguments. A failure inside it
        /// is unwrapped and translated just as in the other forwarding members.
        /// </summary>
        protected override void GetObjectData(global::System.Runtime.Serialization.SerializationInfo serializationInfo, global::System.Runtime.Serialization.StreamingContext streamingContext)
        {
            object[] args = { 
                               serializationInfo, 
                               streamingContext, 
                           };
			try {
				TypeFactory.MethodCache[432].Invoke(Handle, args);
			}
			catch (global::System.Reflection.TargetInvocationException e) {
				var inner = e.InnerException;
				ExceptionTranslator.TranslateAndThrow(inner);
				throw inner;
			}
        }
    }
}

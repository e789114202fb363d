/*
 * Extends WebRequest, so Handle is the inherited field. Only the internal constructor exists, so
 * an instance gets its underlying object through SetHandle. Serialization is forwarded to that
 * object through a cached method.
 */
using System;
using App.Enumerating;
using IxdaRen.GoodOldSockets.Internal;

namespace IxdaRen.System.Net
{
	public class HttpWebRequest : 
									WebRequest,
		IWrappedObject,
		IProxyMarker,
		global::System.Runtime.Serialization.ISerializable
	{
		internal HttpWebRequest()
		{
		}
		
		/// <summary>
		/// The wrapped object is kept in the inherited Handle field rather than a field of its own.
		/// </summary>
		void IWrappedObject.SetHandle(Object value) { Handle = value; }
		Object IWrappedObject.GetHandle() { return Handle; }

        /// <summary>
        /// Both arguments go to the underlying object unchanged. A TargetInvocationException is
        /// unwrapped, and its inner exception is translated or rethrown, so callers never see the
        /// reflection wrapper.
        /// </summary>
        protected override void GetObjectData(global::System.Runtime.Serialization.SerializationInfo serializationInfo, global::System.Runtime.Serialization.StreamingContext streamingContext)
        {
            object[] args = { 
                               serializationInfo, 
                               streamingContext, 
                           };
			try {
				TypeFactory.MethodCache[519].Invoke(Handle, args);
			}
			catch (global::System.Reflection.TargetInvocationException e) {
				var inner = e.InnerException;
				ExceptionTranslator.TranslateAndThrow(inner);
				throw inner;
			}
        }
    }
}

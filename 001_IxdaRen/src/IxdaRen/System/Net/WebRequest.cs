using System;

using App.Enumerating;
using IxdaRen.GoodOldSockets.Internal;

namespace IxdaRen.System.Net
{
	public class WebRequest : 
		IWrappedObject,
		IProxyMarker,
		global::System.Runtime.Serialization.ISerializable
	{
		/// <summary>
		/// The wrapped object; subclasses keep theirs here too.
		/// </summary>
		internal Object Handle;

		internal WebRequest()
		{
		}

		void IWrappedObject.SetHandle(Object value) { Handle = value; }
		Object IWrappedObject.GetHandle() { return Handle; }

		/// <summary>
		/// ISerializable callers reach the protected member, which subclasses override to forward
		/// to their runtime object.
		/// </summary>
		void global::System.Runtime.Serialization.ISerializable.GetObjectData(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) { GetObjectData(info, context); }

		protected virtual void GetObjectData(global::System.Runtime.Serialization.SerializationInfo serializationInfo, global::System.Runtime.Serialization.StreamingContext streamingContext)
		{
		}
	}
}

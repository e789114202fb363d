using System;

namespace IxdaRen.GoodOldSockets.Internal
{
	/// <summary>
	/// A wrapper over one runtime object: SetHandle(value) sets the wrapped object, GetHandle() reads it back.
	/// </summary>
	public interface IWrappedObject
	{
		void SetHandle(Object value);
		Object GetHandle();
	}
}

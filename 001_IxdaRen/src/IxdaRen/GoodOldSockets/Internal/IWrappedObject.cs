using System;

namespace IxdaRen.GoodOldSockets.Internal
{
	/// <summary>
	/// A wrapper over one runtime object: A(value) sets the wrapped object, A() reads it back.
	/// </summary>
	public interface IWrappedObject
	{
		void A(Object value);
		Object A();
	}
}

namespace IxdaRen.GoodOldSockets.Internal
{
	/// <summary>
	/// Marks the wrapper types that TypeFactory can create.
	/// </summary>
	public interface IProxyMarker
	{
	}
}

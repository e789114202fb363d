/*
 * Numbers the web exception states from 0 to 20 with no gaps, Success first. Because every value
 * is explicit, each name keeps its number even if another name is added between them.
 */
namespace IxdaRen.System.Net
{
	/// <summary>
	/// The runtime's web exception states, with the runtime's values.
	/// </summary>
	public enum WebExceptionStatus
	{
		Success = 0,
		NameResolutionFailure = 1,
		ConnectFailure = 2,
		ReceiveFailure = 3,
		SendFailure = 4,
		PipelineFailure = 5,
		RequestCanceled = 6,
		ProtocolError = 7,
		ConnectionClosed = 8,
		TrustFailure = 9,
		SecureChannelFailure = 10,
		ServerProtocolViolation = 11,
		KeepAliveFailure = 12,
		Pending = 13,
		Timeout = 14,
		ProxyNameResolutionFailure = 15,
		UnknownError = 16,
		MessageLengthLimitExceeded = 17,
		CacheEntryNotFound = 18,
		RequestProhibitedByCachePolicy = 19,
		RequestProhibitedByProxy = 20,
	}
}

/*
 * Checks the wrapper types in the IxdaRen System.Net namespace against the runtime System.Net
 * objects they hold as handles through IWrappedObject. IPAddress and IPEndPoint wrappers are
 * compared by what their handles hold. Wrappers around existing runtime objects are made with a
 * non-public constructor followed by SetHandle. Collection wrappers are backed by small list-based
 * runtime collections, so every forwarded call shows up in a list. ExceptionTranslator is checked
 * for turning runtime socket and web exceptions into their wrapper counterparts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using App.Enumerating;
using IxdaRen.GoodOldSockets.Internal;
using Xunit;
using Net = System.Net;
using Wrap = IxdaRen.System.Net;

public class IxdaRenTests
{
	/// <summary>
	/// Returns the runtime object that a wrapper holds.
	/// </summary>
	static object Unwrap(object wrapper) { return ((IWrappedObject)wrapper).GetHandle(); }

	[Fact]
	public void IPAddressWrapsTheRuntimeAddress()
	{
		var parsed = Wrap.IPAddress.Parse("192.0.2.7");
		Assert.Equal("192.0.2.7", parsed.ToString());
		// The wrapper enum values match the runtime address families.
		Assert.Equal(Wrap.Sockets.AddressFamily.InterNetwork, parsed.AddressFamily);
		Assert.Equal(Wrap.Sockets.AddressFamily.InterNetworkV6, Wrap.IPAddress.IPv6Loopback.AddressFamily);
		Assert.Equal("127.0.0.1", Wrap.IPAddress.Loopback.ToString());
		Assert.Equal("0.0.0.0", Wrap.IPAddress.Any.ToString());
		Assert.Equal("255.255.255.255", Wrap.IPAddress.Broadcast.ToString());
		// 0x0702_00C0 little-endian is 192.0.2.7
		var fromLong = new Wrap.IPAddress(0x070200C0);
		// Equality compares the addresses, so a parsed wrapper and a numerically built one match.
		Assert.True(fromLong.Equals(parsed));
		// Equals also accepts a bare runtime IPAddress.
		Assert.True(parsed.Equals(Net.IPAddress.Parse("192.0.2.7")));
		Assert.False(parsed.Equals(Wrap.IPAddress.Loopback));
		// Equal addresses give equal hash codes, which hashed lookups depend on.
		Assert.Equal(parsed.GetHashCode(), fromLong.GetHashCode());
		// Unparsable text surfaces as the runtime FormatException.
		Assert.Throws<FormatException>(() => Wrap.IPAddress.Parse("not-an-address"));
	}

	[Fact]
	public void IPEndPointWrapsAddressAndPort()
	{
		var endPoint = new Wrap.IPEndPoint(Wrap.IPAddress.Parse("192.0.2.7"), 8080);
		// ToString gives address:port.
		Assert.Equal("192.0.2.7:8080", endPoint.ToString());
		Assert.Equal(8080, endPoint.Port);
		Assert.True(endPoint.Address.Equals(Wrap.IPAddress.Parse("192.0.2.7")));
		// Endpoints are equal by address and port; the next check differs only in the port.
		Assert.True(endPoint.Equals(new Wrap.IPEndPoint(Wrap.IPAddress.Parse("192.0.2.7"), 8080)));
		Assert.False(endPoint.Equals(new Wrap.IPEndPoint(Wrap.IPAddress.Parse("192.0.2.7"), 8081)));
		Assert.Throws<NullReferenceException>(() => new Wrap.IPEndPoint(null, 80));
		// The runtime's own exception comes through unwrapped, as neither wrapper type matches it.
		Assert.Throws<ArgumentOutOfRangeException>(() => new Wrap.IPEndPoint(Wrap.IPAddress.Loopback, 70000));
	}

	[Fact]
	public void PublicConstructorsCreateTheRuntimeObject()
	{
		// The public parameterless constructors create a fresh runtime object as the handle.
		Assert.IsType<Net.IPHostEntry>(Unwrap(new Wrap.IPHostEntry()));
		Assert.IsType<Net.CookieContainer>(Unwrap(new Wrap.CookieContainer()));
	}

	[Fact]
	public void TranslatorMapsSocketAndWebExceptions()
	{
		var socketError = new Net.Sockets.SocketException(10061);
		// A runtime SocketException is rethrown as the wrapper SocketException, with the native
		// error code carried as ErrorCode.
		var translated = Assert.Throws<Wrap.Sockets.SocketException>(() => ExceptionTranslator.TranslateAndThrow(socketError));
		Assert.Equal(socketError.NativeErrorCode, translated.ErrorCode);

		// A bare runtime response is made so the web exception has one to carry.
		var response = Activator.CreateInstance(typeof(Net.HttpWebResponse));
		var webError = new Net.WebException("gone", null, Net.WebExceptionStatus.Timeout, (Net.WebResponse)response);
		// The translated exception keeps the message and status, and its Response wraps that same
		// runtime response object.
		var web = Assert.Throws<Wrap.WebException>(() => ExceptionTranslator.TranslateAndThrow(webError));
		Assert.Equal("gone", web.Message);
		Assert.Equal(Wrap.WebExceptionStatus.Timeout, web.Status);
		Assert.Same(response, Unwrap(web.Response));

		// Anything else returns, for the caller to rethrow as it was.
		ExceptionTranslator.TranslateAndThrow(new InvalidOperationException());
	}

	[Fact]
	public void GetObjectDataForwardsToTheRuntimeObject()
	{
		var info = new SerializationInfo(typeof(object), new FormatterConverter());
		var request = (Wrap.HttpWebRequest)Activator.CreateInstance(typeof(Wrap.HttpWebRequest), true);
		((IWrappedObject)request).SetHandle(Net.WebRequest.Create("http://localhost/"));
		// The runtime request raises PlatformNotSupportedException from GetObjectData, so seeing
		// it proves that the call reached the handle.
		Assert.Throws<PlatformNotSupportedException>(() => ((ISerializable)request).GetObjectData(info, new StreamingContext()));
		var response = (Wrap.HttpWebResponse)Activator.CreateInstance(typeof(Wrap.HttpWebResponse), true);
		((IWrappedObject)response).SetHandle(Activator.CreateInstance(typeof(Net.HttpWebResponse)));
		Assert.Throws<PlatformNotSupportedException>(() => ((ISerializable)response).GetObjectData(info, new StreamingContext()));
	}

	/// <summary>
	/// A runtime collection backed by a list; the test reads Items to see what the wrapper
	/// forwarded.
	/// </summary>
	class Addresses : Net.NetworkInformation.IPAddressCollection
	{
		public readonly List<Net.IPAddress> Items = new List<Net.IPAddress>();
		public override int Count { get { return Items.Count; } }
		public override bool IsReadOnly { get { return false; } }
		public override void Add(Net.IPAddress address) { Items.Add(address); }
		public override void Clear() { Items.Clear(); }
		public override bool Contains(Net.IPAddress address) { return Items.Contains(address); }
		public override void CopyTo(Net.IPAddress[] array, int offset) { Items.CopyTo(array, offset); }
		public override bool Remove(Net.IPAddress address) { return Items.Remove(address); }
		public override IEnumerator<Net.IPAddress> GetEnumerator() { return Items.GetEnumerator(); }
	}

	class Gateway : Net.NetworkInformation.GatewayIPAddressInformation
	{
		readonly Net.IPAddress address;
		/// <summary>
		/// The gateway address is parsed once from text and returned unchanged.
		/// </summary>
		public Gateway(string text) { address = Net.IPAddress.Parse(text); }
		public override Net.IPAddress Address { get { return address; } }
	}

	/// <summary>
	/// Reports itself read-only yet still accepts changes, so IsReadOnly can be seen to come from
	/// the handle while Add, Remove and Clear still reach it.
	/// </summary>
	class Gateways : Net.NetworkInformation.GatewayIPAddressInformationCollection
	{
		public readonly List<Net.NetworkInformation.GatewayIPAddressInformation> Items = new List<Net.NetworkInformation.GatewayIPAddressInformation>();
		public override int Count { get { return Items.Count; } }
		public override bool IsReadOnly { get { return true; } }
		public override void Add(Net.NetworkInformation.GatewayIPAddressInformation item) { Items.Add(item); }
		public override void Clear() { Items.Clear(); }
		public override bool Contains(Net.NetworkInformation.GatewayIPAddressInformation item) { return Items.Contains(item); }
		public override void CopyTo(Net.NetworkInformation.GatewayIPAddressInformation[] array, int offset) { Items.CopyTo(array, offset); }
		public override bool Remove(Net.NetworkInformation.GatewayIPAddressInformation item) { return Items.Remove(item); }
		public override IEnumerator<Net.NetworkInformation.GatewayIPAddressInformation> GetEnumerator() { return Items.GetEnumerator(); }
	}

	/// <summary>
	/// Reads a non-generic enumerator into a list, so GetEnumerator is checked apart from the
	/// generic path.
	/// </summary>
	static List<object> Drain(IEnumerator enumerator)
	{
		var list = new List<object>();
		while (enumerator.MoveNext()) { list.Add(enumerator.Current); }
		return list;
	}

	/// <summary>
	/// Wraps an existing runtime object: the non-public constructor runs first, then SetHandle.
	/// </summary>
	static T Wrapped<T>(object handle)
	{
		var wrapper = (T)Activator.CreateInstance(typeof(T), true);
		((IWrappedObject)wrapper).SetHandle(handle);
		return wrapper;
	}

	[Fact]
	public void IPAddressCollectionForwardsEveryMember()
	{
		var runtime = new Addresses();
		var collection = Wrapped<Wrap.NetworkInformation.IPAddressCollection>(runtime);
		// Each wrapper address is unwrapped into the runtime list.
		collection.Add(Wrap.IPAddress.Parse("10.0.0.1"));
		collection.Add(Wrap.IPAddress.Parse("10.0.0.2"));
		Assert.Equal(2, collection.Count);
		Assert.False(collection.IsReadOnly);
		// A freshly parsed address is found, so Contains matches by value on the runtime side.
		Assert.True(collection.Contains(Wrap.IPAddress.Parse("10.0.0.2")));
		Assert.Equal(new[] { "10.0.0.1", "10.0.0.2" }, ((IEnumerable<Wrap.IPAddress>)collection).Select(a => a.ToString()));
		Assert.Equal(new[] { "10.0.0.1", "10.0.0.2" }, Drain(collection.GetEnumerator()).Select(a => a.ToString()));

		var copy = new Wrap.IPAddress[3];
		copy[0] = Wrap.IPAddress.Loopback;
		// CopyTo writes from the given offset and leaves slot 0 as it was.
		collection.CopyTo(copy, 1);
		Assert.Equal(new[] { "127.0.0.1", "10.0.0.1", "10.0.0.2" }, copy.Select(a => a.ToString()));

		Assert.True(collection.Remove(Wrap.IPAddress.Parse("10.0.0.1")));
		// The second removal finds nothing and returns false.
		Assert.False(collection.Remove(Wrap.IPAddress.Parse("10.0.0.1")));
		collection.Clear();
		// Clear empties the runtime list itself.
		Assert.Empty(runtime.Items);
	}

	[Fact]
	public void GatewayCollectionForwardsEveryMember()
	{
		var runtime = new Gateways();
		var collection = Wrapped<Wrap.NetworkInformation.GatewayIPAddressInformationCollection>(runtime);
		var first = new Gateway("10.0.0.1");
		collection.Add(Wrapped<Wrap.NetworkInformation.GatewayIPAddressInformation>(first));
		collection.Add(Wrapped<Wrap.NetworkInformation.GatewayIPAddressInformation>(new Gateway("10.0.0.2")));
		Assert.Equal(2, collection.Count);
		Assert.True(collection.IsReadOnly);
		// A new wrapper around the same runtime gateway is found, because the lookup goes through
		// the handle.
		Assert.True(collection.Contains(Wrapped<Wrap.NetworkInformation.GatewayIPAddressInformation>(first)));
		// Enumerating yields wrappers whose handles are the runtime items, in order.
		Assert.Equal(runtime.Items, ((IEnumerable<Wrap.NetworkInformation.GatewayIPAddressInformation>)collection).Select(Unwrap));
		Assert.Equal(runtime.Items, Drain(collection.GetEnumerator()).Select(Unwrap));

		var copy = new Wrap.NetworkInformation.GatewayIPAddressInformation[4];
		collection.CopyTo(copy, 2);
		// With offset 2, the first two slots stay null.
		Assert.Null(copy[0]);
		Assert.Equal(runtime.Items, copy.Skip(2).Select(Unwrap));

		// Removal also matches by handle, through yet another new wrapper.
		Assert.True(collection.Remove(Wrapped<Wrap.NetworkInformation.GatewayIPAddressInformation>(first)));
		collection.Clear();
		Assert.Empty(runtime.Items);
	}
}

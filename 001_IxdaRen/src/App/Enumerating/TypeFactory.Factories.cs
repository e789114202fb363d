/*
 * Helpers for building closed generic delegate types and bare wrapper instances. FillTypeSlots
 * copies loose type arguments into a reusable array of matching length taken from a
 * caller-supplied jagged array. MakeFunc and MakeAction then close an open Func or Action
 * definition over that array. The New and Default methods each return the result of a
 * parameterless constructor, which for most wrappers here leaves Handle unset. TypeDelegatePair
 * pairs a type with a delegate as an immutable record.
 */
using System;

namespace App.Enumerating
{
    static partial class TypeFactory
    {
      /// <summary>
      /// The array overload ignores slots and hands back the caller's array, so any length reaches
      /// MakeGenericType unchanged.
      /// </summary>
      static Type[] FillTypeSlots(Type[][] slots, Type[] types) { return types; }
      /// <summary>
      /// Every overload writes into slots[n], where n is its argument count, and returns that same
      /// array. slots[n] must therefore have length at least n. Two fills of the same arity share
      /// one array, so the first result must be used before the second call overwrites it. For
      /// example, FillTypeSlots(slots, typeof(int), typeof(string)) returns slots[2] holding {int,
      /// string}.
      /// </summary>
      static Type[] FillTypeSlots(Type[][] slots, Type t1) { var result = slots[1]; result[0] = t1; return result; }
      static Type[] FillTypeSlots(Type[][] slots, Type t1, Type t2) { var result = slots[2]; result[0] = t1; result[1] = t2; return result; }
      static Type[] FillTypeSlots(Type[][] slots, Type t1, Type t2, Type t3) { var result = slots[3]; result[0] = t1; result[1] = t2; result[2] = t3; return result; }
      static Type[] FillTypeSlots(Type[][] slots, Type t1, Type t2, Type t3, Type t4) { var result = slots[4]; result[0] = t1; result[1] = t2; result[2] = t3; result[3] = t4; return result; }
      static Type[] FillTypeSlots(Type[][] slots, Type t1, Type t2, Type t3, Type t4, Type t5) { var result = slots[5]; result[0] = t1; result[1] = t2; result[2] = t3; result[3] = t4; result[4] = t5; return result; }
      static Type[] FillTypeSlots(Type[][] slots, Type t1, Type t2, Type t3, Type t4, Type t5, Type t6) { var result = slots[6]; result[0] = t1; result[1] = t2; result[2] = t3; result[3] = t4; result[4] = t5; result[5] = t6; return result; }
      static Type[] FillTypeSlots(Type[][] slots, Type t1, Type t2, Type t3, Type t4, Type t5, Type t6, Type t7) { var result = slots[7]; result[0] = t1; result[1] = t2; result[2] = t3; result[3] = t4; result[4] = t5; result[5] = t6; result[6] = t7; return result; }
      
      /// <summary>
      /// Each maker closes one open delegate definition over the given arguments. MakeGenericType
      /// throws ArgumentException if the array length differs from the definition's arity. Passing
      /// the two-element slot array {int, string} to MakeFunc2 yields Func&lt;int, string&gt;,
      /// while passing it to MakeFunc3 fails.
      /// </summary>
      static Type MakeFunc1(Type[] typeArguments) { return typeof(Func<>).MakeGenericType(typeArguments); }
      static Type MakeFunc2(Type[] typeArguments) { return typeof(Func<,>).MakeGenericType(typeArguments); }
      static Type MakeFunc3(Type[] typeArguments) { return typeof(Func<,,>).MakeGenericType(typeArguments); }
      static Type MakeFunc4(Type[] typeArguments) { return typeof(Func<,,,>).MakeGenericType(typeArguments); }
      /// <summary>
      /// Only the one- and four-argument Action shapes are provided here. Other arities have no
      /// maker in this part of the class.
      /// </summary>
      static Type MakeAction1(Type[] typeArguments) { return typeof(Action<>).MakeGenericType(typeArguments); }
      static Type MakeAction4(Type[] typeArguments) { return typeof(Action<,,,>).MakeGenericType(typeArguments); }
      
      /// <summary>
      /// These factories call the wrappers' parameterless constructors, which are internal for
      /// several types, so creating an empty wrapper needs code inside this assembly. An instance
      /// from an empty internal constructor, such as NewIPAddress or NewEndPoint, has a null Handle
      /// until SetHandle or a direct field write fills it.
      /// </summary>
      static IxdaRen.System.Net.Sockets.IPv6MulticastOption NewIPv6MulticastOption() { return new IxdaRen.System.Net.Sockets.IPv6MulticastOption(); }
      static IxdaRen.System.Net.Sockets.IPPacketInformation DefaultIPPacketInformation() { return new IxdaRen.System.Net.Sockets.IPPacketInformation(); }
      static IxdaRen.System.Net.Sockets.LingerOption NewLingerOption() { return new IxdaRen.System.Net.Sockets.LingerOption(); }
      static IxdaRen.System.Net.Sockets.MulticastOption NewMulticastOption() { return new IxdaRen.System.Net.Sockets.MulticastOption(); }
      static IxdaRen.System.Net.Sockets.NetworkStream NewNetworkStream() { return new IxdaRen.System.Net.Sockets.NetworkStream(); }
      static IxdaRen.System.Net.Sockets.SendPacketsElement NewSendPacketsElement() { return new IxdaRen.System.Net.Sockets.SendPacketsElement(); }
      static IxdaRen.System.Net.Sockets.Socket NewSocket() { return new IxdaRen.System.Net.Sockets.Socket(); }
      static IxdaRen.System.Net.Sockets.SocketAsyncEventArgs NewSocketAsyncEventArgs() { return new IxdaRen.System.Net.Sockets.SocketAsyncEventArgs(); }
      static IxdaRen.System.Net.Sockets.SocketException NewSocketException() { return new IxdaRen.System.Net.Sockets.SocketException(); }
      static IxdaRen.System.Net.Sockets.SocketInformation DefaultSocketInformation() { return new IxdaRen.System.Net.Sockets.SocketInformation(); }
      static IxdaRen.System.Net.Sockets.TcpClient NewTcpClient() { return new IxdaRen.System.Net.Sockets.TcpClient(); }
      static IxdaRen.System.Net.Sockets.TcpListener NewTcpListener() { return new IxdaRen.System.Net.Sockets.TcpListener(); }
      static IxdaRen.System.Net.Sockets.UdpClient NewUdpClient() { return new IxdaRen.System.Net.Sockets.UdpClient(); }
      static IxdaRen.System.Net.EndPoint NewEndPoint() { return new IxdaRen.System.Net.EndPoint(); }
      static IxdaRen.System.Net.IPEndPoint NewIPEndPoint() { return new IxdaRen.System.Net.IPEndPoint(); }
      static IxdaRen.System.Net.IPHostEntry NewIPHostEntry() { return new IxdaRen.System.Net.IPHostEntry(); }
      static IxdaRen.System.Net.IPAddress NewIPAddress() { return new IxdaRen.System.Net.IPAddress(); }
      static IxdaRen.System.Net.WebRequest NewWebRequest() { return new IxdaRen.System.Net.WebRequest(); }
      static IxdaRen.System.Net.WebResponse NewWebResponse() { return new IxdaRen.System.Net.WebResponse(); }
      static IxdaRen.System.Net.HttpWebResponse NewHttpWebResponse() { return new IxdaRen.System.Net.HttpWebResponse(); }
      static IxdaRen.System.Net.HttpWebRequest NewHttpWebRequest() { return new IxdaRen.System.Net.HttpWebRequest(); }
      /// <summary>
      /// Unlike the empty ones, NewCookieContainer and NewIPHostEntry go through public
      /// constructors that already create an underlying object through the constructor cache. A
      /// reflection failure there surfaces as a translated exception.
      /// </summary>
      static IxdaRen.System.Net.CookieContainer NewCookieContainer() { return new IxdaRen.System.Net.CookieContainer(); }
      static IxdaRen.System.Net.SocketAddress NewSocketAddress() { return new IxdaRen.System.Net.SocketAddress(); }
      static IxdaRen.System.Net.WebHeaderCollection NewWebHeaderCollection() { return new IxdaRen.System.Net.WebHeaderCollection(); }
      static IxdaRen.System.Net.SocketPermission NewSocketPermission() { return new IxdaRen.System.Net.SocketPermission(); }
      static IxdaRen.System.Net.WebException NewWebException() { return new IxdaRen.System.Net.WebException(); }
      static IxdaRen.System.Net.NetworkInformation.NetworkInterface NewNetworkInterface() { return new IxdaRen.System.Net.NetworkInformation.NetworkInterface(); }
      static IxdaRen.System.Net.NetworkInformation.PhysicalAddress NewPhysicalAddress() { return new IxdaRen.System.Net.NetworkInformation.PhysicalAddress(); }
      static IxdaRen.System.Net.NetworkInformation.IPv4InterfaceStatistics NewIPv4InterfaceStatistics() { return new IxdaRen.System.Net.NetworkInformation.IPv4InterfaceStatistics(); }
      static IxdaRen.System.Net.NetworkInformation.IPInterfaceProperties NewIPInterfaceProperties() { return new IxdaRen.System.Net.NetworkInformation.IPInterfaceProperties(); }
      static IxdaRen.System.Net.NetworkInformation.UnicastIPAddressInformationCollection NewUnicastIPAddressInformationCollection() { return new IxdaRen.System.Net.NetworkInformation.UnicastIPAddressInformationCollection(); }
      static IxdaRen.System.Net.NetworkInformation.MulticastIPAddressInformationCollection NewMulticastIPAddressInformationCollection() { return new IxdaRen.System.Net.NetworkInformation.MulticastIPAddressInformationCollection(); }
      static IxdaRen.System.Net.NetworkInformation.MulticastIPAddressInformation NewMulticastIPAddressInformation() { return new IxdaRen.System.Net.NetworkInformation.MulticastIPAddressInformation(); }
      static IxdaRen.System.Net.NetworkInformation.GatewayIPAddressInformationCollection NewGatewayIPAddressInformationCollection() { return new IxdaRen.System.Net.NetworkInformation.GatewayIPAddressInformationCollection(); }
      static IxdaRen.System.Net.NetworkInformation.GatewayIPAddressInformation NewGatewayIPAddressInformation() { return new IxdaRen.System.Net.NetworkInformation.GatewayIPAddressInformation(); }
      static IxdaRen.System.Net.NetworkInformation.IPAddressCollection NewIPAddressCollection() { return new IxdaRen.System.Net.NetworkInformation.IPAddressCollection(); }
      static IxdaRen.System.Net.NetworkInformation.IPAddressInformationCollection NewIPAddressInformationCollection() { return new IxdaRen.System.Net.NetworkInformation.IPAddressInformationCollection(); }
      static IxdaRen.System.Net.NetworkInformation.IPAddressInformation NewIPAddressInformation() { return new IxdaRen.System.Net.NetworkInformation.IPAddressInformation(); }
      static IxdaRen.System.Net.NetworkInformation.UnicastIPAddressInformation NewUnicastIPAddressInformation() { return new IxdaRen.System.Net.NetworkInformation.UnicastIPAddressInformation(); }
      static IxdaRen.System.Net.NetworkInformation.NetworkAvailabilityEventArgs NewNetworkAvailabilityEventArgs() { return new IxdaRen.System.Net.NetworkInformation.NetworkAvailabilityEventArgs(); }
      
      /// <summary>
      /// Both members are readonly and set only in the constructor, so a pair never changes after
      /// creation.
      /// </summary>
      class TypeDelegatePair { public readonly Type TypeKey; public readonly Delegate DelegateValue; public TypeDelegatePair(Type type, Delegate value) { TypeKey = type; DelegateValue = value; } }
    }
}

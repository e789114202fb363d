/*
 * Resolves reflection handles for System.Net types (constructors, property getters, serialization
 * hooks and collection methods) into shared caches indexed by fixed slot numbers, and maps proxy
 * wrapper types to factory delegates. The static constructor runs FillTables once. FillTables
 * first stores runtime types in WrapperTypes, then looks up constructors and methods using those
 * types, and then registers factory delegates in a dictionary keyed by proxy type. Each lookup
 * helper returns null when any parameter type is null or nothing matches, so a missing type leaves
 * a null cache slot instead of throwing. GetCreateInstanceFunc reads that dictionary and casts the
 * stored delegate back to a Func of the requested wrapper.
 */
namespace App.Enumerating {
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Text;
    internal static partial class TypeFactory {
        /// <summary>
        /// Key that DecodeName passes to XorWithKey; its bytes repeat cyclically across input
        /// longer than the key.
        /// </summary>
        private static readonly byte[] nameBytes = new[] { (byte)1, (byte)2, (byte)3, (byte)4 };
        /// <summary>
        /// Set to true as the final step of FillTables, after every cache slot and dictionary entry
        /// it writes is in place.
        /// </summary>
        private static bool isReady = false;
        public static Type[] NoTypes = new Type[0];
        /// <summary>
        /// Slots are addressed by fixed numbers, and FillTables writes only some of them (the
        /// highest here is 670). Every other slot stays null, as does any slot whose lookup found
        /// nothing, so readers must handle null entries.
        /// </summary>
        public static MethodInfo[] MethodCache = new MethodInfo[692];
        public static ConstructorInfo[] ConstructorCache = new ConstructorInfo[54];
        /// <summary>
        /// Holds runtime System.Net types at fixed indices. Index 8 is SocketException, 16 is
        /// IPAddress, 26 is WebException and 35 is GatewayIPAddressInformation; FillTables reuses
        /// these as declaring and parameter types.
        /// </summary>
        public static Type[] WrapperTypes = new Type[41];
        public static Type[] ProxyTypes = new Type[27];

        /// <summary>
        /// Keyed by proxy wrapper type; each value pairs the matching runtime type with its factory
        /// delegate. The capacity of 41 equals the WrapperTypes length. Dictionary.Add throws on a
        /// duplicate key, so each wrapper may be registered only once.
        /// </summary>
        private static readonly Dictionary<Type, TypeDelegatePair> wrapperInfoByType = new Dictionary<Type, TypeDelegatePair>(41);
        /// <summary>
        /// These public delegate fields are null until something assigns them; invoking one before
        /// that throws NullReferenceException.
        /// </summary>
        public static Action<System.Collections.IList, System.Collections.IList, System.Collections.IList, int> CopyListRange;
        public static Func<bool> IsAvailable;
        public static Func<bool> IsSupported;
        public static Func<bool> IsConnected;
        public static Func<short, short> ConvertShortOne;
        public static Func<int, int> ConvertIntOne;
        public static Func<long, long> ConvertLongOne;
        public static Func<short, short> ConvertShortTwo;
        public static Func<int, int> ConvertIntTwo;
        public static Func<long, long> ConvertLongTwo;
        public static Func<string, AsyncCallback, object, IAsyncResult> BeginStringOperation;
        public static Func<string, AsyncCallback, object, IAsyncResult> BeginStringOperationAlt;
        public static Func<string, AsyncCallback, object, IAsyncResult> BeginStringOperationExtra;
        public static Func<string, AsyncCallback, object, IAsyncResult> BeginStringOperationLast;
        public static Func<string> ReadStringValue;
        public static Func<System.Net.Cache.RequestCachePolicy> GetCachePolicy;
        public static Action<System.Net.Cache.RequestCachePolicy> SetCachePolicy;
        public static Func<System.Net.IWebProxy> GetProxy;
        public static Action<System.Net.IWebProxy> SetProxy;
        public static Func<System.Net.IWebProxy> GetDefaultProxy;
        public static Func<string, System.Net.IWebRequestCreate, bool> TryRegisterPrefix;
        public static Func<System.Net.Cache.RequestCachePolicy> GetDefaultCachePolicy;
        public static Action<System.Net.Cache.RequestCachePolicy> SetDefaultCachePolicy;
        public static Func<int> GetIntValueOne;
        public static Action<int> SetIntValueOne;
        public static Func<int> GetIntValueTwo;
        public static Action<int> SetIntValueTwo;
        public static Func<string, bool> IsValidName;
        public static Func<string, bool, bool> IsValidNameWithFlag;
        public static Func<bool> IsEnabled;
        public static Func<int> GetIntValueThree;
        /// <summary>
        /// Private factories for proxy wrappers. FillTables assigns CreateIPAddress and
        /// CreateGatewayAddressInformation and stores each in wrapperInfoByType.
        /// </summary>
        private static Func<IxdaRen.System.Net.Sockets.IPv6MulticastOption> CreateIPv6MulticastOption;
        private static Func<IxdaRen.System.Net.Sockets.IPPacketInformation> CreateIPPacketInformation;
        private static Func<IxdaRen.System.Net.Sockets.LingerOption> CreateLingerOption;
        private static Func<IxdaRen.System.Net.Sockets.MulticastOption> CreateMulticastOption;
        private static Func<IxdaRen.System.Net.Sockets.NetworkStream> CreateNetworkStream;
        private static Func<IxdaRen.System.Net.Sockets.SendPacketsElement> CreateSendPacketsElement;
        private static Func<IxdaRen.System.Net.Sockets.Socket> CreateSocket;
        private static Func<IxdaRen.System.Net.Sockets.SocketAsyncEventArgs> CreateSocketAsyncEventArgs;
        private static Func<IxdaRen.System.Net.Sockets.SocketException> CreateSocketException;
        private static Func<IxdaRen.System.Net.Sockets.SocketInformation> CreateSocketInformation;
        private static Func<IxdaRen.System.Net.Sockets.TcpClient> CreateTcpClient;
        private static Func<IxdaRen.System.Net.Sockets.TcpListener> CreateTcpListener;
        private static Func<IxdaRen.System.Net.Sockets.UdpClient> CreateUdpClient;
        private static Func<IxdaRen.System.Net.EndPoint> CreateEndPoint;
        private static Func<IxdaRen.System.Net.IPEndPoint> CreateIPEndPoint;
        private static Func<IxdaRen.System.Net.IPHostEntry> CreateIPHostEntry;
        private static Func<IxdaRen.System.Net.IPAddress> CreateIPAddress;
        private static Func<IxdaRen.System.Net.WebRequest> CreateWebRequest;
        private static Func<IxdaRen.System.Net.WebResponse> CreateWebResponse;
        private static Func<IxdaRen.System.Net.HttpWebResponse> CreateHttpWebResponse;
        private static Func<IxdaRen.System.Net.HttpWebRequest> CreateHttpWebRequest;
        private static Func<IxdaRen.System.Net.CookieContainer> CreateCookieContainer;
        private static Func<IxdaRen.System.Net.SocketAddress> CreateSocketAddress;
        private static Func<IxdaRen.System.Net.WebHeaderCollection> CreateWebHeaderCollection;
        private static Func<IxdaRen.System.Net.SocketPermission> CreateSocketPermission;
        private static Func<IxdaRen.System.Net.WebException> CreateWebException;
        private static Func<IxdaRen.System.Net.NetworkInformation.NetworkInterface> CreateNetworkInterface;
        private static Func<IxdaRen.System.Net.NetworkInformation.PhysicalAddress> CreatePhysicalAddress;
        private static Func<IxdaRen.System.Net.NetworkInformation.IPv4InterfaceStatistics> CreateIPv4InterfaceStatistics;
        private static Func<IxdaRen.System.Net.NetworkInformation.IPInterfaceProperties> CreateIPInterfaceProperties;
        private static Func<IxdaRen.System.Net.NetworkInformation.UnicastIPAddressInformationCollection> CreateUnicastAddressCollection;
        private static Func<IxdaRen.System.Net.NetworkInformation.MulticastIPAddressInformationCollection> CreateMulticastAddressCollection;
        private static Func<IxdaRen.System.Net.NetworkInformation.MulticastIPAddressInformation> CreateMulticastAddressInformation;
        private static Func<IxdaRen.System.Net.NetworkInformation.GatewayIPAddressInformationCollection> CreateGatewayAddressCollection;
        private static Func<IxdaRen.System.Net.NetworkInformation.GatewayIPAddressInformation> CreateGatewayAddressInformation;
        private static Func<IxdaRen.System.Net.NetworkInformation.IPAddressCollection> CreateIPAddressCollection;
        private static Func<IxdaRen.System.Net.NetworkInformation.IPAddressInformationCollection> CreateIPAddressInformationCollection;
        private static Func<IxdaRen.System.Net.NetworkInformation.IPAddressInformation> CreateIPAddressInformation;
        private static Func<IxdaRen.System.Net.NetworkInformation.UnicastIPAddressInformation> CreateUnicastAddressInformation;
        private static Func<IxdaRen.System.Net.NetworkInformation.NetworkAvailabilityEventArgs> CreateNetworkAvailabilityEventArgs;

        /// <summary>
        /// Returns the factory registered for TWrapper. Any type FillTables did not register ends
        /// in the exception below.
        /// </summary>
        internal static Func<TWrapper> GetCreateInstanceFunc<TWrapper>() where TWrapper : IxdaRen.GoodOldSockets.Internal.IProxyMarker {
            TypeDelegatePair pair;
            if (wrapperInfoByType.TryGetValue(typeof(TWrapper), out pair)) {
                // The cast succeeds because FillTables stores a Func of the same wrapper type
                // under that key, for example a Func<IxdaRen.System.Net.IPAddress> under
                // typeof(IxdaRen.System.Net.IPAddress). A mismatched registration would throw
                // InvalidCastException here.
                return (Func<TWrapper>)pair.DelegateValue;
            }
            throw new Exception("GetCreateInstanceFunc<TWrapper>: WrapperTypeInfo not found");
        }

        /// <summary>
        /// The runtime runs this once, before the first access to any static member, so the tables
        /// are filled before GetCreateInstanceFunc can read them. If FillTables throws, every later
        /// access fails with TypeInitializationException.
        /// </summary>
        static TypeFactory() { FillTables(); }

        /// <summary>
        /// Compares by namespace and simple name only, not by type identity. For example,
        /// List&lt;int&gt; and List&lt;string&gt; both report System.Collections.Generic and
        /// "List`1", so they count as equal; equally named types from different assemblies also
        /// match.
        /// </summary>
        private static bool AreSameType(Type first, Type second) { return first.Namespace == second.Namespace && first.Name == second.Name; }

        /// <summary>
        /// Scans every method that the flags select and keeps only those with this exact name. For
        /// each, it builds the list of declared parameter types and compares it position by
        /// position with AreSameType. It returns the first full match, or null.
        /// </summary>
        private static MethodInfo GetMethodByParameters(this Type type, string name, BindingFlags flags, Type[] parameterTypes) {
            for (int i = 0; i < parameterTypes.Length; i++) {
                // A null entry means an earlier lookup, such as GetArrayType on a null type,
                // already failed; returning null keeps that failure as an empty cache slot.
                if (parameterTypes[i] == null) { return null; }
            }

            MethodInfo[] methods = type.GetMethods(flags);
            for (int m = 0; m < methods.Length; m++) {
                MethodInfo method = methods[m];
                if (method.Name != name) { continue; }

                ParameterInfo[] parameters = method.GetParameters();
                Type[] actualTypes = new Type[parameters.Length];
                int p;
                for (p = 0; p < parameters.Length; p++) {
                    actualTypes[p] = parameters[p].ParameterType;
                }

                // Overloads with a different parameter count are skipped here, before any types
                // are compared.
                if (actualTypes.Length != parameterTypes.Length) { continue; }

                bool matches = true;
                for (int k = 0; k < actualTypes.Length; k++) {
                    if (!AreSameType(actualTypes[k], parameterTypes[k])) {
                        matches = false;
                        break;
                    }
                }

                // GetMethods returns methods in no guaranteed order, so if two overloads match by
                // name alone, which one is returned is not fixed.
                if (matches) { return method; }
            }

            return null;
        }

        /// <summary>
        /// XorWithKey writes into the caller's array, so the encoded bytes are overwritten.
        /// Applying the same key twice restores the original bytes.
        /// </summary>
        private static string DecodeName(byte[] encoded) { return Encoding.UTF8.GetString(XorWithKey(nameBytes, encoded)); }

        private static byte[] XorWithKey(byte[] key, byte[] data) {
            // The key index wraps with the modulo: with a 4-byte key and 6 data bytes, byte 4 uses
            // key[0] and byte 5 uses key[1].
            for (int i = 0; i < data.Length; i++) { data[i] = (byte)(data[i] ^ key[i % key.Length]); }

            return data;
        }

        /// <summary>
        /// Type.GetConstructor(Type[]) searches public instance constructors only and returns null
        /// when none match the exact parameter list.
        /// </summary>
        private static ConstructorInfo GetConstructorByParameters(this Type type, Type[] parameterTypes) {
            for (int i = 0; i < parameterTypes.Length; i++) {
                if (parameterTypes[i] == null) { return null; }
            }

            return type.GetConstructor(parameterTypes);
        }

        /// <summary>
        /// Passes the types to Type.GetMethod with the default binder, whereas
        /// GetMethodByParameters matches parameters by namespace and name.
        /// </summary>
        private static MethodInfo FindMethod(this Type type, string name, BindingFlags flags, Type[] parameterTypes) {
            for (int i = 0; i < parameterTypes.Length; i++) {
                if (parameterTypes[i] == null) { return null; }
            }

            return type.GetMethod(name, flags, null, parameterTypes, null);
        }

        /// <summary>
        /// A null type passes straight through, so a missing element type becomes a null entry that
        /// the lookup helpers turn into a null result.
        /// </summary>
        private static Type GetArrayType(this Type type) {
            if (type == null) { return null; }

            return type.MakeArrayType();
        }

        private static Type GetByRefType(this Type type) {
            if (type == null) { return null; }

            return type.MakeByRefType();
        }

        /// <summary>
        /// Fills the table slots that the wrappers read and registers the factories that
        /// ProxyEnumerator asks for. Runtime members are taken by typed reference.
        /// </summary>
        private static void FillTables() {
            // slots[i] has length i, giving one array for each parameter count from 0 to 7.
            Type[][] slots = new Type[8][];
            for (int i = 0; i < slots.Length; i++) { slots[i] = new Type[i]; }
            // Including NonPublic lets the lookups find non-public members; the serialization
            // lookups add DeclaredOnly on top of these flags.
            const BindingFlags instance = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

            // These assignments must come first, because the constructor and method lookups below
            // read indices 8, 16, 26 and 35.
            WrapperTypes[8] = typeof(System.Net.Sockets.SocketException);
            WrapperTypes[16] = typeof(System.Net.IPAddress);
            WrapperTypes[26] = typeof(System.Net.WebException);
            WrapperTypes[35] = typeof(System.Net.NetworkInformation.GatewayIPAddressInformation);
            Type endPoint = typeof(System.Net.IPEndPoint);
            Type gateways = typeof(System.Net.NetworkInformation.GatewayIPAddressInformationCollection);
            Type addresses = typeof(System.Net.NetworkInformation.IPAddressCollection);

            // Looks up the IPEndPoint constructor taking an IPAddress and an int.
            ConstructorCache[34] = endPoint.GetConstructorByParameters(FillTypeSlots(slots, WrapperTypes[16], typeof(int)));
            ConstructorCache[36] = typeof(System.Net.IPHostEntry).GetConstructorByParameters(NoTypes);
            // Looks up the IPAddress constructor taking a single long.
            ConstructorCache[37] = WrapperTypes[16].GetConstructorByParameters(FillTypeSlots(slots, typeof(long)));
            ConstructorCache[40] = typeof(System.Net.CookieContainer).GetConstructorByParameters(NoTypes);

            // Property getters are found by their accessor name, for example
            // "get_NativeErrorCode".
            MethodCache[216] = WrapperTypes[8].FindMethod("get_" + nameof(System.Net.Sockets.SocketException.NativeErrorCode), instance, NoTypes);
            MethodCache[308] = endPoint.FindMethod("get_" + nameof(System.Net.IPEndPoint.Address), instance, NoTypes);
            MethodCache[311] = endPoint.FindMethod("get_" + nameof(System.Net.IPEndPoint.Port), instance, NoTypes);
            // The Func<string, IPAddress> delegate type selects the Parse overload that takes a
            // string, and the slot stores that static method's handle.
            MethodCache[330] = new Func<string, System.Net.IPAddress>(System.Net.IPAddress.Parse).Method;
            MethodCache[340] = WrapperTypes[16].FindMethod("get_" + nameof(System.Net.IPAddress.AddressFamily), instance, NoTypes);
            Type[] serialization = FillTypeSlots(slots, typeof(System.Runtime.Serialization.SerializationInfo), typeof(System.Runtime.Serialization.StreamingContext));
            // DeclaredOnly means only a GetObjectData declared on HttpWebResponse itself matches.
            // One inherited from a base class leaves this slot null.
            MethodCache[432] = typeof(System.Net.HttpWebResponse).GetMethodByParameters(nameof(System.Runtime.Serialization.ISerializable.GetObjectData), instance | BindingFlags.DeclaredOnly, serialization);
            MethodCache[519] = typeof(System.Net.HttpWebRequest).GetMethodByParameters(nameof(System.Runtime.Serialization.ISerializable.GetObjectData), instance | BindingFlags.DeclaredOnly, serialization);
            MethodCache[582] = WrapperTypes[26].FindMethod("get_" + nameof(System.Net.WebException.Response), instance, NoTypes);
            MethodCache[583] = WrapperTypes[26].FindMethod("get_" + nameof(System.Net.WebException.Status), instance, NoTypes);

            Type[] one = FillTypeSlots(slots, WrapperTypes[35]);
            // nameof(ICollection<int>.Add) yields just "Add"; the int type argument only makes the
            // expression compile. Here one holds the single GatewayIPAddressInformation parameter
            // type.
            MethodCache[653] = gateways.GetMethodByParameters(nameof(ICollection<int>.Add), instance, one);
            MethodCache[654] = gateways.GetMethodByParameters(nameof(ICollection<int>.Clear), instance, NoTypes);
            MethodCache[655] = gateways.GetMethodByParameters(nameof(ICollection<int>.Contains), instance, one);
            // Matches CopyTo(GatewayIPAddressInformation[], int).
            MethodCache[656] = gateways.GetMethodByParameters(nameof(ICollection<int>.CopyTo), instance, FillTypeSlots(slots, WrapperTypes[35].GetArrayType(), typeof(int)));
            MethodCache[658] = gateways.GetMethodByParameters(nameof(ICollection<int>.Remove), instance, one);
            MethodCache[659] = gateways.GetMethodByParameters("get_" + nameof(ICollection<int>.Count), instance, NoTypes);
            MethodCache[660] = gateways.GetMethodByParameters("get_" + nameof(ICollection<int>.IsReadOnly), instance, NoTypes);

            // one is reassigned to the single IPAddress parameter type for the IPAddressCollection
            // lookups that follow.
            one = FillTypeSlots(slots, WrapperTypes[16]);
            MethodCache[663] = addresses.GetMethodByParameters(nameof(ICollection<int>.Add), instance, one);
            MethodCache[664] = addresses.GetMethodByParameters(nameof(ICollection<int>.Clear), instance, NoTypes);
            MethodCache[665] = addresses.GetMethodByParameters(nameof(ICollection<int>.Contains), instance, one);
            // Matches CopyTo(IPAddress[], int) on IPAddressCollection.
            MethodCache[666] = addresses.GetMethodByParameters(nameof(ICollection<int>.CopyTo), instance, FillTypeSlots(slots, WrapperTypes[16].GetArrayType(), typeof(int)));
            MethodCache[668] = addresses.GetMethodByParameters(nameof(ICollection<int>.Remove), instance, one);
            MethodCache[669] = addresses.GetMethodByParameters("get_" + nameof(ICollection<int>.Count), instance, NoTypes);
            MethodCache[670] = addresses.GetMethodByParameters("get_" + nameof(ICollection<int>.IsReadOnly), instance, NoTypes);

            // The factory field must be set before the pair is built, because the pair captures
            // the field's current value; a null field would register a null delegate.
            CreateIPAddress = NewIPAddress;
            // The key is the proxy type and the pair holds the runtime IPAddress type together
            // with its factory, which GetCreateInstanceFunc later returns.
            wrapperInfoByType.Add(typeof(IxdaRen.System.Net.IPAddress), new TypeDelegatePair(WrapperTypes[16], CreateIPAddress));
            CreateGatewayAddressInformation = NewGatewayIPAddressInformation;
            // Registers the GatewayIPAddressInformation wrapper under the runtime type at index
            // 35.
            wrapperInfoByType.Add(typeof(IxdaRen.System.Net.NetworkInformation.GatewayIPAddressInformation), new TypeDelegatePair(WrapperTypes[35], CreateGatewayAddressInformation));
            isReady = true;
        }
    }
}

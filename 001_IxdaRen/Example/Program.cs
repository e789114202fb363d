/*
 * Parses an address and a port from the arguments into the wrapper's IPAddress and IPEndPoint. It
 * prints the address family and the end point, then tests Equals against a second end point built
 * from the same text. Too few arguments, or an address that does not parse, return 1.
 */
using System;
using IxdaRen.System.Net;

// Usage: dotnet run --project 001_IxdaRen/Example -- ADDRESS PORT
if (args.Length < 2)
{
	Console.WriteLine("usage: Example ADDRESS PORT");
	return 1;
}

IPAddress address;
try
{
	address = IPAddress.Parse(args[0]);
}
catch (FormatException error)
{
	Console.WriteLine("Parse failed: " + error.Message);
	return 1;
}

IPEndPoint endPoint = new IPEndPoint(address, int.Parse(args[1]));
Console.WriteLine("Address: " + address);
Console.WriteLine("Family: " + address.AddressFamily);
Console.WriteLine("End point: " + endPoint + " (Address " + endPoint.Address + ", Port " + endPoint.Port + ")");
Console.WriteLine("Equals a new one: " + endPoint.Equals(new IPEndPoint(IPAddress.Parse(args[0]), int.Parse(args[1]))));
return 0;

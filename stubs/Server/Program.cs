// Stands in for the game's web services and ad service: starts the stand-in server on
// 127.0.0.1:PORT (default 8080) and serves until killed.
using System;
using System.Threading;

public static class Program
{
	public static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
		StubServer.Start(port);
		Console.WriteLine("serving on http://127.0.0.1:" + port + "/");
		Thread.Sleep(Timeout.Infinite);
	}
}

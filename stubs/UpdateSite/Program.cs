// Start of the update site stand-in (see UpdateSiteServer.cs): UpdateSite.exe FILES_FOLDER [PORT]
using System;
using System.Threading;

namespace StubUpdateSite
{
	static class Program
	{
		static void Main(string[] args)
		{
			UpdateSiteServer server = new UpdateSiteServer(args[0], args.Length > 1 ? int.Parse(args[1]) : 8080);
			new StatisticsService(server);
			Console.WriteLine("Update site stand-in: serving {0} on {1}", server.FilesFolder, server.ProxyUrl);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}

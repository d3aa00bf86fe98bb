// Stand-in for the PrileNor web services: starts the server on 127.0.0.1 at the port given and
// prints, for each AppConfig address, the URL that serves it.
using System;
using System.Threading;

namespace PrileNorServices
{
    static class Program
    {
        static void Main(string[] args)
        {
            ServicesServer server = ServicesServer.Start(args.Length > 0 ? int.Parse(args[0]) : 0);
            foreach (var path in ServicesServer.Paths)
                Console.WriteLine(path.Key + " " + server.Url(path.Key));
            Thread.Sleep(Timeout.Infinite);
        }
    }
}

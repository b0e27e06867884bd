// Stands in for the game's server: runs the portal stand-in on --urls (default http://127.0.0.1:5080) until Ctrl-C.
using System;
using System.Linq;
using Microsoft.Extensions.Hosting;

namespace Portal
{
    static class Program
    {
        static void Main(string[] args)
        {
            int at = Array.IndexOf(args, "--urls");
            string url = at >= 0 && at + 1 < args.Length ? args[at + 1]
                : args.FirstOrDefault(a => a.StartsWith("--urls="))?.Substring("--urls=".Length) ?? "http://127.0.0.1:5080";
            var app = PortalServer.Start(url);
            Console.WriteLine($"Portal stand-in listening on {url} (Ctrl-C to stop)");
            app.WaitForShutdown();
        }
    }
}

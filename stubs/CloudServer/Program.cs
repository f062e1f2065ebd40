// Starts the stand-in for the UDI cloud server from the command line:
//   CloudServer <port> [data file]
// The data file defaults to cloud.json beside the program. Ctrl+C stops it.
using System;
using System.IO;
using System.Threading;

namespace CloudServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port;
            if (args.Length < 1 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: CloudServer <port> [data file]");
                return 2;
            }
            string dataFile = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cloud.json");
            Server server = new Server();
            server.Start(port, dataFile);
            Console.WriteLine("Serving " + dataFile + " on " + server.Url + " (Ctrl+C stops)");
            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                stop.Set();
            };
            stop.WaitOne();
            server.Stop();
            return 0;
        }
    }
}

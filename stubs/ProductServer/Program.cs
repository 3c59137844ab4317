// Stand-in for the maker's servers: runs the ProductServer until Enter is pressed.
// Usage: ProductServer.exe [port] [data folder]
using System;
using System.IO;

namespace ProductServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8730;
            string data = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ProductServerData");
            using (var server = new ProductServer(data, port))
            {
                server.Start();
                Console.WriteLine("Serving " + data + " at " + server.BaseUrl + "; Enter stops.");
                Console.ReadLine();
            }
        }
    }
}

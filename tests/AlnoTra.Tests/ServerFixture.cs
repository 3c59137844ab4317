using System;
using System.IO;
using System.Threading;
using Xunit;

namespace AlnoTra.Tests
{
    /// <summary>
    /// Runs the server stand-in on the port App.config points the program at.
    /// </summary>
    public sealed class ServerFixture : IDisposable
    {
        private readonly ProductServer.ProductServer _server;

        public ServerFixture()
        {
            _server = new ProductServer.ProductServer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ProductServerData"), 8730);
            _server.Start();
        }

        public void Dispose() => _server.Dispose();

        /// <summary>Waits up to ten seconds for the condition.</summary>
        public static bool WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 200 && !condition(); i++)
                Thread.Sleep(50);
            return condition();
        }
    }

    [CollectionDefinition("Server")]
    public class ServerCollection : ICollectionFixture<ServerFixture>
    {
    }
}

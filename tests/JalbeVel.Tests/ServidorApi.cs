/*
 * Starts the service once for the whole "Servidor" test collection: xUnit creates ServidorApi
 * before the collection's first test and disposes it after its last, so the constructor blocks
 * until the service accepts TCP connections.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace JalbeVel.Tests
{
    /// <summary>
    /// Starts the stand-in service of stubs/ApiServer, as built with the solution, at the ApiUrl of
    /// the program's App.config, and stops it when the tests are done.
    /// </summary>
    public sealed class ServidorApi : IDisposable
    {
        private readonly Process proceso;

        public ServidorApi()
        {
            Uri url = new Uri(ConfigurationManager.AppSettings["ApiUrl"]);
            DirectoryInfo raiz = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Walks up from the test output folder to the folder holding the solution file.
            while (!File.Exists(Path.Combine(raiz.FullName, "JalbeVel.sln")))
                raiz = raiz.Parent;
            // If several builds exist, the most recently written ApiServer.dll is used.
            string dll = Directory.GetFiles(Path.Combine(raiz.FullName, "stubs", "ApiServer", "bin"), "ApiServer.dll", SearchOption.AllDirectories)
                .OrderByDescending(File.GetLastWriteTimeUtc).First();

            // Only the scheme, host and port of ApiUrl are passed as --urls.
            proceso = Process.Start(new ProcessStartInfo("dotnet", "\"" + dll + "\" --urls " + url.GetLeftPart(UriPartial.Authority))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = Path.GetDirectoryName(dll)
            });
            proceso.BeginOutputReadLine();

            // Polls every 200 ms; after 150 failed tries, or once the process has exited, the
            // filter lets the SocketException propagate, so the wait lasts about 30 seconds at
            // most.
            for (int intento = 0; ; intento++)
            {
                try
                {
                    using (new TcpClient(url.Host, url.Port)) return;
                }
                catch (SocketException) when (intento < 150 && !proceso.HasExited)
                {
                    Thread.Sleep(200);
                }
            }
        }

        public void Dispose()
        {
            proceso.Kill();
            proceso.WaitForExit();
        }
    }

    [CollectionDefinition("Servidor")]
    public class ServidorCollection : ICollectionFixture<ServidorApi>
    {
    }
}

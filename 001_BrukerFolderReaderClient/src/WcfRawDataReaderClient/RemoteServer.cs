using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;

namespace WcfRawDataReaderClient
{
    /// <summary>
    /// Starts the helper executable for one data file and connects to it over net.tcp on a free
    /// loopback port.
    /// </summary>
    static class RemoteServer
    {
        private static readonly TimeSpan StartTimeout = TimeSpan.FromSeconds(60);

        /// <summary>
        /// Returns a client on which Open(fileName, parameters) has succeeded, or null when the
        /// helper exits, refuses the file, or does not listen within StartTimeout.
        /// </summary>
        public static RemoteSideReaderClient Start(string fileName, byte[] parameters, string servicePath, string arguments)
        {
            var port = FreePort();
            var helper = Process.Start(new ProcessStartInfo(servicePath, (port + " " + arguments).Trim())
            {
                UseShellExecute = false,
                CreateNoWindow = true
            });

            // The same limits and timeouts as the helper's Server.
            var binding = new NetTcpBinding(SecurityMode.None)
            {
                SendTimeout = TimeSpan.MaxValue,
                ReceiveTimeout = TimeSpan.MaxValue,
                MaxReceivedMessageSize = Int32.MaxValue,
                MaxBufferSize = Int32.MaxValue,
                MaxBufferPoolSize = Int32.MaxValue,
                ReaderQuotas =
                {
                    MaxArrayLength = Int32.MaxValue,
                    MaxBytesPerRead = Int32.MaxValue,
                    MaxStringContentLength = Int32.MaxValue
                }
            };
            var address = new EndpointAddress(String.Format("net.tcp://localhost:{0}/wcfRawDataReaderService/{0}", port));

            var deadline = DateTime.UtcNow + StartTimeout;
            while (!helper.HasExited && DateTime.UtcNow < deadline)
            {
                // A failed call faults the channel, so each try gets a new client.
                var client = new RemoteSideReaderClient(binding, address);
                try
                {
                    client.Open(fileName, parameters);
                    return client;
                }
                catch (Exception e) when (e is EndpointNotFoundException || e is SocketException)
                {
                    // The client's own Abort would try the refused connection again.
                    client.ChannelFactory.Abort();
                    Thread.Sleep(200);
                }
                catch (FaultException)
                {
                    client.ChannelFactory.Abort();
                    break;
                }
            }
            if (!helper.HasExited)
                helper.Kill();
            return null;
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}

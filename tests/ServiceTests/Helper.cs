/*
 * Shared plumbing for the service tests. It starts the merged helper executable under Mono, picks
 * a free loopback port, and writes the 45-byte calibration parameter block. Open connects a
 * net.tcp client to the helper's reader service, retrying until the helper listens. HostInProcess
 * hosts the same service on a background thread instead, so a test keeps the FolderReaderService
 * instance and can read its conversion details. RunOnStaThread runs UI code on an STA thread and
 * rethrows any failure wrapped.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using BrukerFolderReaderService;
using WcfRawDataReaderService;

namespace ServiceTests
{
    static class Helper
    {
        public static string ExePath
        {
            get { return System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BrukerFolderReaderServiceMerged.exe"); }
        }

        public static int FreePort()
        {
            // Port 0 asks the OS for an unused port, which is read back from the bound endpoint
            // and then released for the helper to take.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public static Process StartHelper(params string[] args)
        {
            // Output is redirected so tests can read what the helper prints. The executable path
            // is quoted, but the arguments are joined as they are, so callers must quote paths
            // themselves, as the DEBUG test does.
            var info = new ProcessStartInfo("mono", "\"" + ExePath + "\" " + string.Join(" ", args))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            return Process.Start(info);
        }

        /// <summary>
        /// 45 bytes in MzCalibratorParameters.Deserialize's order.
        /// </summary>
        public static byte[] Parameters(bool calibrate, double cutoff, double window, double mz1, double mz2, int charge1, int charge2)
        {
            // Writes a leading int of 1, then the 1-byte calibrate flag, four doubles and two
            // ints: 4 + 1 + 32 + 8 = 45 bytes.
            var memory = new System.IO.MemoryStream();
            var writer = new System.IO.BinaryWriter(memory);
            writer.Write(1);
            writer.Write(calibrate);
            writer.Write(cutoff);
            writer.Write(window);
            writer.Write(mz1);
            writer.Write(mz2);
            writer.Write(charge1);
            writer.Write(charge2);
            return memory.ToArray();
        }

        /// <summary>
        /// Opens fileName on the helper listening at port, retrying with a new channel until it
        /// listens (at most 60 s).
        /// </summary>
        public static IRemoteSideReader Open(int port, string fileName, byte[] parameters)
        {
            // The size limits and reader quotas are raised to their maximums so that a whole scan
            // fits in one message.
            var binding = new NetTcpBinding(SecurityMode.None)
            {
                SendTimeout = TimeSpan.FromMinutes(2),
                ReceiveTimeout = TimeSpan.MaxValue,
                MaxReceivedMessageSize = int.MaxValue,
                MaxBufferSize = int.MaxValue,
                ReaderQuotas = { MaxArrayLength = int.MaxValue, MaxBytesPerRead = int.MaxValue, MaxStringContentLength = int.MaxValue }
            };
            // The port appears twice: once as the TCP port and once as the last path segment.
            var address = new EndpointAddress(string.Format("net.tcp://localhost:{0}/wcfRawDataReaderService/{0}", port));
            var deadline = DateTime.UtcNow.AddSeconds(60);
            while (true)
            {
                // A new factory is made for each attempt, because a failed attempt aborts its
                // factory below.
                var factory = new ChannelFactory<IRemoteSideReader>(binding, address);
                try
                {
                    var channel = factory.CreateChannel();
                    channel.Open(fileName, parameters);
                    return channel;
                }
                catch (Exception e) when (e is EndpointNotFoundException || e is SocketException)
                {
                    factory.Abort();
                    // After 60 seconds the last connection failure is rethrown.
                    if (DateTime.UtcNow > deadline)
                        throw;
                    Thread.Sleep(200);
                }
            }
        }

        /// <summary>
        /// Hosts the service as the helper's service mode does, on a background thread of this
        /// process, and returns it with a client opened on fileName. The client starts only once the
        /// host listens: Mono's type loader can fail when both load the same WCF types at once.
        /// </summary>
        public static IRemoteSideReader HostInProcess(FolderReaderService service, string fileName, byte[] parameters)
        {
            var port = FreePort();
            // The host runs on a background thread, so it does not keep the test process alive.
            new Thread(() => Server.Start(port.ToString(), service)) { IsBackground = true }.Start();
            var deadline = DateTime.UtcNow.AddSeconds(60);
            // Polls the active TCP listeners every 100 ms until one uses port. After 60 s it goes
            // on anyway, and Open's own retries take over.
            while (!IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners().Any(listener => listener.Port == port) && DateTime.UtcNow < deadline)
                Thread.Sleep(100);
            return Open(port, fileName, parameters);
        }

        public static void RunOnStaThread(Action action)
        {
            // The exception is captured because one thrown on another thread would not reach the
            // caller; it is rethrown wrapped after Join.
            Exception failure = null;
            var thread = new Thread(() =>
            {
                try { action(); }
                catch (Exception e) { failure = e; }
            });
            // The apartment state is set before Start, since it cannot change once the thread
            // runs, and WinForms dialogs need STA.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (failure != null)
                throw new Exception("Failed on the STA thread", failure);
        }
    }
}

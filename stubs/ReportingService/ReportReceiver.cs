// Stand-in for the maker's crash reporting service: receives each report that the helper's crash
// dialog sends (an HTTP POST of the report XML) and stores it as a file.
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace ReportingService
{
    public class ReportReceiver : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string folder;
        private int count;

        /// <summary>
        /// prefix such as http://localhost:8085/CustomerReporting/ ; reports go to folder as
        /// report-1.xml, report-2.xml, ...
        /// </summary>
        public ReportReceiver(string prefix, string folder)
        {
            this.folder = folder;
            Directory.CreateDirectory(folder);
            listener.Prefixes.Add(prefix);
            listener.Start();
            new Thread(Receive) { IsBackground = true }.Start();
        }

        private void Receive()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                using (var reader = new StreamReader(context.Request.InputStream))
                {
                    var path = Path.Combine(folder, "report-" + Interlocked.Increment(ref count) + ".xml");
                    File.WriteAllText(path, reader.ReadToEnd());
                    Console.WriteLine("Stored {0}", path);
                }
                context.Response.StatusCode = 200;
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }

        public static void Main(string[] args)
        {
            var prefix = args.Length > 0 ? args[0] : "http://localhost:8085/CustomerReporting/";
            var folder = args.Length > 1 ? args[1] : "reports";
            using (new ReportReceiver(prefix, folder))
            {
                Console.WriteLine("Receiving reports at {0}, storing them in {1}", prefix, Path.GetFullPath(folder));
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}

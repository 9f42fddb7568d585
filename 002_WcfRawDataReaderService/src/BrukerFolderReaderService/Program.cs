using System;
using System.IO;
using Pritelio.CustomerService.Reporting;
using WcfRawDataReaderService;

namespace BrukerFolderReaderService
{
    static class Program
    {
        private static UnhandledExceptionReporter exceptionReporter;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Started first so failures while opening or reading are reported.
            exceptionReporter = new UnhandledExceptionReporter("Bruker Folder Loader");
            exceptionReporter.Start();

            // Useful for debugging, allows us to run the code in this project from a console and a debugger is attached
            if (args.Length > 1 && args[0] == "DEBUG")
            {
                // "DEBUG <path>" reads the folder in-process without calibration; it needs both
                // arguments.
                var brukerFolderReader = new BrukerFolderReader(new FileInfo(args[1]), new NoMzCalibration());
                while (brukerFolderReader.MoveNext())
                    Console.WriteLine("Scannumber {0}", brukerFolderReader.Current.ScanNumber);
            }
            else if (args.Length > 0)
            {
                // Any other first argument goes to Server.Start; with no arguments the process
                // just exits.
                Server.Start(args[0], new FolderReaderService());
            }
        }
    }
}

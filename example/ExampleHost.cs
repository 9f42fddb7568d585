/*
 * Loads the plug-in assembly from a folder through MEF and resolves four exported functions with
 * Method. For each sample the user picks, it creates a reader and prints one line per scan until
 * the read function gives null. It then prints the length of every stream belonging to that file.
 * All sample and scan data arrive as string-keyed dictionaries and must be cast to the expected
 * types.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace ExampleHost
{
    /// <summary>
    /// Does the host application's part: finds the plug-in's methods by their contract names, lets
    /// the user pick samples, reads every scan of each and lists the data files' streams.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            var folder = args.Length > 0 ? args[0] : AppDomain.CurrentDomain.BaseDirectory;
            // Only BrukerFolderReaderClient.dll in that folder is cataloged, so every export must
            // come from that assembly.
            using (var container = new CompositionContainer(new DirectoryCatalog(folder, "BrukerFolderReaderClient.dll")))
            {
                var openFiles = Method<Func<IWin32Window, IEnumerable<IDictionary<string, object>>>>(container, "MsDataImportCreateJobMethod");
                var createReader = Method<Func<string, byte[], IDisposable>>(container, "MsDataCreateReaderMethod");
                var readNextScan = Method<Func<IDisposable, IDictionary<string, object>>>(container, "MsDataReadSpectraMethod");
                var streams = Method<Func<string, IEnumerable<Stream>>>(container, "MsDataStreamsMethod");

                // ToList takes the whole selection before the first reader opens, and null is
                // passed as the dialog's owner window.
                foreach (var entry in openFiles(null).ToList())
                {
                    var fileName = (string)entry["fileName"];
                    Console.WriteLine("{0} ({1})", fileName, entry["tag"]);
                    using (var reader = createReader(fileName, (byte[])entry["parameters"]))
                    {
                        // readNextScan returns null once no scan is left, which ends the loop. The
                        // reader object is only ever handed back to readNextScan.
                        for (var scan = readNextScan(reader); scan != null; scan = readNextScan(reader))
                        {
                            var masses = (float[])scan["masses"];
                            Console.WriteLine("  scan {0} at {1}: {2} points, first m/z {3}", scan["scanNumber"], scan["retentionTime"],
                                masses.Length, masses.Length > 0 ? masses[0].ToString() : "-");
                        }
                    }
                    foreach (var stream in streams(fileName))
                    {
                        using (stream)
                            Console.WriteLine("  stream of {0} bytes", stream.Length);
                    }
                }
            }
        }

        private static T Method<T>(CompositionContainer container, string name)
        {
            // Resolves the export whose contract name is the prefix plus name and whose
            // MethodIdentifier metadata matches the fixed id. Single throws when no export or more
            // than one matches, so a missing or duplicated plug-in method stops the program here.
            return container.GetExports<T, IDictionary<string, object>>("Pritelio.Rothbury.Lcms." + name)
                .Single(e => (string)e.Metadata["MethodIdentifier"] == "62DF02FF-15EA-4AA3-9D91-B232C36B7E10").Value;
        }
    }
}

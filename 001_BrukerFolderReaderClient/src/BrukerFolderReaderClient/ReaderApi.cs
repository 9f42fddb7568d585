/*
 * Publishes MEF exports, all tagged with the same MethodIdentifier, that plug folder-based sample
 * import into a host. OpenFiles runs a two-page wizard and returns one imported-file record per
 * chosen folder. CreateReader starts a reader on a folder's single data file, and ReadNextScan
 * pulls scans from that reader one at a time. Streams opens the folder's data files for reading.
 * Readers run in a separate service executable whose path is built from this assembly's folder and
 * ServiceFolder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using WcfRawDataReaderClient;

namespace BrukerFolderReaderClient
{
    public static class ReaderApi
    {
        const string serviceExecutable = "BrukerFolderReaderServiceMerged.exe";

        static string serviceFolder = "BrukerFolderReader";
        /// <summary>
        /// Relative to this assembly's folder; with the default, ServicePath resolves to
        /// &lt;assembly folder&gt;\BrukerFolderReader\BrukerFolderReaderServiceMerged.exe, and a
        /// change affects only readers created afterwards.
        /// </summary>
        public static string ServiceFolder
        {
            get { return serviceFolder; }
            set { serviceFolder = value; }
        }
        
        [Export("Pritelio.Rothbury.Lcms.MsDataImportCreateJobMethod")]
        [ExportMetadata("Name", "Bruker Daltonics (.d)")]
        [ExportMetadata("MethodIdentifier", "62DF02FF-15EA-4AA3-9D91-B232C36B7E10")]
        public static IEnumerable<IDictionary<string, object>> OpenFiles(IWin32Window parent)
        {
            // Runs before LoadSettings so values saved under a previous application version are
            // carried over before they are read.
            UpgradeSettings();
            var parameters = new ImportParameters
            {
                CalibrationParameters = MzCalibrationParameters.LoadSettings(),
            };

            var wizard = new ImportWizard { Text = "Import Bruker Daltonics data" };

            wizard.AddPage(new BrukerFolderSelector(parameters));
            wizard.AddPage(new MzCalibrationPage(parameters.CalibrationParameters));

            if (wizard.ShowDialog(parent) == DialogResult.OK)
            {
                // Settings are saved and the tag and serialized calibration data computed only on
                // OK, and every selected sample gets the same tag and data.
                parameters.CalibrationParameters.SaveSettings();
                var tag = parameters.CalibrationParameters.ImportTag();
                var data = parameters.CalibrationParameters.Serialize();

                // The Select is lazy, so records are built only when the host enumerates the
                // result.
                return parameters.Samples.Select(f => ImportExportHelper.ImportedFile(f.FullName, tag, data));
            }

            // Cancelling yields an empty sequence rather than null.
            return new IDictionary<string, object>[0];
        }

        [Export("Pritelio.Rothbury.Lcms.MsDataCreateReaderMethod")]
        [ExportMetadata("MethodIdentifier", "62DF02FF-15EA-4AA3-9D91-B232C36B7E10")]
        public static IDisposable CreateReader(string fileName, byte[] parameters)
        {
            var dataFiles = BrukerFolderSelector.DataFiles(new DirectoryInfo(fileName)).ToList();

            // Same rule as the folder selector: no data file, or both analysis.baf and
            // analysis.yep present, is an error.
            if (dataFiles.Count != 1)
            {
                throw new InvalidOperationException("Cannot find data file");
            }

            return new ApplicationSideReader(dataFiles[0].FullName, parameters, ServicePath);
        }

        public static FileSystemInfo ServicePath
        {
            get
            {
                var thisAssembly = System.Reflection.Assembly.GetExecutingAssembly();
                var dllFolder = Path.GetDirectoryName(thisAssembly.Location);
                return new FileInfo(Path.Combine(dllFolder, Path.Combine(ServiceFolder, serviceExecutable)));
            }
        }

        [Export("Pritelio.Rothbury.Lcms.MsDataStreamsMethod")]
        [ExportMetadata("MethodIdentifier", "62DF02FF-15EA-4AA3-9D91-B232C36B7E10")]
        public static IEnumerable<Stream> Streams(string fileName)
        {
            try
            {
                var dataFiles = BrukerFolderSelector.DataFiles(new DirectoryInfo(fileName)).ToList();
                // A case-insensitive name sort fixes the order, so analysis.baf comes before
                // analysis.yep when both exist.
                dataFiles.Sort((f1, f2) => StringComparer.OrdinalIgnoreCase.Compare(f1.Name, f2.Name));
                // Each file is opened read-only, sharing reads, only when the sequence is
                // enumerated; the caller owns and must dispose every stream.
                return dataFiles.Select(f => f.Open(FileMode.Open, FileAccess.Read, FileShare.Read)).Cast<Stream>();
            }
            catch (ArgumentException e)
            {
                throw new InvalidOperationException("Invalid folder name", e);
            }
            catch (NotSupportedException e)
            {
                throw new InvalidOperationException("Invalid folder name", e);
            }
            catch (System.Security.SecurityException e)
            {
                throw new InvalidOperationException("Cannot access folder", e);
            }
            catch (PathTooLongException e)
            {
                throw new InvalidOperationException("Path is too long", e);
            }
            catch (DirectoryNotFoundException e)
            {
                throw new InvalidOperationException("Folder does not exist", e);
            }
        }

        static bool _hasUpgraded;

        [Export("Pritelio.Rothbury.Lcms.MsDataReadSpectraMethod")]
        [ExportMetadata("MethodIdentifier", "62DF02FF-15EA-4AA3-9D91-B232C36B7E10")]
        public static IDictionary<string, object> ReadNextScan(IDisposable reader)
        {
            // The reader must be the object CreateReader returned, otherwise the cast throws; a
            // null result means no scans remain.
            var proxy = (ApplicationSideReader)reader;
            return proxy.TryReadNext();
        }

        private static void UpgradeSettings()
        {
            // The flag is set before the attempt, so the upgrade runs at most once per process;
            // the current settings are saved even when a ConfigurationException was swallowed.
            if (!_hasUpgraded)
            {
                _hasUpgraded = true;
                try
                {
                    Properties.Settings.Default.Upgrade();
                }
                catch (ConfigurationException)
                {
                    // If settings values are missing from the file.
                }
                Properties.Settings.Default.Save();
            }
        }
    }
}

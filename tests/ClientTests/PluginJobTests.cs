/*
 * Drives the client-side plugin entry points end to end, starting from a temporary parent folder
 * of sample folders. OpenFiles runs the import wizard and a callback answers it page by page; each
 * entry it returns carries a file name, a tag and serialized calibration bytes. The same folders
 * are then read back scan by scan through CreateReader and ReadNextScan, which work through the
 * helper process, and opened as raw data through Streams. The wizard test saves Settings before
 * the dialog opens and reloads them afterwards, so it can see what the wizard itself stored.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BrukerFolderReaderClient;
using TestData;
using WcfRawDataReaderClient;
using Xunit;
using Settings = BrukerFolderReaderClient.Properties.Settings;

namespace ClientTests
{
    public class PluginJobTests
    {
        /// <summary>
        /// A single spectrum whose 299.99 and 999.98 peaks each have a partner 1.00335 higher,
        /// sitting 0.01 and 0.02 below 300 and 1000. The 1200 peak at intensity 50 stays under the
        /// cutoff of 100 used below, so it is never taken as a calibrant.
        /// </summary>
        private static readonly TestSpectrum Calibrants = new TestSpectrum
        {
            Mz = new[] { 299.99, 300.99335, 999.98, 1000.98335, 1200.0 },
            Intensity = new[] { 1000f, 500f, 1000f, 500f, 50f },
            Representation = "MS:1000127",
            StartTime = 6
        };

        /// <summary>
        /// A.d and Upper.D are samples; Both.d (both data files), Empty.d and notes are not.
        /// </summary>
        private static string SampleParent()
        {
            var parent = MzML.TempFolder();
            MzML.SampleFolder(parent, "A.d", "analysis.baf", Calibrants);
            MzML.SampleFolder(parent, "Upper.D", "analysis.yep", Calibrants);
            MzML.SampleFolder(parent, "Both.d", "analysis.baf", Calibrants);
            // The empty second data file is enough to drop Both.d from the sample list, as the
            // assertion on the list shows.
            File.WriteAllText(Path.Combine(parent, "Both.d", "analysis.yep"), "");
            Directory.CreateDirectory(Path.Combine(parent, "Empty.d"));
            Directory.CreateDirectory(Path.Combine(parent, "notes"));
            return parent;
        }

        /// <summary>
        /// The result is captured in a closure because OpenFiles blocks on the modal wizard while
        /// Helpers.WithDialog passes the open form to user. The first test's callback returns false
        /// after the first page and true after Finish, so it is called again for as long as it
        /// returns false.
        /// </summary>
        private static List<IDictionary<string, object>> OpenFiles(Func<Form, bool> user)
        {
            List<IDictionary<string, object>> entries = null;
            Helpers.WithDialog(() => entries = ReaderApi.OpenFiles(null).ToList(), user);
            return entries;
        }

        [Fact]
        public void OpenFilesReturnsTheSelectedSamplesWithTheirCalibration()
        {
            var parent = SampleParent();
            // These are saved before the dialog opens, so the wizard starts in parent with
            // calibration off. The reloaded settings at the end can therefore only show
            // calibration on if the wizard saved it.
            Settings.Default.StartingFolder = parent;
            Settings.Default.PerformCalibration = false;
            Settings.Default.Save();
            // Counts the callback calls: the first call sees the sample page and the second sees
            // the calibration page.
            var page = 0;

            var entries = OpenFiles(wizard =>
            {
                var next = Helpers.Find<Button>(wizard, "nextButton");
                if (page++ == 0)
                {
                    Assert.Equal(parent, Helpers.Find<TextBox>(wizard, "folderBox").Text);
                    var list = Helpers.Find<ListBox>(wizard, "samplesList");
                    // Only the two qualifying folders are listed, in this order, as DirectoryInfo
                    // items; Upper.D is listed despite its upper-case extension.
                    Assert.Equal(new[] { "A.d", "Upper.D" }, list.Items.Cast<DirectoryInfo>().Select(d => d.Name));
                    // Next stays disabled until at least one sample is selected.
                    Assert.False(next.Enabled);
                    list.SetSelected(0, true);
                    Assert.True(next.Enabled);
                    next.PerformClick();
                    return false;
                }
                // Ticking this box is what later makes PerformCalibration true, both in the
                // returned parameters and in the reloaded settings.
                Helpers.Find<CheckBox>(wizard, "performCalibration").Checked = true;
                Helpers.Find<NumericUpDown>(wizard, "mzWindow").Value = 0.02m;
                Assert.Equal("&Finish", next.Text);
                next.PerformClick();
                return true;
            });

            // Only A.d was selected, so exactly one entry comes back.
            var entry = entries.Single();
            Assert.Equal(Path.Combine(parent, "A.d"), entry["fileName"]);
            Assert.StartsWith("m/z calibration", (string)entry["tag"]);
            var calibration = BrukerFolderReaderService.MzCalibratorParameters.Deserialize((byte[])entry["parameters"]);
            Assert.True(calibration.PerformCalibration);
            // Reload reads the persisted values back, showing that the wizard saved the folder,
            // the calibration flag and the 0.02 window.
            Settings.Default.Reload();
            Assert.Equal(parent, Settings.Default.StartingFolder);
            Assert.True(Settings.Default.PerformCalibration);
            Assert.Equal(0.02, Settings.Default.MzWindow);
        }

        [Fact]
        public void CancelReturnsNothing()
        {
            var entries = OpenFiles(wizard =>
            {
                // Cancelling closes the wizard without a selection, and the result is an empty
                // list rather than null.
                Helpers.Find<Button>(wizard, "cancelButton").PerformClick();
                return true;
            });

            Assert.Empty(entries);
        }

        [Fact]
        public void CreateReaderReadsCalibratedScansThroughTheHelper()
        {
            var folder = Path.Combine(SampleParent(), "A.d");
            // The 300 and 1000 peaks, each with its partner above cutoff 100, fall inside the 0.05
            // window. They are found 0.01 and 0.02 low, so the first mass reads back as 300.
            var calibration = new MzCalibrationParameters
            {
                PerformCalibration = true, IntensityCutoff = 100, MzWindow = 0.05, CalibrantMz1 = 300, CalibrantMz2 = 1000,
                CalibrationCharge1 = 1, CalibrationCharge2 = 1
            };
            try
            {
                var scans = new List<IDictionary<string, object>>();
                using (var reader = ReaderApi.CreateReader(folder, calibration.Serialize()))
                {
                    for (var scan = ReaderApi.ReadNextScan(reader); scan != null; scan = ReaderApi.ReadNextScan(reader))
                        scans.Add(scan);
                }

                // The single spectrum becomes scan 1, complete at 100 percent, with a NaN
                // precursor. Its StartTime of 6 reads as six seconds.
                var only = scans.Single();
                Assert.Equal(300.0, ((float[])only["masses"])[0], 3);
                Assert.Equal(1000f, ((float[])only["intensities"])[0]);
                Assert.Equal(TimeSpan.FromSeconds(6), only["retentionTime"]);
                Assert.Equal(1, only["scanNumber"]);
                Assert.True(double.IsNaN((double)only["precursor"]));
                Assert.Equal(100, only["percentComplete"]);
                Assert.Equal("Centroided", only["dataType"]);
            }
            finally
            {
                // Ends any helper processes the reader started, even when an assertion above has
                // failed.
                Helpers.EndStartedHelpers();
            }
        }

        [Fact]
        public void StreamsOpenTheDataFileReadOnly()
        {
            var folder = Path.Combine(SampleParent(), "Upper.D");

            // Upper.D holds one data file, so there is exactly one stream, and its length matches
            // analysis.yep.
            var stream = ReaderApi.Streams(folder).Single();
            using (stream)
            {
                Assert.False(stream.CanWrite);
                Assert.Equal(new FileInfo(Path.Combine(folder, "analysis.yep")).Length, stream.Length);
            }
        }
    }
}

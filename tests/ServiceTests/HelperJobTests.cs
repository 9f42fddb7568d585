/*
 * Runs the folder reader helper both as a separate process and in-process, and checks what it
 * yields from sample folders. Debug mode prints one line per scan and exits. Service mode listens
 * on a port, and a net.tcp client from Helper.Open or Helper.HostInProcess walks the scans with
 * MoveNext and Current. The in-process tests keep the FolderReaderService so that, after reading,
 * they can parse its conversion details, an XML list of message elements.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using BrukerFolderReaderService;
using TestData;
using WcfRawDataReaderService;
using Xunit;

namespace ServiceTests
{
    public class HelperJobTests
    {
        /// <summary>
        /// This spectrum sets no representation or polarity, and the assertions show it read as
        /// Profiled and Positive.
        /// </summary>
        private static readonly TestSpectrum Ms = new TestSpectrum
        {
            Mz = new[] { 100.0, 200.0, 300.0 }, Intensity = new[] { 10f, 20f, 30f }, StartTime = 90
        };

        /// <summary>
        /// An MS/MS spectrum with precursor 445.25; the assertions show its representation and
        /// polarity terms read as Centroided and Negative.
        /// </summary>
        private static readonly TestSpectrum Msms = new TestSpectrum
        {
            Mz = new[] { 150.0, 250.0 }, Intensity = new[] { 5f, 6f }, StartTime = 120, PrecursorMz = 445.25,
            Representation = "MS:1000127", Polarity = "MS:1000129"
        };

        [Fact]
        public void DebugModePrintsEachScanNumberInOrder()
        {
            // Three spectra give three lines, numbered 1 to 3.
            var folder = MzML.SampleFolder(MzML.TempFolder(), "Sample.d", "analysis.baf", Ms, Msms, Ms);
            // The folder is quoted because StartHelper joins its arguments unquoted.
            using (var helper = Helper.StartHelper("DEBUG", "\"" + folder + "\""))
            {
                // The output is read to the end before WaitForExit, so a full output pipe cannot
                // hold the helper up.
                var output = helper.StandardOutput.ReadToEnd();
                helper.WaitForExit();
                Assert.Equal(new[] { "Scannumber 1", "Scannumber 2", "Scannumber 3" },
                    output.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries));
                Assert.Equal(0, helper.ExitCode);
            }
        }

        [Fact]
        public void ServiceModeServesEachScanOverNetTcp()
        {
            var folder = MzML.SampleFolder(MzML.TempFolder(), "Sample.d", "analysis.yep", Ms, Msms);
            var port = Helper.FreePort();
            // The helper is started before the client connects; Helper.Open retries until the
            // helper listens on port.
            using (var helper = Helper.StartHelper(port.ToString()))
            {
                try
                {
                    // The data file itself, not its folder, is opened, with calibration off.
                    var client = Helper.Open(port, Path.Combine(folder, "analysis.yep"), Helper.Parameters(false, 0, 0, 0, 0, 1, 1));
                    var scans = new List<RemoteSideScanData>();
                    while (client.MoveNext())
                        scans.Add(client.Current());

                    Assert.Equal(2, scans.Count);
                    Assert.Equal(new[] { 100f, 200f, 300f }, scans[0].Masses);
                    Assert.Equal(new[] { 10f, 20f, 30f }, scans[0].Intensities);
                    // The helper reads times labelled as minutes as seconds.
                    Assert.Equal(TimeSpan.FromSeconds(90), scans[0].RetentionTime);
                    Assert.Equal(1, scans[0].ScanNumber);
                    // Percent complete is the share of scans read so far: 1 of 2 gives 50 and 2 of
                    // 2 gives 100.
                    Assert.Equal(50, scans[0].PercentComplete);
                    Assert.True(double.IsNaN(scans[0].PrecursorMz));
                    Assert.Equal(ScanDataType.Profiled, scans[0].IndicatedDataType);
                    Assert.Equal(IonizationPolarity.Positive, scans[0].IonizationPolarity);

                    Assert.Equal(2, scans[1].ScanNumber);
                    Assert.Equal(100, scans[1].PercentComplete);
                    Assert.Equal(445.25, scans[1].PrecursorMz);
                    Assert.Equal(ScanDataType.Centroided, scans[1].IndicatedDataType);
                    Assert.Equal(IonizationPolarity.Negative, scans[1].IonizationPolarity);
                }
                finally
                {
                    // Service mode keeps listening after the scans are read, so the process is
                    // killed rather than waited for.
                    helper.Kill();
                }
            }
        }

        [Fact]
        public void CalibrationCorrectsMassesAndReportsItsParameters()
        {
            // Calibrants 300 and 1000 (charge 1) are seen 0.01 and 0.02 low, each with its isotope peak.
            var calibrants = new TestSpectrum
            {
                Mz = new[] { 299.99, 300.99335, 999.98, 1000.98335, 1200.0 },
                Intensity = new[] { 1000f, 500f, 1000f, 500f, 50f },
                Representation = "MS:1000127"
            };
            // This scan has no peaks near 300 or 1000, so its precursor is corrected with the fit
            // from the first scan.
            var precursorScan = new TestSpectrum { Mz = new[] { 200.0 }, Intensity = new[] { 1f }, PrecursorMz = 500, Representation = "MS:1000127" };
            var folder = MzML.SampleFolder(MzML.TempFolder(), "Sample.d", "analysis.baf", calibrants, precursorScan);
            var service = new FolderReaderService();
            var client = Helper.HostInProcess(service, Path.Combine(folder, "analysis.baf"), Helper.Parameters(true, 100, 0.05, 300, 1000, 1, 1));

            Assert.True(client.MoveNext());
            var masses = client.Current().Masses;
            Assert.Equal(300.0, masses[0], 3);
            Assert.Equal(1000.0, masses[2], 3);
            // The fit shifts 0.01 at 300, rising by 0.01 over 700 m/z, so 1200 gets 0.01 + 900 ×
            // 0.01 / 700 ≈ 0.0229.
            Assert.Equal(1200.0 + 0.01 + 900 * 0.01 / 700, masses[4], 3);
            Assert.True(client.MoveNext());
            var scan = client.Current();
            Assert.Equal(new[] { 200f }, scan.Masses);
            // At 500 the shift is 0.01 + 200 × 0.01 / 700 ≈ 0.0129.
            Assert.Equal(500 + 0.01 + 200 * 0.01 / 700, scan.PrecursorMz, 4);
            Assert.False(client.MoveNext());

            // After reading, the service's details hold exactly one info message, whose text
            // starts with the calibration tag.
            var info = XElement.Parse(service.GetConversionDetails()).Elements("message").Single();
            Assert.Equal("info", (string)info.Attribute("level"));
            Assert.StartsWith("m/z calibration", (string)info.Element("text"));
        }

        [Fact]
        public void DataFileThatIsNotMzMLYieldsNoScansAndTheInstallHint()
        {
            var folder = Path.Combine(MzML.TempFolder(), "Sample.d");
            Directory.CreateDirectory(folder);
            var dataFile = Path.Combine(folder, "analysis.baf");
            // These five bytes are not mzML, so the helper yields no scans and records an error
            // message with a download link.
            File.WriteAllBytes(dataFile, new byte[] { 0, 1, 2, 3, 250 });
            var service = new FolderReaderService();
            var client = Helper.HostInProcess(service, dataFile, Helper.Parameters(false, 0, 0, 0, 0, 1, 1));

            Assert.False(client.MoveNext());
            var error = XElement.Parse(service.GetConversionDetails()).Elements("message").Single();
            Assert.Equal("error", (string)error.Attribute("level"));
            Assert.Contains("CompassXtract", (string)error.Element("text"));
            Assert.Equal("Download CompassXtract", (string)error.Element("link"));
        }
    }
}

/*
 * Checks the client's folder rules and its calibration parameter format. CreateReader and Streams
 * report bad folders as InvalidOperationException with fixed messages.
 * MzCalibrationParameters.Serialize produces the bytes that the service's
 * MzCalibratorParameters.Deserialize turns back into a calibrator, and ImportTag gives the
 * readable tag the wizard attaches to an entry.
 */
using System;
using System.IO;
using BrukerFolderReaderClient;
using BrukerFolderReaderService;
using TestData;
using Xunit;

namespace ClientTests
{
    public class FolderRuleTests
    {
        [Fact]
        public void CreateReaderNeedsExactlyOneDataFile()
        {
            var parent = MzML.TempFolder();
            var both = MzML.SampleFolder(parent, "Both.d", "analysis.baf", new TestSpectrum());
            File.WriteAllText(Path.Combine(both, "analysis.yep"), "");
            var neither = Path.Combine(parent, "Empty.d");
            Directory.CreateDirectory(neither);

            // A folder holding two data files fails exactly as a folder with none does.
            Assert.Equal("Cannot find data file", Assert.Throws<InvalidOperationException>(() => ReaderApi.CreateReader(both, new byte[45])).Message);
            Assert.Equal("Cannot find data file", Assert.Throws<InvalidOperationException>(() => ReaderApi.CreateReader(neither, new byte[45])).Message);
        }

        [Fact]
        public void StreamsMapPathFaults()
        {
            var missing = Path.Combine(MzML.TempFolder(), "Missing.d");

            // A folder that does not exist and an empty path are reported with different messages.
            Assert.Equal("Folder does not exist", Assert.Throws<InvalidOperationException>(() => ReaderApi.Streams(missing)).Message);
            Assert.Equal("Invalid folder name", Assert.Throws<InvalidOperationException>(() => ReaderApi.Streams("")).Message);
        }
    }

    public class CalibrationParameterTests
    {
        [Fact]
        public void SerializedBytesAreWhatTheHelperReads()
        {
            var parameters = new MzCalibrationParameters
            {
                PerformCalibration = true, IntensityCutoff = 250, MzWindow = 0.03, CalibrantMz1 = 299.2944569, CalibrantMz2 = 1221.990637,
                CalibrationCharge1 = 1, CalibrationCharge2 = 2
            };

            var bytes = parameters.Serialize();
            var calibrator = Assert.IsType<MzCalibrator>(MzCalibratorParameters.Deserialize(bytes).CreateCalibrator());

            // 45 bytes break down as a 4-byte int, a 1-byte flag, four 8-byte doubles and two
            // 4-byte ints, the same layout Helper.Parameters writes in the service tests.
            Assert.Equal(45, bytes.Length);
            Assert.Equal(250, calibrator.IntensityCutoff);
            Assert.Equal(0.03, calibrator.MzWindow);
            Assert.Equal(299.2944569, calibrator.CalibrationMz1);
            Assert.Equal(1221.990637, calibrator.CalibrationMz2);
            Assert.Equal(1, calibrator.CalibrationCharge1);
            Assert.Equal(2, calibrator.CalibrationCharge2);
            // The tag prints the values as given, with the charges written as 1+ and 2+.
            Assert.Equal("m/z calibration: 299.2944569 (1+), 1221.990637 (2+), window 0.03, threshold 250", parameters.ImportTag());
        }

        [Fact]
        public void CalibrationOffIsTaggedAndReadAsOff()
        {
            // PerformCalibration is left false, so both the tag and the deserialized calibrator
            // report calibration off, whatever window and charges are set.
            var parameters = new MzCalibrationParameters { MzWindow = 0.05, CalibrationCharge1 = 1, CalibrationCharge2 = 1 };

            Assert.Equal("No m/z calibration", parameters.ImportTag());
            Assert.IsType<NoMzCalibration>(MzCalibratorParameters.Deserialize(parameters.Serialize()).CreateCalibrator());
        }
    }
}

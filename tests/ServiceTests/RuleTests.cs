/*
 * Unit tests for the service side, covering five areas: how BrukerFolderReader turns mzML spectra
 * into scans, how MzCalibrator fits and applies a linear m/z correction, PeakModelBuilder, the
 * 45-byte MzCalibratorParameters format, and InactivityTimeOut. Each reader is built over a fresh
 * temporary sample folder with NoMzCalibration, so the scan-building tests see masses as read. The
 * calibrator tests use calibrants of charge 1 and 2, at 300 and 1000, found 0.01 and 0.02 low.
 * They check both the corrected calibrant scan and a later scan that reuses the fit.
 */
using System;
using System.IO;
using System.Linq;
using BrukerFolderReaderService;
using TestData;
using WcfRawDataReaderService;
using Xunit;

namespace ServiceTests
{
    public class ScanBuildingTests
    {
        private static BrukerFolderReader Reader(params TestSpectrum[] spectra)
        {
            // NoMzCalibration leaves the masses exactly as read.
            return new BrukerFolderReader(new FileInfo(MzML.SampleFolder(MzML.TempFolder(), "S.d", "analysis.baf", spectra)), new NoMzCalibration());
        }

        [Theory]
        [InlineData("UO:0000031", 30000)]
        [InlineData("UO:0000010", 30000)]
        [InlineData("UO:0000028", 30)]
        [InlineData(null, 30000)]
        public void RetentionTimeUnitsConvert(string unit, double expectedMilliseconds)
        {
            // With StartTime 30, the first two units and a missing unit all give 30 s, while the
            // third gives 30 ms.
            var reader = Reader(new TestSpectrum { StartTime = 30, TimeUnit = unit });
            Assert.True(reader.MoveNext());
            Assert.Equal(TimeSpan.FromMilliseconds(expectedMilliseconds), reader.Current.RetentionTime);
        }

        [Fact]
        public void UnknownPrecursorTakesThePreviousScansAndFailsWithoutOne()
        {
            // A NaN precursor takes the previous scan's 400.5. As the first scan there is no
            // previous value, so MoveNext throws.
            var reader = Reader(new TestSpectrum { PrecursorMz = 400.5 }, new TestSpectrum { PrecursorMz = double.NaN });
            Assert.True(reader.MoveNext());
            Assert.True(reader.MoveNext());
            Assert.Equal(400.5, reader.Current.PrecursorMz);

            Assert.Throws<InvalidOperationException>(() => Reader(new TestSpectrum { PrecursorMz = double.NaN }).MoveNext());
        }

        [Fact]
        public void RepeatedPointsAreDroppedAndUnknownRepresentationStaysUnknown()
        {
            var reader = Reader(new TestSpectrum
            {
                Mz = new[] { 100.0, 100.0, 200.0 }, Intensity = new[] { 5f, 5f, 7f }, Representation = "MS:1000000", Polarity = "MS:1000000"
            });
            Assert.True(reader.MoveNext());
            Assert.Equal(new[] { 100f, 200f }, reader.Current.Masses);
            Assert.Equal(new[] { 5f, 7f }, reader.Current.Intensities);
            Assert.Equal(ScanDataType.Unknown, reader.Current.IndicatedDataType);
            Assert.Equal(IonizationPolarity.Unknown, reader.Current.IonizationPolarity);
            Assert.False(reader.MoveNext());
        }
    }

    public class CalibrationTests
    {
        private static MzCalibrator Calibrator()
        {
            // The second calibrant has charge 2, so its isotope peak is expected 1.00335 / 2 ≈
            // 0.50168 above it rather than 1.00335.
            return new MzCalibrator { IntensityCutoff = 100, MzWindow = 0.05, CalibrationMz1 = 300, CalibrationMz2 = 1000, CalibrationCharge1 = 1, CalibrationCharge2 = 2 };
        }

        // Calibrant 1 seen 0.01 low, calibrant 2 (charge 2, isotope 0.50168 higher) 0.02 low.
        private static float[] Found()
        {
            // The 1200 peak at intensity 50 is below the cutoff, so it is only corrected and never
            // used for the fit.
            return new[] { 299.99f, 300.99335f, 999.98f, 1000.48168f, 1200f };
        }

        private static readonly float[] Intensities = { 1000f, 500f, 1000f, 500f, 50f };

        [Fact]
        public void CentroidedCalibrantsFitALineThatLaterScansReuse()
        {
            var calibrator = Calibrator();
            var masses = Found();
            // Calibrate corrects the masses array in place.
            calibrator.Calibrate(masses, Intensities, ScanDataType.Centroided);
            Assert.Equal(300.0, masses[0], 3);
            // The shift is 0.01 at 300 and 0.02 at 1000, so 1200 becomes 1200 + 0.01 + 900 × 0.01
            // / 700 ≈ 1200.0229.
            Assert.Equal(1200.0 + 0.01 + 900 * 0.01 / 700, masses[4], 3);

            var withoutCalibrants = new[] { 500f };
            // This scan has no calibrants, so the fit from the previous call is applied: 500
            // becomes about 500.0129.
            calibrator.Calibrate(withoutCalibrants, new[] { 1f }, ScanDataType.Centroided);
            Assert.Equal(500 + 0.01 + 200 * 0.01 / 700, withoutCalibrants[0], 3);
        }

        [Fact]
        public void NoFitWithoutIsotopePeakAboveCutoffOrKnownType()
        {
            var weak = Found();
            // Calibrant 1 has intensity 50 here, below the cutoff.
            Calibrator().Calibrate(weak, new[] { 50f, 500f, 1000f, 500f, 50f }, ScanDataType.Centroided);
            // Calibrant 1 has no partner peak above it.
            var noIsotope = new[] { 299.99f, 999.98f, 1000.48168f };
            Calibrator().Calibrate(noIsotope, new[] { 1000f, 1000f, 500f }, ScanDataType.Centroided);
            // The partner peak sits at 301.03 instead of at 300.99335.
            var wrongGap = new[] { 299.99f, 301.03f, 999.98f, 1000.48168f };
            Calibrator().Calibrate(wrongGap, new[] { 1000f, 500f, 1000f, 500f }, ScanDataType.Centroided);
            var unknown = Found();
            // With an Unknown data type no fit is attempted at all.
            Calibrator().Calibrate(unknown, Intensities, ScanDataType.Unknown);

            // Each case leaves the first mass uncorrected; calibrant 2 alone, even with its
            // isotope, gives no fit.
            Assert.Equal(Found(), weak);
            Assert.Equal(299.99f, noIsotope[0]);
            Assert.Equal(299.99f, wrongGap[0]);
            Assert.Equal(Found(), unknown);
        }

        [Fact]
        public void ProfiledCalibrantsAreLocatedByTheirPeakModel()
        {
            // Symmetric triangles centred 0.01 (calibrant 1) and 0.02 (calibrant 2) low.
            var centres = new[] { 299.99, 300.99335, 999.98, 1000.48168 };
            // Each centre becomes five points 0.001 apart with the apex in the middle, so indices
            // 2 and 12 are the apexes of the two calibrants.
            var masses = centres.SelectMany(c => new[] { c - 0.002, c - 0.001, c, c + 0.001, c + 0.002 }).Select(m => (float)m).ToArray();
            var intensities = centres.SelectMany(c => new[] { 100f, 600f, 1000f, 600f, 100f }).ToArray();

            var calibrator = Calibrator();
            calibrator.Calibrate(masses, intensities, ScanDataType.Profiled);

            // The peak model locates each apex, so those apex masses themselves move onto 300 and
            // 1000.
            Assert.Equal(300.0, masses[2], 3);
            Assert.Equal(1000.0, masses[12], 3);
        }

        [Fact]
        public void PeakModelSplitsTheAreaAtTheWeightedApex()
        {
            var builder = new PeakModelBuilder();
            builder.Add(new LcmsSample(100, 0), false);
            builder.Add(new LcmsSample(101, 10), false);
            builder.Add(new LcmsSample(102, 0), false);
            builder.Add(new LcmsSample(103, 0), false);

            var peak = builder.CreatePeakModel();

            // The apex is the 10 at 101. The triangle from 100 to 102 has area 10, and splitting
            // it at 101 gives 5 on each side; the flat 102 to 103 segment adds nothing.
            Assert.Equal(101f, peak.MZ);
            Assert.Equal(10f, peak.Intensity);
            Assert.Equal(5f, peak.LowerArea);
            Assert.Equal(5f, peak.HigherArea);
        }
    }

    public class ParameterTests
    {
        [Fact]
        public void FortyFiveBytesGiveTheCalibratorAndItsTable()
        {
            // Calibrate on, cutoff 500, window 0.05, and calibrants 299.5 (1+) and 1221.5 (2+).
            var parameters = MzCalibratorParameters.Deserialize(Helper.Parameters(true, 500, 0.05, 299.5, 1221.5, 1, 2));

            var calibrator = Assert.IsType<MzCalibrator>(parameters.CreateCalibrator());
            Assert.Equal(500, calibrator.IntensityCutoff);
            Assert.Equal(0.05, calibrator.MzWindow);
            Assert.Equal(1221.5, calibrator.CalibrationMz2);
            Assert.Equal(2, calibrator.CalibrationCharge2);
            // The doubles are concatenated with the current culture's formatting, so the expected
            // table formats them the same way.
            Assert.Equal(string.Join(Environment.NewLine, "m/z calibration", "    Intensity threshold: 500", "    m/z window: " + 0.05,
                "    Compound 1", "        m/z: " + 299.5, "        charge: 1", "    Compound 2", "        m/z: " + 1221.5, "        charge: 2"),
                parameters.ToParameterStringTable());
        }

        [Fact]
        public void CalibrationOffOrShortBlocks()
        {
            // The same values with the flag false give no calibrator and a one-line table.
            var off = MzCalibratorParameters.Deserialize(Helper.Parameters(false, 500, 0.05, 299.5, 1221.5, 1, 2));
            Assert.IsType<NoMzCalibration>(off.CreateCalibrator());
            Assert.Equal("No m/z calibration", off.ToParameterStringTable());
            // 44 bytes is one short of the layout, so reading the last int runs past the end of
            // the stream.
            Assert.Throws<EndOfStreamException>(() => MzCalibratorParameters.Deserialize(new byte[44]));
        }
    }

    public class InactivityTests
    {
        [Fact]
        public void TimeOutWaitsForTheLastOfOverlappingRequests()
        {
            var timedOut = new System.Threading.ManualResetEventSlim();
            // TimedOut fires 200 ms after the last active request has ended.
            var timeout = new InactivityTimeOut(TimeSpan.FromMilliseconds(200));
            timeout.TimedOut += (s, e) => timedOut.Set();
            // Each read of IsCurrentlyActive marks one request as active until the object it
            // returns is disposed.
            var first = timeout.IsCurrentlyActive;
            var second = timeout.IsCurrentlyActive;
            first.Dispose();

            // With second still open, no timeout happens within 600 ms, even though first has
            // ended.
            Assert.False(timedOut.Wait(600));
            second.Dispose();
            // Once second ends, the event fires within 2 s.
            Assert.True(timedOut.Wait(2000));
        }
    }
}

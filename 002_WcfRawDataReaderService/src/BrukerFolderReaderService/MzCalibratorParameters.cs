/*
 * Reads calibration settings from the byte array sent with a read request and turns them into a
 * calibrator and a readable summary. Instances come only from Deserialize, since the constructor
 * is private, and CreateCalibrator and ToParameterStringTable both branch on PerformCalibration.
 */
using System.IO;
using WcfRawDataReaderService;

namespace BrukerFolderReaderService
{
    public class MzCalibratorParameters
    {
        public bool PerformCalibration { get; private set; }
        private double intensityCutoff;
        private double mzWindow;

        private double calibrationMz1;
        private double calibrationMz2;

        private int charge1;
        private int charge2;

        // Private to prevent invalid parameters (NB Serialization constructors can bypass this!)
        private MzCalibratorParameters()
        {
        }

        /// <summary>
        /// Reads a fixed layout in order with BinaryReader, little-endian: an ignored Int32, the
        /// flag, intensity cutoff, m/z window, the two calibrant m/z doubles, then the two charges
        /// as Int32, 45 bytes in all. Shorter data throws EndOfStreamException and extra bytes are
        /// ignored.
        /// </summary>
        public static MzCalibratorParameters Deserialize(byte[] data)
        {
            var result = new MzCalibratorParameters();
            var memory = new MemoryStream(data);
            var reader = new BinaryReader(memory);

            reader.ReadInt32(); // Not used, previous version messed it up
            result.PerformCalibration = reader.ReadBoolean();
            result.intensityCutoff = reader.ReadDouble();
            result.mzWindow = reader.ReadDouble();

            result.calibrationMz1 = reader.ReadDouble();
            result.calibrationMz2 = reader.ReadDouble();

            result.charge1 = reader.ReadInt32();
            result.charge2 = reader.ReadInt32();

            return result;
        }

        /// <summary>
        /// Each call builds a new MzCalibrator, so its smoothing state starts empty.
        /// </summary>
        public IMzCalibrator CreateCalibrator()
        {
            if (!PerformCalibration)
                return new NoMzCalibration();

            return new MzCalibrator
            {
                IntensityCutoff = intensityCutoff,
                MzWindow = mzWindow,
                CalibrationMz1 = calibrationMz1,
                CalibrationMz2 = calibrationMz2,
                CalibrationCharge1 = charge1,
                CalibrationCharge2 = charge2
            };
        }

        /// <summary>
        /// When enabled, the output is "m/z calibration" followed by indented threshold and window
        /// lines, then for each compound a "Compound n" line with its m/z and charge one level
        /// deeper; numbers use the current culture.
        /// </summary>
        public string ToParameterStringTable()
        {
            if (!PerformCalibration)
            {
                return "No m/z calibration";
            }
            var tableBuilder = new ConversionDetailsMessageBuilder();

            tableBuilder.Add(0, "m/z calibration");
            tableBuilder.AddFormat(1, "Intensity threshold: {0}", intensityCutoff);
            tableBuilder.AddFormat(1, "m/z window: {0}", mzWindow);

            AppendCompound(tableBuilder, 1, calibrationMz1, charge1);
            AppendCompound(tableBuilder, 2, calibrationMz2, charge2);

            return tableBuilder.ToString();
        }

        private static void AppendCompound(ConversionDetailsMessageBuilder table, int compound, double mz, int charge)
        {
            table.AddFormat(1, "Compound {0}", compound);
            table.AddFormat(2, "m/z: {0}", mz);
            table.AddFormat(2, "charge: {0}", charge);
        }
    }
}

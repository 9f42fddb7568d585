/*
 * Holds the calibration settings, copies the same seven values to and from
 * Properties.Settings.Default, formats a readable tag of them, and packs them into the fixed
 * binary layout that the helper process reads.
 */
using System.Globalization;
using System.IO;

namespace BrukerFolderReaderClient
{
    /// <summary>
    /// The m/z calibration the helper applies; Serialize gives the bytes the helper's
    /// MzCalibratorParameters.Deserialize reads.
    /// </summary>
    public class MzCalibrationParameters
    {
        /// <summary>
        /// Written first in Serialize, ahead of the values, so the reading side can check which
        /// layout follows.
        /// </summary>
        private const int Version = 1;

        public bool PerformCalibration { get; set; }
        public double IntensityCutoff { get; set; }
        public double MzWindow { get; set; }
        public double CalibrantMz1 { get; set; }
        public double CalibrantMz2 { get; set; }
        public int CalibrationCharge1 { get; set; }
        public int CalibrationCharge2 { get; set; }

        public static MzCalibrationParameters LoadSettings()
        {
            var settings = Properties.Settings.Default;
            return new MzCalibrationParameters
            {
                PerformCalibration = settings.PerformCalibration,
                IntensityCutoff = settings.IntensityCutoff,
                MzWindow = settings.MzWindow,
                CalibrantMz1 = settings.CalibrantMz1,
                CalibrantMz2 = settings.CalibrantMz2,
                CalibrationCharge1 = settings.CalibrationCharge1,
                CalibrationCharge2 = settings.CalibrationCharge2
            };
        }

        public void SaveSettings()
        {
            var settings = Properties.Settings.Default;
            settings.PerformCalibration = PerformCalibration;
            settings.IntensityCutoff = IntensityCutoff;
            settings.MzWindow = MzWindow;
            settings.CalibrantMz1 = CalibrantMz1;
            settings.CalibrantMz2 = CalibrantMz2;
            settings.CalibrationCharge1 = CalibrationCharge1;
            settings.CalibrationCharge2 = CalibrationCharge2;
            // Without Save, the changed settings last only for this run.
            settings.Save();
        }

        /// <summary>
        /// Tells which calibration a file was imported with, e.g. "No m/z calibration" or
        /// "m/z calibration: 299.2944569 (1+), 1221.990637 (1+), window 0.05, threshold 500".
        /// </summary>
        public string ImportTag()
        {
            if (!PerformCalibration)
                return "No m/z calibration";
            // InvariantCulture keeps the decimal point a '.' on every locale, so the same values
            // always give the same tag.
            return string.Format(CultureInfo.InvariantCulture, "m/z calibration: {0} ({1}+), {2} ({3}+), window {4}, threshold {5}",
                CalibrantMz1, CalibrationCharge1, CalibrantMz2, CalibrationCharge2, MzWindow, IntensityCutoff);
        }

        /// <summary>
        /// 45 bytes: Int32 version, the flag, cutoff, window, both m/z doubles, both charges.
        /// </summary>
        public byte[] Serialize()
        {
            // BinaryWriter writes little-endian: a 4-byte version, a 1-byte flag, four 8-byte
            // doubles and two 4-byte Int32s, so 4 + 1 + 32 + 8 = 45 bytes. The write order here is
            // the order the reader must follow.
            var memory = new MemoryStream();
            using (var writer = new BinaryWriter(memory))
            {
                writer.Write(Version);
                writer.Write(PerformCalibration);
                writer.Write(IntensityCutoff);
                writer.Write(MzWindow);
                writer.Write(CalibrantMz1);
                writer.Write(CalibrantMz2);
                writer.Write(CalibrationCharge1);
                writer.Write(CalibrationCharge2);
            }
            // ToArray still works after the writer's disposal has closed the stream, and by then
            // every byte is flushed.
            return memory.ToArray();
        }
    }
}

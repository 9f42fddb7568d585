/*
 * Builds mzML text from test spectra and writes it into sample folders on disk. TempFolder makes a
 * fresh parent directory, SampleFolder creates a named subfolder inside it and writes the output
 * of Document to the given data file name. Document walks the spectra in order, using Param for
 * every cvParam element and Array to base64-encode the m/z and intensity values. No folders are
 * removed here.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace TestData
{
    /// <summary>
    /// One spectrum to write: m/z and intensity arrays, scan start time with its unit accession,
    /// representation and polarity accessions, and an optional precursor m/z.
    /// </summary>
    public class TestSpectrum
    {
        /// <summary>
        /// Both arrays default to empty, so a spectrum with no points still encodes as empty binary
        /// elements. Their lengths are not compared.
        /// </summary>
        public double[] Mz = new double[0];
        public float[] Intensity = new float[0];
        public double StartTime;
        public string TimeUnit = "UO:0000031";
        public string Representation = "MS:1000128";
        public string Polarity = "MS:1000130";
        public double? PrecursorMz;
    }

    /// <summary>
    /// Makes .d sample folders whose data file holds mzML text.
    /// </summary>
    public static class MzML
    {
        public static string TempFolder()
        {
            // The "N" format gives 32 hex digits with no dashes, so each call yields a new folder
            // name.
            var folder = Path.Combine(Path.GetTempPath(), "bfr-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static string SampleFolder(string parent, string name, string dataFile, params TestSpectrum[] spectra)
        {
            var folder = Path.Combine(parent, name);
            Directory.CreateDirectory(folder);
            // File.WriteAllText replaces any existing file of that name.
            File.WriteAllText(Path.Combine(folder, dataFile), Document(spectra));
            return folder;
        }

        public static string Document(params TestSpectrum[] spectra)
        {
            var text = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\"?><mzML xmlns=\"http://psi.hupo.org/ms/mzml\"><run id=\"run\">");
            text.AppendFormat("<spectrumList count=\"{0}\">", spectra.Length);
            for (var i = 0; i < spectra.Length; i++)
            {
                var s = spectra[i];
                // The index is zero-based while the id is one-based, so the third spectrum gets
                // index="2" and id="scan=3".
                text.AppendFormat("<spectrum index=\"{0}\" id=\"scan={1}\">", i, i + 1);
                text.Append(Param(s.Representation, null, null)).Append(Param(s.Polarity, null, null));
                text.Append("<scanList count=\"1\"><scan>").Append(Param("MS:1000016", s.StartTime, s.TimeUnit)).Append("</scan></scanList>");
                if (s.PrecursorMz.HasValue)
                    text.Append("<precursorList count=\"1\"><precursor><selectedIonList count=\"1\"><selectedIon>")
                        .Append(Param("MS:1000744", s.PrecursorMz, null)).Append("</selectedIon></selectedIonList></precursor></precursorList>");
                text.Append("<binaryDataArrayList count=\"2\">");
                // BitConverter uses the machine's byte order. Each m/z takes 8 bytes and each
                // intensity 4, so three peaks give 24 and 12 bytes before base64.
                text.Append(Array("MS:1000523", "MS:1000514", s.Mz.SelectMany(BitConverter.GetBytes).ToArray()));
                text.Append(Array("MS:1000521", "MS:1000515", s.Intensity.SelectMany(BitConverter.GetBytes).ToArray()));
                text.Append("</binaryDataArrayList></spectrum>");
            }
            return text.Append("</spectrumList></run></mzML>").ToString();
        }

        private static string Param(string accession, double? value, string unit)
        {
            // Invariant culture with "R" keeps a point decimal separator and round-trippable
            // digits, so 0.1 is written as value="0.1". A null value or null unit drops its
            // attribute, and name is always empty.
            return string.Format(CultureInfo.InvariantCulture, "<cvParam cvRef=\"MS\" accession=\"{0}\" name=\"\"{1}{2}/>", accession,
                value.HasValue ? string.Format(CultureInfo.InvariantCulture, " value=\"{0:R}\"", value.Value) : "",
                unit != null ? " unitAccession=\"" + unit + "\"" : "");
        }

        private static string Array(string precision, string kind, byte[] bytes)
        {
            // Each array carries three cvParams: its precision, a fixed accession shared by both
            // arrays, and its kind.
            return "<binaryDataArray>" + Param(precision, null, null) + Param("MS:1000576", null, null) + Param(kind, null, null) +
                   "<binary>" + Convert.ToBase64String(bytes) + "</binary></binaryDataArray>";
        }
    }
}

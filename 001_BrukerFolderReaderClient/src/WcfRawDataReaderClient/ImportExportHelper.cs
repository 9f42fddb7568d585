using System.Collections.Generic;

namespace WcfRawDataReaderClient
{
    /// <summary>
    /// The dictionaries that pass between the host and the plug-in.
    /// </summary>
    internal static class ImportExportHelper
    {
        /// <summary>
        /// One imported sample: the host later passes fileName and parameters to CreateReader; tag
        /// tells which calibration it was imported with.
        /// </summary>
        public static IDictionary<string, object> ImportedFile(string fileName, string tag, byte[] data)
        {
            return new Dictionary<string, object>
            {
                { "fileName", fileName },
                { "tag", tag },
                { "parameters", data }
            };
        }

        /// <summary>
        /// A scan under the keys that PostProcessMS and PostProcessMsms read back, with its
        /// progress and data type (Unknown, Profiled or Centroided).
        /// </summary>
        public static IDictionary<string, object> FormatForOutput(IScanData scan)
        {
            return new Dictionary<string, object>
            {
                { "masses", scan.Masses },
                { "intensities", scan.Intensities },
                { "retentionTime", scan.RetentionTime },
                { "scanNumber", scan.ScanNumber },
                { "precursor", scan.PrecursorMz },
                { "percentComplete", scan.PercentComplete },
                { "dataType", scan.IndicatedDataType.ToString() }
            };
        }

        /// <summary>
        /// The value under key as T; throws KeyNotFoundException or InvalidCastException when it
        /// is missing or of another type.
        /// </summary>
        public static T Get<T>(this IDictionary<string, object> data, string key)
        {
            return (T)data[key];
        }
    }
}

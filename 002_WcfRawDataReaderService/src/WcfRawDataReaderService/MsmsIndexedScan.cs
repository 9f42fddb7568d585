/*
 * Extends IndexedScan with a precursor m/z fixed at construction.
 */
using System;

namespace WcfRawDataReaderService
{
    [Serializable]
    internal class MsmsIndexedScan : IndexedScan
    {
        public MsmsIndexedScan(ScanDataType indicatedDataType, MassValues masses, IntensityValues intensities,
            double precursorMZ, int scanNumber, IonizationPolarity polarity)
            : base(indicatedDataType, masses, intensities, scanNumber, polarity)
        {
            this.precursorMZ = precursorMZ;
        }

        public double PrecursorMZ
        {
            get { return precursorMZ; }
        }

        /// <summary>
        /// Builds a new MsmsTraceLocation on every read from precursor m/z, retention time and scan
        /// number; nothing is cached.
        /// </summary>
        public MsmsTraceLocation Location
        {
            get { return new MsmsTraceLocation(precursorMZ, RetentionTime, ScanNumber); }
        }

        private readonly double precursorMZ;
    }
}

/*
 * Reads spectra one at a time from a ProteoWizard file and turns each into a RemoteSideScanData,
 * exposed as an enumerator-style Current/Previous pair that MoveNext advances. MoveNext reads the
 * next index, retrying on SEHException, builds the scan from the spectrum's arrays and metadata,
 * then hands it to the PostProcessScan hook. Subclasses must supply ResolveUnknownScanDataType and
 * may override the hooks for unknown precursor m/z, minutes and unknown time units; the defaults
 * for unknown values throw.
 */
namespace ProteoWizardDataReader
{
    #region using shenanigans

    using System;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using WcfRawDataReaderService;

    #endregion

    public abstract class ProteoWizardReader : IProteoWizardReader
    {
        #region Fields (2) 

        private readonly IProteoWizardFile file;
        /// <summary>
        /// Zero-based index of the next spectrum to read; it only ever increases, so a reader
        /// cannot be rewound.
        /// </summary>
        private int nextSpectrumIndex;

        #endregion Fields 

        #region Constructors (2) 

        protected ProteoWizardReader(FileSystemInfo file) : this(new ProteoWizardFile(file))
        {
        }

        protected ProteoWizardReader(IProteoWizardFile file)
        {
            this.file = file;
        }

        #endregion Constructors 

        #region Properties (2) 

        public RemoteSideScanData Current { get; private set; }

        public RemoteSideScanData Previous { get; private set; }

        #endregion Properties 

        #region Methods (9) 

        // Public Methods (1) 

        public virtual bool MoveNext()
        {
            // Previous is assigned before the end check, so after the file is exhausted Previous
            // and Current both hold the last scan.
            Previous = Current;
            var scanCount = file.ScanCount;
            if (nextSpectrumIndex >= scanCount)
                return false;

            // The index is consumed before reading, so a scan that fails every attempt is not
            // retried by a later call.
            var index = nextSpectrumIndex++;

            RemoteSideScanData scan = null;
            var maxAttempts = 2;
            while (scan == null)
            {
                try
                {
                    scan = ReadCurrentScan(scanCount, index);
                }
                catch (SEHException e)
                {
                    // The post-decrement allows three reads in total: failures leave the counter
                    // at 1, then 0, and the third failure sees 0 < 1 and throws.
                    if (maxAttempts-- < 1)
                        throw new InvalidOperationException(
                            string.Format(CultureInfo.CurrentCulture, "Could not read scan number {0}", index), e);
                }
            }

            Current = PostProcessScan(scan);
            return true;
        }

        // Private Methods (4) 

        private RemoteSideScanData ReadCurrentScan(int size, int index)
        {
            // The arrays are copied with ToArray inside BuildScan, so the scan stays usable after
            // the spectrum is disposed.
            using (var spectrum = file.Spectrum(index))
            {
                // NaN marks a scan without a precursor; only a spectrum that has a precursor but
                // reports NaN goes to the hook.
                var precursorMz = double.NaN;
                if (spectrum.HasPrecursor)
                {
                    precursorMz = spectrum.PrecursorMz;
                    if (double.IsNaN(precursorMz))
                        precursorMz = HandleUnknownPrecursorMz();
                }
                // Scan numbers are one-based, while the index passed to the file is zero-based.
                return BuildScan(spectrum, size, index + 1, precursorMz);
            }
        }

        protected virtual double HandleUnknownPrecursorMz()
        {
            throw new InvalidOperationException("Unknown precursor m/z for msms scan, please contact support@vendor.example");
        }

        private RemoteSideScanData BuildScan(IProteoWizardSpectrum spectrum, int size, int scanNumber, double precursorMz)
        {
            var masses = spectrum.MzArray.Select(n=>(float)n).ToArray();
            var intensities = spectrum.IntensityArray.Select(n=>(float)n).ToArray();
            var scan = new RemoteSideScanData
                           {
                               PercentComplete = (int) (((float) scanNumber/size)*100f),
                               ScanNumber = scanNumber,
                               IndicatedDataType = FindIndicatedScanDataType(spectrum),
                               RetentionTime = ScanStartTime(spectrum),
                               PrecursorMz = precursorMz,
                               IonizationPolarity = spectrum.IonizationPolarity
                           };
            // Only the first two masses are checked; when they match, exact duplicate mass and
            // intensity pairs are dropped, while pairs sharing a mass but differing in intensity
            // are kept.
            if(masses.Length > 1 && masses[0] == masses[1])
            {
                // The Distinct query is evaluated twice, once per array, and yields the same order
                // each time, so masses and intensities stay aligned.
                var distinctByMass = masses.Zip(intensities, (m, i) =>new {Mz = m, Intensity = i}).Distinct();
                scan.Masses = distinctByMass.Select(a=>a.Mz).ToArray();
                scan.Intensities = distinctByMass.Select(a => a.Intensity).ToArray();
            } else
            {
                scan.Masses = masses;
                scan.Intensities = intensities;
            }
            return scan;
        }

        private TimeSpan ScanStartTime(IProteoWizardSpectrum spectrum)
        {
            switch (spectrum.RetentionTimeUnit)
            {
                case TimeUnit.Minutes:
                    return ConvertRetentionTimeFromMinutes(spectrum.RetentionTimeValue);
                case TimeUnit.Seconds:
                    return TimeSpan.FromSeconds(spectrum.RetentionTimeValue);
                case TimeUnit.Milliseconds:
                    return TimeSpan.FromMilliseconds(spectrum.RetentionTimeValue);
                case TimeUnit.Unknown:
                    return ConvertRetentionTimeFromUnknownUnits(spectrum.RetentionTimeValue);
                default:
                    throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture,
                                                                      "Unexpected time unit {0}",
                                                                      spectrum.RetentionTimeUnit));
            }
        }

        private ScanDataType FindIndicatedScanDataType(IProteoWizardSpectrum spectrum)
        {
            var spectrumType = spectrum.SpectrumType;
            if (spectrumType == ScanDataType.Unknown)
                spectrumType = ResolveUnknownScanDataType();
            return spectrumType;
        }

        /// <summary>
        /// Called only when the spectrum reports ScanDataType.Unknown.
        /// </summary>
        protected abstract ScanDataType ResolveUnknownScanDataType();

        /// <summary>
        /// Default returns the scan unchanged; overrides can replace or adjust it before it becomes
        /// Current.
        /// </summary>
        protected virtual RemoteSideScanData PostProcessScan(RemoteSideScanData scan)
        {
            return scan;
        }

        protected virtual TimeSpan ConvertRetentionTimeFromMinutes(double retentionTimeValue)
        {
            return TimeSpan.FromMinutes(retentionTimeValue);
        }

        protected virtual TimeSpan ConvertRetentionTimeFromUnknownUnits(double retentionTimeValue)
        {
            throw new InvalidOperationException("Unknown time unit");
        }
        #endregion Methods 
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using WcfRawDataReaderService;
using pwiz.CLI.cv;
using pwiz.CLI.msdata;
using pwiz.CLI.data;

namespace ProteoWizardDataReader
{
    /// <summary>
    /// Owns one library spectrum and its m/z and intensity arrays; Dispose releases all of them.
    /// </summary>
    class ProteoWizardSpectrum : IProteoWizardSpectrum, IDisposable
    {

        #region Disposable members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The finalizer leaves the library objects to their own finalizers, and runs also when
            // the constructor threw before the arrays were set.
            if (!disposing)
                return;
            // scan is fetched only on first use of Scan, so it may still be null.
            spectrum.Dispose();
            mzArray.Dispose();
            intensityArray.Dispose();
            if (scan != null)
                scan.Dispose();
        }

        ~ProteoWizardSpectrum()
        {
            Dispose(false);
        }

        #endregion

        private readonly Spectrum spectrum;
        private readonly BinaryData mzArray;
        private readonly BinaryData intensityArray;
        private Scan scan;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProteoWizardSpectrum" /> class.
        /// </summary>
        /// <param name="spectrum">The spectrum.</param>
        public ProteoWizardSpectrum(Spectrum spectrum)
        {
            this.spectrum = spectrum;
            // Both arrays are captured at construction and disposed together with this wrapper.
            mzArray = spectrum.getMZArray().data;
            intensityArray = spectrum.getIntensityArray().data;
        }

        /// <summary>
        /// Gets a value indicating whether this instance has a precursor scan
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has precursor; otherwise, <c>false</c>.
        /// </value>
        public bool HasPrecursor
        {
            get { return spectrum.precursors.Count > 0; }
        }

        /// <summary>
        /// Gets the precursor mz.
        /// </summary>
        /// <value>
        /// The precursor mz.
        /// </value>
        public double PrecursorMz
        {
            get
            {
                double precursorMz = double.NaN;
                // Callers must check HasPrecursor first. Only the first precursor and its first
                // selected ion are read, and NaN means no selected ion.
                Precursor precursor = spectrum.precursors[0];
                if (precursor.selectedIons.Count > 0)
                {
                    SelectedIon selectedIon = precursor.selectedIons[0];
                    precursorMz = (double)selectedIon.cvParam(CVID.MS_selected_ion_m_z).value;
                }
                return precursorMz;
            }
        }

        /// <summary>
        /// Gets the collection of mz values.
        /// </summary>
        /// <value>
        /// The mz array.
        /// </value>
        public IEnumerable<double> MzArray
        {
            get { return mzArray; }
        }

        /// <summary>
        /// Gets the collection of intensity values.
        /// </summary>
        /// <value>
        /// The intensity array.
        /// </value>
        public IEnumerable<double> IntensityArray
        {
            get { return intensityArray; }
        }

        /// <summary>
        /// Gets the type of the spectrum.
        /// </summary>
        /// <value>
        /// The type of the spectrum.
        /// </value>
        public ScanDataType SpectrumType
        {
            get
            {
                // Any representation other than profile or centroid maps to Unknown.
                switch (spectrum.cvParamChild(CVID.MS_spectrum_representation).cvid)
                {
                    case CVID.MS_profile_spectrum:
                        return ScanDataType.Profiled;

                    case CVID.MS_centroid_spectrum:
                        return ScanDataType.Centroided;

                    default:
                        return ScanDataType.Unknown;
                }
            }
        }

        /// <summary>
        /// Gets the polarity.
        /// </summary>
        /// <value>
        /// The polarity.
        /// </value>
        public IonizationPolarity IonizationPolarity
        {
            get
            {
                switch (spectrum.cvParamChild(CVID.MS_scan_polarity).cvid)
                {
                    case CVID.MS_positive_scan:
                        return IonizationPolarity.Positive;

                    case CVID.MS_negative_scan:
                        return IonizationPolarity.Negative;

                    default:
                        return IonizationPolarity.Unknown;
                }
            }
        }

        /// <summary>
        /// Gets the scan.  This is lazily instantiated, so that we don't have to allocate it if it's not needed.
        /// </summary>
        /// <value>
        /// The scan.
        /// </value>
        private Scan Scan
        {
            get
            {
                // Only the first entry of the scan list is used; it is cached and disposed with
                // this wrapper.
                return scan ?? (scan = spectrum.scanList.scans[0]);
            }
        }

        /// <summary>
        /// Gets the retention time cvparam.
        /// </summary>
        /// <value>
        /// The retention time.
        /// </value>
        private CVParam RetentionTime
        {
            get
            {
                return Scan.cvParam(CVID.MS_scan_start_time);
            }
        }
        
        /// <summary>
        /// Gets the value of the retention time.
        /// </summary>
        /// <value>
        /// The retention time value.
        /// </value>
        public double RetentionTimeValue
        {
            get
            {
                // The value is in the unit given by RetentionTimeUnit, and callers must convert
                // it.
                return (double)RetentionTime.value;
            }
        }

        /// <summary>
        /// Gets the retention time unit.
        /// </summary>
        /// <value>
        /// The retention time unit.
        /// </value>
        public TimeUnit RetentionTimeUnit
        {
            get
            {
                var cvidUnits = RetentionTime.units;
                switch (cvidUnits)
                {
                    case CVID.UO_minute:
                        return TimeUnit.Minutes;
                    case CVID.UO_second:
                        return TimeUnit.Seconds;
                    case CVID.UO_millisecond:
                        return TimeUnit.Milliseconds;
                    // A missing unit maps to Unknown, but any other unit throws instead of being
                    // guessed.
                    case CVID.CVID_Unknown:
                        return TimeUnit.Unknown;
                    default:
                        throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, "Unexpected time unit {0}",
                            RetentionTime.unitsName));
                }
            }
        }
    }
}

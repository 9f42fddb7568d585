using System;
using System.Collections.Generic;
using WcfRawDataReaderService;

namespace ProteoWizardDataReader
{
    /// <summary>
    /// What the reader takes from one spectrum; PrecursorMz is read only when HasPrecursor is true.
    /// </summary>
    public interface IProteoWizardSpectrum : IDisposable
    {
        bool HasPrecursor { get; }

        double PrecursorMz { get; }

        IEnumerable<double> MzArray { get; }

        IEnumerable<double> IntensityArray { get; }

        ScanDataType SpectrumType { get; }

        IonizationPolarity IonizationPolarity { get; }

        double RetentionTimeValue { get; }

        TimeUnit RetentionTimeUnit { get; }
    }
}

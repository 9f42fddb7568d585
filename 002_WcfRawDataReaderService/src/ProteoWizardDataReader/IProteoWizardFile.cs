namespace ProteoWizardDataReader
{
    /// <summary>
    /// An opened data file whose spectra are read by zero-based index.
    /// </summary>
    public interface IProteoWizardFile
    {
        int ScanCount { get; }

        IProteoWizardSpectrum Spectrum(int index);
    }
}

using WcfRawDataReaderService;

namespace BrukerFolderReaderService
{
    /// <summary>
    /// Corrects m/z values: a whole scan's masses in place, or a single precursor m/z.
    /// </summary>
    public interface IMzCalibrator
    {
        void Calibrate(float[] masses, float[] intensities, ScanDataType indicatedDataType);

        double Calibrate(double mz);
    }
}

/*
 * A calibrator that changes nothing: the array overload leaves masses untouched and a single m/z
 * comes back as given.
 */
using WcfRawDataReaderService;

namespace BrukerFolderReaderService
{
    public class NoMzCalibration : IMzCalibrator
    {
        public void Calibrate(float[] masses, float[] intensities, ScanDataType indicatedDataType) {}

        public double Calibrate(double mz)
        {
            return mz;
        }
    }
}

/*
 * Corrects scan m/z values using two known calibrant ions. For each scan it finds each calibrant's
 * peak plus a partner peak 1.0033548378/charge higher, turns the observed shift into an error,
 * smooths each error across scans, and fits a LineSection through both smoothed errors against
 * calibrant m/z. Each mass then moves by the line's value at that mass. State persists between
 * scans, so scan order matters, and a scan where a calibrant fails reuses the last line, or
 * changes nothing if no line exists yet.
 */
using System;
using WcfRawDataReaderService;

namespace BrukerFolderReaderService
{
    public class MzCalibrator : IMzCalibrator
    {
        public double IntensityCutoff { get; set; }
        public double MzWindow { get; set; }

        public double CalibrationMz1 { get; set; }
        public double CalibrationMz2 { get; set; }
        public int CalibrationCharge1 { get; set; }
        public int CalibrationCharge2 { get; set; }

        /// <summary>
        /// One smoother per calibrant, kept for the life of this instance.
        /// </summary>
        readonly ExponentialMovingAverage average1 = new ExponentialMovingAverage(100);
        readonly ExponentialMovingAverage average2 = new ExponentialMovingAverage(100);
        /// <summary>
        /// Null until some scan finds both calibrants, and after that only ever replaced.
        /// </summary>
        private LineSection linearCalibrator;

        public void Calibrate(float[] masses, float[] intensities, ScanDataType indicatedDataType)
        {
            CreateLinearCalibrator(masses, intensities, indicatedDataType);
            if(linearCalibrator==null)
                return;
            
            for (var i = 0; i < masses.Length; i++)
            {
                masses[i] = (float)Calibrate(masses[i]);
            }
        }

        /// <summary>
        /// Adds the fitted error at mz. Example: smoothed errors 0.01 at 500 and 0.03 at 1000 give
        /// a line of 0.00004·mz − 0.01, so 750 becomes 750.02.
        /// </summary>
        public double Calibrate(double mz)
        {
            if( linearCalibrator != null )
                mz += linearCalibrator.Y(mz);
            return mz;
        }
        
        private void CreateLinearCalibrator(float[] masses, float[] intensities, ScanDataType indicatedDataType)
        {
            var error1 = CalibrantError(CalibrationMz1, CalibrationCharge1, masses, intensities, indicatedDataType);
            var error2 = CalibrantError(CalibrationMz2, CalibrationCharge2, masses, intensities, indicatedDataType);

            // Neither average is updated unless both errors are valid.
            if (double.IsNaN(error1) || double.IsNaN(error2))
                return;

            var avError1 = average1.Update(error1);
            var avError2 = average2.Update(error2);

            linearCalibrator = new LineSection(CalibrationMz1, avError1, CalibrationMz2, avError2);
        }

        /// <summary>
        /// Returns NaN if either peak is missing, the main peak is under IntensityCutoff, or the
        /// peak spacing is off by more than MzWindow/10; otherwise returns calibrant minus observed
        /// m/z.
        /// </summary>
        private double CalibrantError(double calibrantMz, int calibrantCharge, float[] masses, float[] intensities, ScanDataType indicatedDataType)
        {
            var peak = CreatePeak(calibrantMz, masses, intensities, indicatedDataType);
            var peak2 = CreatePeak(calibrantMz + 1.0033548378 / calibrantCharge, masses, intensities, indicatedDataType);
            if (peak2 == null || peak == null || peak.Intensity < IntensityCutoff)
                return double.NaN;
            // Example: calibrant 500 with charge 2 and peaks at 499.99 and 500.4917 give an offset
            // of about 0.00002, inside 0.005 for a window of 0.05, so the error is 0.01.
            var offset = Math.Abs((peak.MZ - peak2.MZ) + 1.0033548378 / calibrantCharge);

            if( offset > MzWindow/10)
                return double.NaN;

            return calibrantMz - peak.MZ;
        }

        private class PeakPoint
        {
            public float MZ { get; set; }
            public float Intensity { get; set; }
        }

        /// <summary>
        /// Any other data type gives no peak, and so a NaN error.
        /// </summary>
        private PeakPoint CreatePeak(double calibrantMz, float[] masses, float[] intensities, ScanDataType indicatedScanType)
        {
            switch (indicatedScanType)
            {
                case ScanDataType.Profiled:
                    return CreateProfiledPeak(calibrantMz, masses, intensities);
                case ScanDataType.Centroided:
                    return CreateCentroidedPeak(calibrantMz, masses, intensities);
            }
            return null;
        }

        private PeakPoint CreateCentroidedPeak(double calibrantMz, float[] masses, float[] intensities)
        {
            var peakIndex = FindPeakIndex(calibrantMz, masses, intensities);
            if( peakIndex < 0)
                return null;

            return new PeakPoint {MZ=masses[peakIndex],Intensity=intensities[peakIndex]};
        }

        /// <summary>
        /// Extends the most intense point down both flanks and hands those points to a
        /// PeakModelBuilder, whose model supplies m/z and intensity; a point with no lower
        /// neighbour on either side gives no peak.
        /// </summary>
        private PeakPoint CreateProfiledPeak(double calibrantMz, float[] masses, float[] intensities)
        {
            var peakIndex = FindPeakIndex(calibrantMz, masses, intensities);
            if (peakIndex < 0)
                return null;

            var minPeakIndex = FindPeakEdgeIndex(peakIndex, intensities, -1);
            var maxPeakIndex = FindPeakEdgeIndex(peakIndex, intensities, 1);

            var peKey = new PeakModelBuilder();
            for (var n = minPeakIndex; n <= maxPeakIndex; n++)
                peKey.Add(new LcmsSample(masses[n],intensities[n]), false);

            if (minPeakIndex == maxPeakIndex)
                return null;

            var peakModel = peKey.CreatePeakModel();

            return new PeakPoint { MZ = peakModel.MZ, Intensity = peakModel.Intensity };
        }

        /// <summary>
        /// Steps by delta while intensity strictly falls. Example: intensities 1,3,7,4,2,5 from
        /// index 2 give 0 downward and 4 upward.
        /// </summary>
        private static int FindPeakEdgeIndex(int startIndex, float[] intensities, int delta)
        {
            var minPeak = startIndex;
            for (var index = startIndex + delta; index >= 0 && index < intensities.Length && intensities[index] < intensities[minPeak]; )
            {
                minPeak = index;
                index += delta;
            }
            return minPeak;
        }

        /// <summary>
        /// Finds the most intense point with mass from calibrantMz − MzWindow up to just below
        /// calibrantMz + MzWindow, or returns −1; ties keep the lower index. Masses must ascend for
        /// the binary search.
        /// </summary>
        private int FindPeakIndex(double calibrantMz, float[] masses, float[] intensities)
        {
            var index = FindIndex(calibrantMz - MzWindow, masses);
            var bestPeakIndex = -1;
            var bestPeakIntensity = Single.MinValue;
            for (var maxMass = (float) calibrantMz + MzWindow; index < masses.Length && masses[index] < maxMass; index++)
                if (intensities[index] > bestPeakIntensity)
                {
                    bestPeakIndex = index;
                    bestPeakIntensity = intensities[index];
                }
            return bestPeakIndex;
        }

        /// <summary>
        /// Returns a matching index, otherwise the first larger mass, or masses.Length when all are
        /// smaller, using the complemented insertion point from Array.BinarySearch.
        /// </summary>
        public static int FindIndex(double value, float[] masses)
        {
            var index = Array.BinarySearch(masses, (float)value);
            if (index < 0)
                index = ~index;
            return index;
        }
    }

    /// <summary>
    /// Gives the plain mean of the first maximumRange values; after that each new value gets weight
    /// 1/maximumRange.
    /// </summary>
    public class ExponentialMovingAverage 
    { 
        private readonly int maximumRange;
        private double average;
        private double range = 1.0;

        public ExponentialMovingAverage(int maximumRange)
        {
            this.maximumRange = maximumRange;
        }

        public double Update(double value)
        {
            // Example: updates 2 then 4 return 2 then 3.
            var x = 1.0 / range;
            average = average * (1.0 - x) + value * x;
            range = Math.Min(range + 1.0, maximumRange);
            return average;
        }
    }
}

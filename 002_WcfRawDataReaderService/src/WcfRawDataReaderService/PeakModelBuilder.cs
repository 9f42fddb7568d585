using System;
using System.Collections.Generic;

namespace WcfRawDataReaderService
{
    /// <summary>
    /// Class to build a PeakModel out of LcmsSamples. 
    /// </summary>
    internal class PeakModelBuilder
    {
        /// <summary>
        /// Initial list capacity only; a builder may hold any number of samples.
        /// </summary>
        private const int samplesCommonSize = 8;
        private readonly List<LcmsSample> samples;
        private bool maskIntensity;

        /// <summary>
        /// Constructor PeakModelBuilder.
        /// </summary>
        public PeakModelBuilder()
        {
            this.samples = new List<LcmsSample>(samplesCommonSize);
        }

        /// <summary>
        /// Constructor PeakModelBuilder.
        /// </summary>
        public PeakModelBuilder(LcmsSample start)
            : this()
        {
            this.samples.Add(start);
        }

        /// <summary>
        /// Once any Add call passes true, this stays true for the rest of the builder's life.
        /// </summary>
        public bool MaskIntensity
        {
            get { return this.maskIntensity; }
        }

        /// <summary>
        /// Adds the specified LcmsSample to the model.
        /// </summary>
        /// <param name="sample">
        /// LcmsSample to add.
        /// </param>
        /// <param name="maskIntensity">
        /// Whether the peak builder shall mask the intensity or not.
        /// </param>
        public void Add(LcmsSample sample, Boolean maskIntensity)
        {
            // OR-assign keeps a true flag sticky, so a later false never clears an earlier true.
            this.maskIntensity |= maskIntensity;
            this.samples.Add(sample);
        }

        /// <summary>
        /// Creates the peak model.
        /// </summary>
        /// <returns>
        /// The PeakModel.
        /// </returns>
        public PeakModel CreatePeakModel()
        {
            LcmsSample peakPos = this.CalculatePeakPosition();
            return this.CreateModelAreas(peakPos);
        }

        /// <summary>
        /// Gets last sample.
        /// </summary>
        /// <value>
        /// Last LcmsSample that was added.
        /// </value>
        public LcmsSample LastSample
        {
            get
            {
                // Throws when no samples have been added, which is possible only through the
                // parameterless constructor.
                return this.samples[this.samples.Count - 1];
            }
        }

        /// <summary>
        /// The create model areas.
        /// </summary>
        /// <param name="peak">
        /// The peak.
        /// </param>
        /// <returns>
        /// The PeakModel.
        /// </returns>
        private PeakModel CreateModelAreas(LcmsSample peak)
        {
            double lowerArea = 0;
            double higherArea = 0;

            // locate pos of largest
            int pos;
            // Assumes samples are in ascending MZ order; sums segment areas up to the first sample
            // at or past the peak MZ.
            for (pos = 1; pos < this.samples.Count && this.samples[pos].MZ < peak.MZ; pos++)
            {
                lowerArea += this.samples[pos - 1].ConnectingArea(this.samples[pos]);
            }

            // When every sample lies below the peak MZ, all area is lower and higherArea stays
            // zero.
            if (pos < this.samples.Count)
            {
                double x1 = this.samples[pos - 1].MZ;
                double x2 = this.samples[pos].MZ;
                double deltaX = x2 - x1;

                // Two samples at the same MZ give no slope, so no split point is added between
                // them.
                if (deltaX != 0)
                {
                    double xP = peak.MZ;
                    double y1 = this.samples[pos - 1].Intensity;
                    double y2 = this.samples[pos].Intensity;
                    // Linear interpolation at the peak MZ, e.g. x1=100, x2=102, y1=10, y2=30,
                    // xP=101 gives yP=20.
                    double yP = ((xP - x1) * (y2 - y1) / deltaX) + y1;

                    var pSample = new LcmsSample(peak.MZ, (float)yP);

                    lowerArea += this.samples[pos - 1].ConnectingArea(pSample);
                    higherArea += pSample.ConnectingArea(this.samples[pos]);
                }

                // Starts after the split segment, which was already shared between the two areas.
                for (pos++; pos < this.samples.Count; pos++)
                {
                    higherArea += this.samples[pos - 1].ConnectingArea(this.samples[pos]);
                }
            }

            // create peak model;
            return new PeakModel(peak.MZ, (float)peak.Intensity, (float)lowerArea, (float)higherArea);
        }

        /// <summary>
        /// The calculate peak position.
        /// </summary>
        /// <returns>
        /// The LcmsSample.
        /// </returns>
        private LcmsSample CalculatePeakPosition()
        {
            // A single sample or all-zero intensities leave maxIntensityPos at 0, so the edge
            // branch is taken.
            double areaSum = 0;
            double mzPosSum = 0;
            double maxIntensity = 0;
            int maxIntensityPos = 0;

            int pos = 0;
            foreach (LcmsSample sample in this.samples)
            {
                // calculate weighted total intensity
                double intensity = sample.Intensity;
                // Strict comparison keeps the first of equal maxima.
                if (intensity > maxIntensity)
                {
                    maxIntensity = intensity;
                    maxIntensityPos = pos;
                }

                double massWeightedIntensity = PeakModel.MassWeighting(intensity);
                areaSum += massWeightedIntensity;

                // calculate weighted mz
                mzPosSum += sample.MZ * massWeightedIntensity;

                pos++;
            }

            double peakPos;
            // A maximum at either end uses that sample's MZ rather than the weighted centroid,
            // which would be pulled inward by the remaining samples.
            if (maxIntensityPos == 0 || maxIntensityPos == this.samples.Count - 1)
            {
                LcmsSample sample = this.samples[maxIntensityPos];
                peakPos = sample.MZ;
            }
            else
            {
                // calculate peak mz pos
                peakPos = mzPosSum / areaSum;
            }

            // create sample;
            return new LcmsSample(peakPos, maxIntensity);
        }
    }
}

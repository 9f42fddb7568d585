/*
 * Holds one scan's masses and intensities as parallel arrays, along with scan number, polarity and
 * indicated data type, and takes its retention time from the intensity values. The Masses setter
 * keeps both arrays the same length. SortClosePoints reorders pairs whose masses lie under 0.001
 * apart by swapping mass and intensity together.
 */
using System;

namespace WcfRawDataReaderService
{
    internal class IndexedScan
    {
        public ScanDataType IndicatedDataType { get; private set; }
        public IonizationPolarity Polarity { get; private set; }

        /// <summary>
        /// intensities is assigned before Masses because the setter compares against its count; in
        /// the other order the check would meet a null field.
        /// </summary>
        public IndexedScan(ScanDataType indicatedDataType, MassValues masses, IntensityValues intensities,
            int scanNumber, IonizationPolarity polarity)
        {
            this.intensities = intensities;
            this.scanNumber = scanNumber;

            Masses = masses;
            IndicatedDataType = indicatedDataType;
            Polarity = polarity;
        }

        public int ScanNumber
        {
            get { return scanNumber; }
        }

        public MassValues Masses
        {
            get { return masses; }
            set
            {
                if (value.Count != intensities.Count)
                    throw new ArgumentException("Masses and intensity lengths do not match");
                masses = value;
            }
        }

        public IntensityValues Intensities
        {
            get { return intensities; }
        }

        public TimeSpan RetentionTime
        {
            get { return intensities.RetentionTime; }
        }

        public int Count
        {
            get { return intensities.Count; }
        }

        // Swaps pairs of mass/intensity datapoints so that mass values are in order for all 
        // mass/intensity pairs within 1 mDa
        // See http://groups.google.de/group/biojava/browse_thread/thread/ac7083f4b28dbc53,364710d1b11d9d49?lnk=raot&ie=UTF-8
        // for a good explanation.
        public void SortClosePoints()
        {
            bool wasSwap;
            do
            {
                wasSwap = false;
                // Bubble passes repeat until one pass makes no swap. Example: masses 100.0005,
                // 100.0002, 200 swap the first pair once, and the next pass changes nothing.
                for (var index = 0; index < Count - 1; index++)
                {
                    if (NeedToSwap(index))
                    {
                        SwapPoints(index);
                        wasSwap = true;
                    }
                }
            } while (wasSwap);
        }

        private bool NeedToSwap(int index)
        {
            var lowMass = masses[index];
            var highMass = masses[index + 1];

            // Out-of-order neighbours 0.001 or more apart are left as they are.
            return Math.Abs(lowMass - highMass) < MinimumMassDifference && lowMass > highMass;
        }

        private void SwapPoints(int index)
        {
            masses.SwapMasses(index, index + 1);
            intensities.SwapIntensities(index, index + 1);
        }

        private const double MinimumMassDifference = 0.001;

        private MassValues masses;
        private readonly IntensityValues intensities;
        private readonly int scanNumber;
    }
}

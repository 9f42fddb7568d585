/*
 * Wraps one scan's intensity array together with its retention time; values change through the
 * indexer, SwapIntensities or the exposed array.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace WcfRawDataReaderService
{
    [Serializable]
    internal class IntensityValues : IEnumerable<float>
    {
        /// <summary>
        /// The array starts zero-filled.
        /// </summary>
        public IntensityValues(TimeSpan retentionTime, int intensitiesCount)
            : this(retentionTime, new float[intensitiesCount]) { }

        /// <summary>
        /// Keeps the given array itself, so later changes made by the caller show here.
        /// </summary>
        public IntensityValues(TimeSpan retentionTime, float[] intensities)
        {
            this.retentionTime = retentionTime;
            this.intensities = intensities;
        }

        /// <summary>
        /// Copies the values into a new array; the clone shares only the retention time, which is a
        /// value type.
        /// </summary>
        public IntensityValues Clone()
        {
            var newIntensities = new float[intensities.Length];
            Array.Copy(intensities, newIntensities, intensities.Length);
            return new IntensityValues(retentionTime, newIntensities);
        }

        /// <summary>
        /// Returns the live array, not a copy.
        /// </summary>
        public float[] Intensities
        {
            get { return intensities; }
        }
        
        public TimeSpan RetentionTime
        {
            get { return retentionTime; }
        }

        public int Count
        {
            get { return intensities.Length; }
        }

        public float this[int index]
        {
            get { return intensities[index]; }
            set { intensities[index] = value; }
        }

        public IEnumerator<float> GetEnumerator()
        {
            foreach (var t in intensities)
            {
                yield return t;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// After this, Count, the indexer, enumeration and Clone throw NullReferenceException.
        /// </summary>
        public void Invalidate()
        {
            intensities = null;
        }

        public void SwapIntensities(int index1, int index2)
        {
            var tmp = intensities[index1];
            intensities[index1] = intensities[index2];
            intensities[index2] = tmp;
        }

        private float[] intensities;
        private readonly TimeSpan retentionTime;
    }
}

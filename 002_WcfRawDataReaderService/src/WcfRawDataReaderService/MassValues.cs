/*
 * Wraps a scan's mass array stored as floats and exposes each value widened to double; values
 * change only through the Masses array or SwapMasses.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace WcfRawDataReaderService
{
    internal class MassValues : IEnumerable<double>
    {
        /// <summary>
        /// Keeps the given array itself rather than a copy.
        /// </summary>
        public MassValues(float[] masses)
        {
            this.masses = masses;
        }

        public MassValues Clone()
        {
            var newMasses = new float[masses.Length];
            Array.Copy(masses, newMasses, masses.Length);
            return new MassValues(newMasses);
        }

        public double this[int index]
        {
            get { return masses[index]; }
        }

        public int Count
        {
            get { return masses.Length; }
        }

        public float[] Masses
        {
            get { return masses; }
        }

        /// <summary>
        /// After this, any access to the values throws NullReferenceException.
        /// </summary>
        public void Invalidate()
        {
            masses = null;
        }

        public IEnumerator<double> GetEnumerator()
        {
            foreach (var m in masses)
                yield return m;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// These are the first and last entries, which give the mass range only when the array is
        /// sorted; an empty array throws IndexOutOfRangeException.
        /// </summary>
        public double StartMass
        {
            get { return masses[0]; }
        }

        public double EndMass
        {
            get { return masses[masses.Length - 1]; }
        }

        public void SwapMasses(int index1, int index2)
        {
            var tmp = masses[index1];
            masses[index1] = masses[index2];
            masses[index2] = tmp;
        }

        private float[] masses;
    }
}

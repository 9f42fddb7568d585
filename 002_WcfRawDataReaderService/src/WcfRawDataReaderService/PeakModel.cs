using System;
using System.Linq;

namespace WcfRawDataReaderService
{
    /// <summary>
    /// Represents a data sample of a chromatographic peak.
    /// </summary>
    internal struct PeakModel
    {
        /// <summary>
        /// Stored as float, so an m/z passed as a double keeps about seven significant digits, e.g.
        /// 1234.56789 becomes about 1234.5679.
        /// </summary>
        private readonly float mz;
        private readonly float intensity;
        private readonly float lowMassArea;
        private readonly float highMassArea;

        /// <summary>
        /// Initializes a new instance of the <see cref="PeakModel"/> struct.
        /// </summary>
        /// <param name="mz">The mz.</param>
        /// <param name="intensity">The intensity.</param>
        /// <param name="lowMassArea">The low mass area.</param>
        /// <param name="highMassArea">The high mass area.</param>
        public PeakModel(double mz, float intensity, float lowMassArea, float highMassArea)
        {
            this.mz = (float)mz;
            this.intensity = intensity;
            this.lowMassArea = lowMassArea;
            this.highMassArea = highMassArea;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PeakModel"/> struct.
        /// </summary>
        /// <param name="peakModel">The peak model.</param>
        public PeakModel(PeakModel peakModel)
        {
            mz = peakModel.mz;
            intensity = peakModel.intensity;
            lowMassArea = peakModel.lowMassArea;
            highMassArea = peakModel.highMassArea;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PeakModel"/> struct from width and abundance.
        /// </summary>
        /// <param name="mz">The m/z.</param>
        /// <param name="abundance">The abundance.</param>
        /// <param name="peakWidth">Width of the peak.</param>
        /// <returns></returns>
        public static PeakModel FromWidthAndAbundance(double mz, double abundance, double peakWidth)
        {
            // This is a triangle model with half the abundance on each side. An apex height of
            // 2*abundance/width makes the triangle's area equal the abundance, e.g. abundance 10
            // and width 0.02 give halves of 5 and intensity 1000.
            var halfArea = (float)(abundance / 2);
            var intensity = (float)(2 * abundance / peakWidth);
            return new PeakModel(mz, intensity, halfArea, halfArea);
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <returns>
        /// True if the current object is equal to the <paramref name="obj"/> parameter;
        /// otherwise, false.
        /// </returns>
        /// <param name="obj">An object to compare with this object.</param>
        public bool Equals(PeakModel obj)
        {
            // All four fields are compared as exact floats.
            return obj.mz == mz && obj.intensity == intensity && obj.lowMassArea == lowMassArea && obj.highMassArea == highMassArea;
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object"/> to compare with this instance.</param>
        /// <returns>True if the specified <see cref="System.Object"/> is equal to this instance; otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            if (obj == null || obj.GetType() != typeof(PeakModel)) return false;
            return Equals((PeakModel)obj);
        }

        /// <summary>
        /// Overrides the default equality operator (==) to compare the value of this structure with another structure.
        /// </summary>
        /// <param name="one">An object to compare to the current structure instance</param>
        /// <param name="two">An object to compare to the current structure instance</param>
        /// <returns>True if this instance has the same value as the value parameter; otherwise, false.</returns>
        public static bool operator ==(PeakModel one, PeakModel two)
        {
            return one.Equals(two);
        }

        /// <summary>
        /// Overrides the default inequality operator (!=) to compare a fclvalue with the current instance of this structure.
        /// </summary>
        /// <param name="one">An object to compare to the current structure instance</param>
        /// <param name="two">An object to compare to the current structure instance</param>
        /// <returns>False if this instance has the same value as the value parameter; otherwise, true.</returns>
        public static bool operator !=(PeakModel one, PeakModel two)
        {
            return !one.Equals(two);
        }

        /// <summary>
        /// Returns the hash code.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Multiplying by 397 between fields makes the same values in different fields hash
            // differently.
            var hash = mz.GetHashCode();
            hash = (hash * 397) ^ intensity.GetHashCode();
            hash = (hash * 397) ^ lowMassArea.GetHashCode();
            hash = (hash * 397) ^ highMassArea.GetHashCode();
            return hash;
        }

        /// <summary>
        /// Find the mz value of the intersection assuming areas are equal, and update the intensities to match this new location.
        /// </summary>
        /// <param name="higherMassPeak">The higher mass peak.</param>
        /// <returns></returns>
        public LcmsSample EqualAreaIntersectionPoint(PeakModel higherMassPeak)
        {
            // Each side is a right triangle, so its width times its height is twice its area; the
            // doubled areas are used from here on.
            double area1 = 2*HigherArea;
            double area2 = 2*higherMassPeak.LowerArea;
            double locationDifference = higherMassPeak.MZ - MZ;
            double intensity1 = Intensity;
            double intensity2 = higherMassPeak.Intensity;

            // A lower peak with zero height yields the higher peak's low edge at zero intensity.
            if (intensity1 == 0)
            {
                return new LcmsSample(higherMassPeak.LowerMZ, 0);
            }

            // Solve quadratic equation for sharedY
            var a = -locationDifference;
            // Each facing side is reshaped into a trapezoid from its apex down to a shared height
            // y, keeping its area, so its width is doubled area/(apex + y). Requiring the two
            // widths to add up to locationDifference gives a*y^2 + b*y + c = 0.
            var b = area1 + area2 - locationDifference * (intensity1 + intensity2);
            var c = area1 * intensity2 + area2 * intensity1 - locationDifference * intensity1 * intensity2;
            // If b*b - 4*a*c is negative, Math.Sqrt returns NaN; NaN fails the < 0 test below and
            // reaches the result unchanged.
            var squareRootCalculated = Math.Sqrt(b * b - 4 * a * c);
            var sharedIntensity = (-b - squareRootCalculated) / (2 * a);
            // The first root is preferred; if it is negative the other root is used, floored at
            // zero, so the shared height is never negative.
            if (sharedIntensity < 0)
                sharedIntensity = Math.Max(0, (-b + squareRootCalculated) / (2 * a));

            double intersectionMZ;
            // The intersection is measured from the peak with the larger facing-side area.
            if (area1 > area2)
            {
                intersectionMZ = MZ + area1 / (sharedIntensity + intensity1);
            }
            else
            {
                intersectionMZ = higherMassPeak.MZ - area2 / (sharedIntensity + intensity2);
            }
            return new LcmsSample(intersectionMZ, sharedIntensity);
        }

        /// <summary>
        /// Gets the m/z.
        /// </summary>
        /// <value>
        /// The m/z.
        /// </value>
        public float MZ
        {
            get { return mz; }
        }

        /// <summary>
        /// Gets the intensity.
        /// </summary>
        /// <value>
        /// The intensity.
        /// </value>
        public float Intensity
        {
            get { return intensity; }
        }

        /// <summary>
        /// Gets the area.
        /// </summary>
        /// <value>
        /// The area.
        /// </value>
        public float Area
        {
            get { return lowMassArea + highMassArea; }
        }

        /// <summary>
        /// Gets the lower area.
        /// </summary>
        /// <value>
        /// The lower area.
        /// </value>
        public float LowerArea
        {
            get { return lowMassArea; }
        }

        /// <summary>
        /// Gets the higher area.
        /// </summary>
        /// <value>
        /// The higher area.
        /// </value>
        public float HigherArea
        {
            get { return highMassArea; }
        }

        /// <summary>
        /// Gets the lower M/Z segment in this peak's area.
        /// </summary>
        /// <value>
        /// The lower M/Z.
        /// </value>
        public double LowerMZ
        {
            // LowerMZ and HigherMZ are the ends of the triangle's base. Zero intensity makes both
            // widths infinite, or NaN when that side's area is also zero.
            get { return MZ - LowMZWidth; }
        }

        /// <summary>
        /// Gets the low MZ width.
        /// </summary>
        /// <value>
        /// The low MZ width.
        /// </value>
        public double LowMZWidth
        {
            // From area = width*intensity/2, e.g. area 5 and intensity 1000 give a width of 0.01.
            get { return 2 * lowMassArea / intensity; }
        }

        /// <summary>
        /// Gets the higher MZ, to one bondary of the peak's area.
        /// </summary>
        /// <value>
        /// The higher MZ.
        /// </value>
        public double HigherMZ
        {
            get { return MZ + HighMZWidth; }
        }

        /// <summary>
        /// Gets the width of the high M/Z.
        /// </summary>
        /// <value>
        /// The width of the high M/Z.
        /// </value>
        public double HighMZWidth
        {
            get { return 2 * highMassArea / intensity; }
        }

        /// <summary>
        /// Returns true if the given peak lies within this peak.
        /// </summary>
        /// <param name="peakModel">The peak model.</param>
        /// <returns>
        ///   <c>true</c> if [is surrounded by] [the specified lower mass peak]; otherwise, <c>false</c>.
        /// </returns>
        public bool Surrounds(PeakModel peakModel)
        {
            // Both bounds are inclusive, so a peak surrounds itself.
            return LowerMZ <= peakModel.LowerMZ && HigherMZ >= peakModel.HigherMZ;
        }

        /// <summary>
        /// Takes two peaks, potentially with different abundance levels, and 
        /// merges them into one, with the MZ found by a weighted average using the
        /// intensities of the peaks to be merged.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns></returns>
        public static PeakModel Merge(PeakModel left, PeakModel right)
        {
            // Cube weighting pulls the merged m/z strongly toward the taller peak: intensities 2
            // and 1 weigh 8 to 1, so m/z 100 and 101 merge at about 100.111.
            var leftMassWeighting = MassWeighting(left.Intensity);
            var rightMassWeighting = MassWeighting(right.Intensity);
            var totalLocationValue = leftMassWeighting + rightMassWeighting;

            // the new location will be between the two, weighted by the cube of intensities.
            var averageLocation = ((left.MZ*leftMassWeighting) + (right.MZ*rightMassWeighting))/(totalLocationValue);
            // Both peaks are recentred on the shared m/z and their areas are resplit about it
            // before the sides are summed. Each keeps its total area, and the result takes the
            // taller height.
            var leftResplit = ResplitAreasAndAdjustMZ(left, averageLocation);
            var rightResplit = ResplitAreasAndAdjustMZ(new PeakModel(right), averageLocation);
            var maxIntensity = Math.Max(leftResplit.intensity, rightResplit.Intensity);
            var lowMassArea = leftResplit.lowMassArea +
                              rightResplit.LowerArea;
            var highMassArea = leftResplit.highMassArea +
                               rightResplit.HigherArea;
            var result = new PeakModel(leftResplit.mz, maxIntensity, lowMassArea, highMassArea);
            return result;
        }

        /// <summary>
        /// Calculates the mass weighting.
        /// </summary>
        /// <param name="intensity">The intensity.</param>
        /// <returns>cube of intensity</returns>
        public static double MassWeighting(double intensity)
        {
            return intensity * intensity * intensity;
        }

        /// <summary>
        /// Returns true if the given mass lies within this peak.
        /// </summary>
        public bool CoversMass(double newMz)
        {
            // Both bounds are inclusive.
            return LowerMZ <= newMz && HigherMZ >= newMz;
        }

        /// <summary>
        /// Copies the with adjusted MZ.
        /// </summary>
        /// <param name="adjustedMZ">The adjusted MZ.</param>
        /// <returns></returns>
        public PeakModel CopyWithAdjustedMZ(double adjustedMZ)
        {
            return new PeakModel(adjustedMZ, intensity, lowMassArea, highMassArea);
        }

        /// <summary>
        /// Gets the width.
        /// </summary>
        /// <value>
        /// The width.
        /// </value>
        public double Width
        {
            get
            {
                return HigherMZ - LowerMZ;
            }
        }

        /// <summary>
        /// Moves the apex to shiftedMz, keeping intensity and total area; the area between the old
        /// and new apex moves to the other side.
        /// </summary>
        private static PeakModel ResplitAreasAndAdjustMZ(PeakModel resplit, double shiftedMz)
        {
            var mzShift = shiftedMz - resplit.mz;
            double newHighMassArea = 0;
            double newLowMassArea = 0;
            // entirely one one side
            if (-mzShift >= resplit.LowMZWidth)
            {
                // The new apex is at or below the low edge, so the whole peak now lies above it.
                newHighMassArea = resplit.Area;
            }
            else if (mzShift >= resplit.HighMZWidth)
            {
                // The new apex is at or beyond the high edge, so the whole peak now lies below it.
                newLowMassArea = resplit.Area;
            }
            else if (mzShift < 0)
            {
                // The low side keeps only the similar triangle below the new apex, a fraction (1 -
                // |shift|/width)^2 of it. E.g. area 5, intensity 1000, shift -0.005 leave 1.25 and
                // move 3.75 to the high side.
                newHighMassArea = resplit.highMassArea;
                double newlowMassArea = 0;
                // A zero low area is a zero-width side; the guard skips dividing by it and leaves
                // the new low area at zero.
                if (resplit.lowMassArea > 0)
                {
                    newlowMassArea = resplit.lowMassArea +
                                     resplit.intensity*mzShift*((0.25*resplit.intensity*mzShift/resplit.lowMassArea) + 1);
                }
                newLowMassArea = newlowMassArea;
                newHighMassArea += resplit.lowMassArea - newlowMassArea;
            }
            else
            {
                newLowMassArea = resplit.lowMassArea;
                double newHigherMassArea = 0;
                if (resplit.highMassArea > 0)
                {
                    // This mirrors the low-side case: the high side keeps the similar triangle
                    // beyond the new apex, and the rest moves to the low side.
                    newHigherMassArea = resplit.highMassArea +
                                        resplit.intensity*mzShift*((0.25*resplit.intensity*mzShift/resplit.highMassArea) - 1);
                }
                newHighMassArea = newHigherMassArea;
                newLowMassArea += resplit.highMassArea - newHigherMassArea;
            }
            // Narrowed to float; both peaks resplit in Merge get this same m/z.
            var result = new PeakModel((float)shiftedMz, resplit.intensity, (float)newLowMassArea, (float)newHighMassArea);
            return result;
        }
    }
}

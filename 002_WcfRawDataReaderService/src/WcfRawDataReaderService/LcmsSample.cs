namespace WcfRawDataReaderService
{
    /// <summary>
    /// One point of a spectrum: an m/z and its intensity.
    /// </summary>
    internal struct LcmsSample
    {
        private readonly double mz;
        private readonly double intensity;

        public LcmsSample(double mz, double intensity)
        {
            this.mz = mz;
            this.intensity = intensity;
        }

        public double MZ
        {
            get { return mz; }
        }

        public double Intensity
        {
            get { return intensity; }
        }

        /// <summary>
        /// Area under the straight line from this sample to the other, e.g. (100, 10) to (102, 30)
        /// gives 40; negative when the other lies at a lower m/z.
        /// </summary>
        public double ConnectingArea(LcmsSample other)
        {
            return (other.mz - mz) * (intensity + other.intensity) / 2;
        }
    }
}

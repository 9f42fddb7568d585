/*
 * Data contract for one processed MS/MS scan sent over WCF: double-precision masses and
 * intensities with the scan's retention time, scan number and precursor m/z.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace WcfRawDataReaderService
{
    /// <summary>
    /// Clients match on this contract name and namespace, not on the C# class name, so renaming the
    /// class leaves the wire format unchanged.
    /// </summary>
    [DataContract(Namespace = "http://Pritelio.WcfRawDataReaderService", Name = "RemoteSideProcessedMsmsScan")]
    public class RemoteSideProcessedMsmsScan
    {
        /// <summary>
        /// Double precision here, unlike the Single arrays in the MS scan and scan data contracts.
        /// </summary>
        [DataMember(Name = "Masses", IsRequired = true, Order = 0)]
        private Double[] masses;

        [DataMember(Name = "Intensities", IsRequired = true, Order = 1)]
        private Double[] intensities;

        [DataMember(Name = "RetentionTime", IsRequired = true, Order = 2)]
        private TimeSpan retentionTime;

        [DataMember(Name = "ScanNumber", IsRequired = true, Order = 3)]
        private Int32 scanNumber;

        /// <summary>
        /// A plain Double rather than a nullable one, so a scan with no precursor value set still
        /// carries a number, zero.
        /// </summary>
        [DataMember(Name = "PrecursorMz", IsRequired = true, Order = 4)]
        private Double precursorMz;

        public Double[] Masses
        {
            get { return this.masses; }
            set { this.masses = value; }
        }

        public Double[] Intensities
        {
            get { return this.intensities; }
            set { this.intensities = value; }
        }

        public TimeSpan RetentionTime
        {
            get { return this.retentionTime; }
            set { this.retentionTime = value; }
        }

        public Int32 ScanNumber
        {
            get { return this.scanNumber; }
            set { this.scanNumber = value; }
        }

        public Double PrecursorMz
        {
            get { return this.precursorMz; }
            set { this.precursorMz = value; }
        }
    }
}

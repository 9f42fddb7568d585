/*
 * Data contract for one processed MS scan sent over WCF: single-precision masses, intensities,
 * lower areas and higher areas as parallel arrays, plus the scan's retention time.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace WcfRawDataReaderService
{
    [DataContract(Namespace = "http://Pritelio.WcfRawDataReaderService", Name = "RemoteSideProcessedMsScan")]
    public class RemoteSideProcessedMSScan
    {
        /// <summary>
        /// IsRequired on every member makes deserialization fail when any of them is missing from
        /// the message, and Order fixes their sequence on the wire.
        /// </summary>
        [DataMember(Name = "Masses", IsRequired = true, Order = 0)]
        private Single[] masses;

        [DataMember(Name = "Intensities", IsRequired = true, Order = 1)]
        private Single[] intensities;

        /// <summary>
        /// Nothing in the class checks that the four arrays have equal lengths, so a setter can
        /// leave them out of step.
        /// </summary>
        [DataMember(Name = "LowerAreas", IsRequired = true, Order = 2)]
        private Single[] lowerAreas;

        [DataMember(Name = "HigherAreas", IsRequired = true, Order = 3)]
        private Single[] higherAreas;

        /// <summary>
        /// TimeSpan is a value type, so a retention time that was never set is still sent, as zero.
        /// </summary>
        [DataMember(Name = "RetentionTime", IsRequired = true, Order = 4)]
        private TimeSpan retentionTime;

        public Single[] Masses
        {
            get { return this.masses; }
            set { this.masses = value; }
        }

        public Single[] Intensities
        {
            get { return this.intensities; }
            set { this.intensities = value; }
        }

        public Single[] LowerAreas
        {
            get { return this.lowerAreas; }
            set { this.lowerAreas = value; }
        }

        public Single[] HigherAreas
        {
            get { return this.higherAreas; }
            set { this.higherAreas = value; }
        }

        public TimeSpan RetentionTime
        {
            get { return this.retentionTime; }
            set { this.retentionTime = value; }
        }
    }
}

/*
 * Data contract for one raw scan sent over WCF: single-precision masses and intensities as
 * parallel arrays, together with retention time, scan number, a percent-complete value, precursor
 * m/z, the indicated data type and the ionization polarity. Every member is required and placed in
 * a fixed order in the message.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace WcfRawDataReaderService
{
    /// <summary>
    /// Clients bind to this name and namespace; changing either breaks compatibility with existing
    /// peers even if the class itself is unchanged.
    /// </summary>
    [DataContract(Namespace = "http://Pritelio.WcfRawDataReaderService", Name = "RemoteSideScanData")]
    public class RemoteSideScanData
    {
        /// <summary>
        /// The class doesn't check that masses and intensities have equal lengths.
        /// </summary>
        [DataMember(Name = "Masses", IsRequired = true, Order = 0)]
        private Single[] masses;

        [DataMember(Name = "Intensities", IsRequired = true, Order = 1)]
        private Single[] intensities;

        [DataMember(Name = "RetentionTime", IsRequired = true, Order = 2)]
        private TimeSpan retentionTime;

        [DataMember(Name = "ScanNumber", IsRequired = true, Order = 3)]
        private Int32 scanNumber;

        /// <summary>
        /// An Int32 with no range check here, so any value set by the sender is passed on as is.
        /// </summary>
        [DataMember(Name = "PercentComplete", IsRequired = true, Order = 4)]
        private Int32 percentComplete;

        /// <summary>
        /// Stored as a Double even though the mass array uses Single.
        /// </summary>
        [DataMember(Name = "PrecursorMz", IsRequired = true, Order = 5)]
        private Double precursorMz;

        /// <summary>
        /// Enum members go out by name; a value without a named member of ScanDataType fails to
        /// serialize.
        /// </summary>
        [DataMember(Name = "IndicatedDataType", IsRequired = true, Order = 6)]
        private ScanDataType indicatedDataType;

        /// <summary>
        /// Like IndicatedDataType, this must hold a named IonizationPolarity member to be sent.
        /// </summary>
        [DataMember(Name = "IonizationPolarity", IsRequired = true, Order = 7)]
        private IonizationPolarity ionizationPolarity;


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

        public TimeSpan RetentionTime
        {
            get { return this.retentionTime; }
            set { this.retentionTime = value; }
        }

        /// <summary>
        /// Gets or sets scan number.
        /// </summary>
        public Int32 ScanNumber
        {
            // A plain field read and write with no validation.
            get { return this.scanNumber; }
            set { this.scanNumber = value; }
        }

        public Int32 PercentComplete
        {
            get { return this.percentComplete; }
            set { this.percentComplete = value; }
        }

        public Double PrecursorMz
        {
            get { return this.precursorMz; }
            set { this.precursorMz = value; }
        }

        public ScanDataType IndicatedDataType
        {
            get { return this.indicatedDataType; }
            set { this.indicatedDataType = value; }
        }

        public IonizationPolarity IonizationPolarity
        {
            get { return this.ionizationPolarity; }
            set { this.ionizationPolarity = value; }
        }
    }
}

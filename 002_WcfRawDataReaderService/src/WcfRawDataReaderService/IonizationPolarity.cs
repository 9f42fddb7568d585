/*
 * Scan polarity as it crosses the WCF contract, serialized by member name under the service's
 * namespace.
 */
using System.Runtime.Serialization;

namespace WcfRawDataReaderService
{
    [DataContract(Namespace = "http://Pritelio.WcfRawDataReaderService", Name = "IonizationPolarity")]
    public enum IonizationPolarity
    {
        [EnumMember]
        Unknown = 0,

        [EnumMember]
        Positive = 1,

        [EnumMember]
        Negative = 2,
    }
}

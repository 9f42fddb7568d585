using System.Runtime.Serialization;

namespace WcfRawDataReaderService
{
    /// <summary>
    /// How a scan's points were acquired; crosses the wire by member name inside RemoteSideScanData.
    /// </summary>
    [DataContract(Namespace = "http://Pritelio.WcfRawDataReaderService", Name = "ScanDataType")]
    public enum ScanDataType
    {
        [EnumMember]
        Unknown = 0,

        [EnumMember]
        Profiled = 1,

        [EnumMember]
        Centroided = 2,
    }
}

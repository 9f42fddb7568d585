using WcfRawDataReaderService;

namespace ProteoWizardDataReader
{
    /// <summary>
    /// Steps through a data file's scans; Current is the scan the last successful MoveNext read.
    /// </summary>
    public interface IProteoWizardReader
    {
        bool MoveNext();

        RemoteSideScanData Current { get; }
    }
}

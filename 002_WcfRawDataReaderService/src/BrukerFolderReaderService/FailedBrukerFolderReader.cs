/*
 * An empty reader: MoveNext always returns false and Current is always null, so iteration ends at
 * once.
 */
using ProteoWizardDataReader;
using WcfRawDataReaderService;

namespace BrukerFolderReaderService
{
    public class FailedBrukerFolderReader:IProteoWizardReader
    {
        public bool MoveNext()
        {
            return false;
        }

        public RemoteSideScanData Current
        {
            get { return null; }
        }
    }
}

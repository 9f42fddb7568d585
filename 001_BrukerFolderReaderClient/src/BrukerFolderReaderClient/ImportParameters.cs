using System.Collections.Generic;
using System.IO;

namespace BrukerFolderReaderClient
{
    /// <summary>
    /// What the import wizard's pages collect: the selected sample folders and the calibration.
    /// </summary>
    public class ImportParameters
    {
        public ImportParameters()
        {
            Samples = new List<FileSystemInfo>();
        }

        public IEnumerable<FileSystemInfo> Samples { get; set; }

        public MzCalibrationParameters CalibrationParameters { get; set; }
    }
}

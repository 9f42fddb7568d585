/*
 * Wraps one mass spectrometry file opened through ProteoWizard's full reader list, exposing its
 * spectrum count and each spectrum by index, with the spectrum's binary data arrays loaded when it
 * is fetched.
 */
using System;
using System.IO;

namespace ProteoWizardDataReader
{
    internal class ProteoWizardFile : IProteoWizardFile
    {
        private readonly pwiz.CLI.msdata.MSData msDataFile;

        public ProteoWizardFile(FileSystemInfo file)
        {
            var list = new pwiz.CLI.msdata.MSDataList();
            pwiz.CLI.msdata.ReaderList.FullReaderList.read(file.FullName, list);
            // Only the first data set the readers put into the list is kept; any others in the
            // file are ignored.
            msDataFile = list[0];
        }

        public Int32 ScanCount
        {
            get
            {
                return msDataFile.run.spectrumList.size();
            }
        }

        public IProteoWizardSpectrum Spectrum(int index)
        {
            // 'getBinaryData' -- if true, binary data arrays will be loaded as they are encountered.
            return new ProteoWizardSpectrum(msDataFile.run.spectrumList.spectrum(index, true));
        }
    }
}

using System;
using System.IO;
using ProteoWizardDataReader;
using WcfRawDataReaderService;

namespace BrukerFolderReaderService
{
    public class FolderReaderService : RemoteSideReaderService
    {
        /// <summary>
        /// Calibration settings are reported before the open is attempted, so they appear even when
        /// opening fails.
        /// </summary>
        protected override void OpenReader(string fileName, byte[] parameters)
        {
            var mzCalibratorParameters = MzCalibratorParameters.Deserialize(parameters);
            if (mzCalibratorParameters.PerformCalibration)
                AddInformationDetails(new ConversionDetailsMessage(mzCalibratorParameters.ToParameterStringTable()));

            try
            {
                reader = new BrukerFolderReader(new FileInfo(fileName), mzCalibratorParameters.CreateCalibrator());
            }
            catch (Exception e)
            {
                // a fake reader that abides by the ReaderService contract, to avoid throwing exceptions
                reader = new FailedBrukerFolderReader();

                // Only the missing-vendor-software case becomes a reported error with a download
                // link; anything else is rethrown, with the empty reader already in place.
                if (LooksLikeCompassNotInstalledException(e))
                    AddNeedCompassXtractMessage();
                else
                    throw;
            }
        }

        /// <summary>
        /// Reported as error details rather than thrown, so the client gets a download hint and an
        /// empty scan stream.
        /// </summary>
        private void AddNeedCompassXtractMessage()
        {
            const string CompassXtractUrl = "http://www.vendor.example/redirect/outbound?p=CompassXportInstall";
            AddErrorDetails(new ConversionDetailsMessage("To import Bruker data you must install CompassXtract v3.1.2 or greater from Bruker.", Tuple.Create(new Uri(CompassXtractUrl), "Download CompassXtract")));
        }

        /// <summary>
        /// Detection relies on message text; if the reader library rewords these errors, the check
        /// falls through and the exception is rethrown.
        /// </summary>
        private static bool LooksLikeCompassNotInstalledException(Exception ex)
        {
            // When trying to detect the absence of the DLLs on a system that does not have compass,
            // checking for a DllNotFoundException does not work,
            // because pwiz catches that exception and then throws a "pwiz.CLI.msdata.ReaderList.read: Unknown exception."
            // So parse the exception that is thrown by pwiz looking for the missing DLLs:
            //
            //  Server stack trace: 
            //   at pwiz.CLI.msdata.ReaderList.read(String path, MSData result, Int32 sampleIndex) 
            //   at pwiz.CLI.msdata.Reader.read(String path) 
            //   at pwiz.Msdata.MSDataFile.FillData(String path) 
            //   at pwiz.Msdata.MSDataFile..ctor(String path) 
            //   at BrukerFolderReaderService.BrukerFolderReader..ctor(FileSystemInfo file, IMzCalibrator calibrator) 
            //   at BrukerFolderReaderService.FolderReaderService.OpenReader(String fileName, Byte[] parameters) 
            //   at WcfRawDataReaderService.RemoteSideReaderService.StartReading(String fileName, Byte[] readParameters)
            // Inner Exception: 
            // Unable to read *.d: [CompassDataImpl::ctor] Unable to create an instance of EDAL.MSAnalysisClass; attempted to create an instance of one or more of the following COM classes _MSAnalysis, IMSAnalysis2, IMSAnalysis, but this is not possible
            //
            // The outer exception has the same message as the inner, so checking the outer message is enough.
            // But also be safe and check for the Unknown Exception
            
            var inner = ex.Message;
            if (inner.Contains("[CompassDataImpl::ctor]") &&
                inner.Contains("EDAL.MSAnalysisClass") &&
                inner.Contains("_MSAnalysis") &&
                inner.Contains("IMSAnalysis2"))
                return true;

            // The generic unknown-exception message is also taken as a missing install, so any
            // unidentified read failure shows the install hint.
            if (ex.Message.Contains("[pwiz::CLI::msdata::ReaderList::read] Unknown exception"))
                return true;

            return false;
        }


        /// <summary>
        /// Valid only between OpenReader and CloseReader; the reader field is null otherwise.
        /// </summary>
        protected override bool ReaderMoveNext()
        {
            return reader.MoveNext();
        }

        protected override RemoteSideScanData ReaderCurrentScan
        {
            get { return reader.Current; }
        }

        protected override void CloseReader()
        {
            reader = null;
        }

        private IProteoWizardReader reader;
    }
} 

using System;
using System.IO;
using Pritelio.CustomerService.Reporting;
using ProteoWizardDataReader;
using WcfRawDataReaderService;

namespace BrukerFolderReaderService
{
    public class BrukerFolderReader : ProteoWizardReader
    {
        private readonly IMzCalibrator calibrator;

        public BrukerFolderReader(FileSystemInfo file, IMzCalibrator calibrator)
            : base(file)
        {
            this.calibrator = calibrator;
        }

        public BrukerFolderReader(IProteoWizardFile file, IMzCalibrator calibrator)
            : base(file)
        {
            this.calibrator = calibrator;
        }

        /// <summary>
        /// Unknown is kept as is; MzCalibrator finds no calibrant peaks in Unknown scans.
        /// </summary>
        protected override ScanDataType ResolveUnknownScanDataType()
        {
            return ScanDataType.Unknown;
        }

        /// <summary>
        /// Values labelled as minutes here are really seconds; converting them as minutes would
        /// scale retention times by 60.
        /// </summary>
        protected override TimeSpan ConvertRetentionTimeFromMinutes(double retentionTimeValue)
        {
            //Seconds not minutes
            return TimeSpan.FromSeconds(retentionTimeValue);
        }

        protected override TimeSpan ConvertRetentionTimeFromUnknownUnits(double retentionTimeValue)
        {
            // presumably seconds because we have not seen one in the wild
            return TimeSpan.FromSeconds(retentionTimeValue);
        }

        /// <summary>
        /// Scans without a precursor get every mass recalibrated in place; otherwise only the
        /// precursor moves, by the line fitted from earlier scans.
        /// </summary>
        protected override RemoteSideScanData PostProcessScan(RemoteSideScanData scan)
        {
            if (double.IsNaN(scan.PrecursorMz))
            {
                calibrator.Calibrate(scan.Masses, scan.Intensities, scan.IndicatedDataType);
            }
            else
            {
                scan.PrecursorMz = calibrator.Calibrate(scan.PrecursorMz);
            }
            return scan;
        }

        protected override double HandleUnknownPrecursorMz()
        {
            // bruker seems to only write precursor masses into dda scans 
            // even though Common::Scan::PrecursorMz is mandatory
            // so use Nan probably being missing - set the previous scan's precursor mz..
            if (Previous != null && !double.IsNaN(Previous.PrecursorMz))
            {
                return Previous.PrecursorMz;
            }
            // Reached when there is no earlier scan, or it lacked a precursor too.
            return base.HandleUnknownPrecursorMz();
        }
    }
}

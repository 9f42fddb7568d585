/*
 * Declares the WCF service contract that the plug-in's client calls. Open takes a file name and a
 * byte[] of parameters. MoveNext and Current step through scans as in IProteoWizardReader. The two
 * PostProcess operations take a scan's arrays and return processed scan objects.
 */
using System;
using System.ServiceModel;

namespace WcfRawDataReaderService
{
    /// <summary>
    /// The contract the plug-in's client calls; its namespace and name fix the operations' actions.
    /// </summary>
    [ServiceContract(Namespace = "http://Pritelio.WcfRawDataReaderService", Name = "IRemoteSideReader")]
    public interface IRemoteSideReader
    {
        [OperationContract]
        void Open(string fileName, byte[] parameters);

        [OperationContract]
        bool MoveNext();

        /// <summary>
        /// Current is a method rather than a property because OperationContract can be applied only
        /// to methods.
        /// </summary>
        [OperationContract]
        RemoteSideScanData Current();

        [OperationContract]
        RemoteSideProcessedMSScan PostProcessMS(float[] masses, float[] intensities, float[] lowerAreas, float[] higherAreas, TimeSpan retentionTime);

        [OperationContract]
        RemoteSideProcessedMsmsScan PostProcessMsms(double[] masses, double[] intensities, TimeSpan retentionTime, int scanNumber, double precursorMZ);

        [OperationContract]
        RemoteSideFilePreview PreviewFile(string fileName);
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Threading;
using System.Xml.Linq;
using System.Collections;

namespace WcfRawDataReaderService
{
    /// <summary>
    /// A single instance serves every call, so the message lists and reader state are shared by all
    /// requests. MaxItemsInObjectGraph is unbounded so large scan graphs can be serialized.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, MaxItemsInObjectGraph = int.MaxValue, IncludeExceptionDetailInFaults = true)]
    public abstract class RemoteSideReaderService : IRemoteSideReader
    {
        /// <summary>
        /// importFinished is set when the client channel closes and timeoutEvent when the
        /// inactivity timer fires; WaitToClose returns on either.
        /// </summary>
        private readonly ManualResetEvent importFinished = new ManualResetEvent(false);
        private readonly ManualResetEvent timeoutEvent = new ManualResetEvent(false);
        private readonly InactivityTimeOut timeout;
        /// <summary>
        /// This lock serializes MoveNext and Current, so a scan is never read while the reader
        /// advances.
        /// </summary>
        private object lockObject = new object();

        private readonly List<ConversionDetailsMessage> information = new List<ConversionDetailsMessage>();
        private readonly List<ConversionDetailsMessage> warnings = new List<ConversionDetailsMessage>();
        private readonly List<ConversionDetailsMessage> errors = new List<ConversionDetailsMessage>();

        protected RemoteSideReaderService()
        {
            // TimedOut releases WaitToClose through timeoutEvent.
            timeout = new InactivityTimeOut(TimeSpan.FromMinutes(10));
            timeout.TimedOut += TimedOut;
        }

        protected abstract void OpenReader(string fileName, byte[] parameters);
        protected abstract bool ReaderMoveNext();
        protected abstract RemoteSideScanData ReaderCurrentScan { get; }
        protected abstract void CloseReader();

        /// <summary>
        /// Gets metadata about the file that should be available without importing the data. This implementation
        /// returns empty results.
        /// </summary>
        /// <param name="fileName">Full path name of Xcalibur raw file to open.</param>
        /// <returns></returns>
        public virtual RemoteSideFilePreview PreviewFile(string fileName)
        {
            return new RemoteSideFilePreview
            {
                ParameterNames = new string[0],
                ParameterValues = new object[0]
            };
        }

        /// <summary>
        /// Gets additional warnings from the client.
        /// </summary>
        /// <value>
        /// The warnings.
        /// </value>
        public IEnumerable<ConversionDetailsMessage> Warnings
        {
            get { return warnings; }
        }

        /// <summary>
        /// Gets a preformatted XML string with information, warnings, and error messages during import.
        /// </summary>
        /// <returns>An Xml string, pre-formatted.</returns>
        public string GetConversionDetails()
        {
            // The root holds the info messages, then the warnings, then the errors, each tagged
            // with its level; empty lists add no children.
            var xmlMessages = new XElement("conversionDetails", DetailMessages(information, "info"),
                DetailMessages(warnings, "warning"), DetailMessages(errors, "error"));
            return xmlMessages.ToString();
        }

        private static XElement[] DetailMessages(IEnumerable<ConversionDetailsMessage> messages, string level)
        {
            var results = new List<XElement>();
            foreach (var message in messages)
            {
                var messageElement = new XElement("message",
                    new XAttribute("level", level),
                    new XElement("text", message.Message));
                // The help link is optional, and a null or empty Item2 gives empty link text.
                if (message.HelpLink != null)
                {
                    // Item1 must be an absolute Uri, since AbsoluteUri throws for a relative one.
                    var helpLink = new XElement("link", new XAttribute("url", message.HelpLink.Item1.AbsoluteUri),
                        string.IsNullOrEmpty(message.HelpLink.Item2) ? string.Empty : message.HelpLink.Item2);
                    messageElement.Add(helpLink);
                }
                results.Add(messageElement);

            }
            return results.ToArray();
        }

        /// <summary>
        /// Adds information details to the list
        /// </summary>
        protected void AddInformationDetails(ConversionDetailsMessage detailsMessage)
        {
            information.Add(detailsMessage);
        }

        /// <summary>
        /// Adds warning details to the list
        /// </summary>
        protected void AddWarningDetails(ConversionDetailsMessage detailsMessage)
        {
            warnings.Add(detailsMessage);
        }

        /// <summary>
        /// Adds error details to the list
        /// </summary>
        protected void AddErrorDetails(ConversionDetailsMessage detailsMessage)
        {
            errors.Add(detailsMessage);
        }

        /// <summary>
        /// Allows the reader to post-process MS data
        /// </summary>
        /// <param name="masses">Calibrated masses</param>
        /// <param name="intensities">Intensities</param>
        /// <param name="lowerAreas">Low mass areas</param>
        /// <param name="higherAreas">High mass areas</param>
        /// <param name="retentionTime">Retention time</param>
        /// <returns></returns>
        public virtual RemoteSideProcessedMSScan PostProcessMS(float[] masses, float[] intensities, float[] lowerAreas, float[] higherAreas, TimeSpan retentionTime)
        {
            // Null means no post-processing; subclasses override this to supply it.
            return null;
        }

        /// <summary>
        /// Allows the reader to post-process Tandem data
        /// </summary>
        /// <param name="masses">Calibrated masses</param>
        /// <param name="intensities">Intensities</param>
        /// <param name="retentionTime">Retention time</param>
        /// <param name="scanNumber">Scan number</param>
        /// <param name="precursorMZ">Precursor m/z</param>
        /// <returns></returns>
        public virtual RemoteSideProcessedMsmsScan PostProcessMsms(double[] masses, double[] intensities, TimeSpan retentionTime, int scanNumber, double precursorMZ)
        {
            return null;
        }

        private void TimedOut(object sender, EventArgs e)
        {
            timeoutEvent.Set();
        }

        /// <summary>
        /// Opens  a raw file for reading and opens client communication with a remote service.
        /// </summary>
        /// <param name="fileName">Full path name of Xcalibur raw file to open.</param>
        /// <param name="parameters">Serialized dictionary of additional parameters</param>
        public void Open(string fileName, byte[] parameters)
        {
            // The calling channel gets no operation timeout, and its closing closes the reader, so
            // the reader lives as long as this client session.
            OperationContext.Current.Channel.OperationTimeout = TimeSpan.MaxValue;
            OperationContext.Current.Channel.Closed += Channel_Closed;
            // Disposing the returned object ends the active span when OpenReader returns or
            // throws.
            using (timeout.IsCurrentlyActive)
            {
                OpenReader(fileName, parameters);
            }
        }

        /// <summary>
        /// Reads the next scan from the raw file.
        /// </summary>
        /// <returns>
        /// True if there is a scan to be read from the file.
        /// </returns>
        public bool MoveNext()
        {
            // The lock is taken outside the timer span, so Current cannot see the reader
            // mid-advance.
            lock (lockObject)
            {
                using (timeout.IsCurrentlyActive)
                {
                    return ReaderMoveNext();
                }
            }
        }

        /// <summary>
        /// Gets the scan data for the scan previously read.
        /// </summary>
        /// <returns>
        /// A stream from which the scan data can be deserialized.
        /// </returns>
        public RemoteSideScanData Current()
        {
            lock (lockObject)
            {
                // Unlike MoveNext, this does not touch the inactivity timer.
                RemoteSideScanData result = ReaderCurrentScan;
                return result;
            }
        }

        void Channel_Closed(object sender, EventArgs e)
        {
            // The reader is closed before importFinished is signalled, so a WaitToClose that
            // returns through it returns only after CloseReader.
            CloseReader();
            importFinished.Set();
        }

        internal void WaitToClose()
        {
            // This blocks without limit until the channel closes or the inactivity timeout fires.
            // A timeout does not close the reader here.
            WaitHandle.WaitAny(new[] { importFinished, timeoutEvent });
        }

    }
}

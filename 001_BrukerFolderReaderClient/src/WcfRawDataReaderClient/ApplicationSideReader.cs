/*
 * Wraps a WCF client to a separately started reader service so the host can treat it as a
 * disposable scan source. The constructor starts the service through RemoteServer.Start and throws
 * if no client comes back. TryReadNext combines the remote MoveNext and Current calls, formatting
 * each scan with ImportExportHelper.FormatForOutput. CommunicationExceptions from reading are
 * rethrown as InvalidOperationException with the original kept as inner exception. The
 * post-processing methods translate between named dictionary entries and the service's typed
 * arguments and responses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using pritelio.wcfrawdatareaderservice;

namespace WcfRawDataReaderClient
{
    sealed class ApplicationSideReader : IDisposable
    {
        readonly RemoteSideReaderClient reader;

        public ApplicationSideReader(string filename, byte[] parameters, FileSystemInfo servicePath, string additionalCommandLineArguments)
        {
            reader = RemoteServer.Start(filename, parameters, servicePath.FullName, additionalCommandLineArguments);
            if(reader == null)
            {
                throw new InvalidOperationException("Could not open reader");
            }
        }

        /// <summary>
        /// Convenience overload that passes an empty string as the additional command-line
        /// arguments.
        /// </summary>
        public ApplicationSideReader(string filename, byte[] parameters, FileSystemInfo servicePath)
            : this(filename, parameters, servicePath, string.Empty)
        {
        }

        /// <summary>
        /// Returns null once MoveNext reports no further scan, which is how callers detect the end;
        /// Current is read only after a successful MoveNext.
        /// </summary>
        public IDictionary<string, object> TryReadNext()
        {
            IDictionary<string, object> retVal = null;
            if (MoveNext())
            {
                retVal = Current;
            }
            return retVal;
        }

        /// <summary>
        /// Names and values are paired by index, so ParameterValues must be at least as long as
        /// ParameterNames; a repeated name makes Add throw ArgumentException.
        /// </summary>
        public IDictionary<string, object> PreviewFile(string fileName)
        {
            var proxy = reader.PreviewFile(fileName);
            var retVal = new Dictionary<string, object>();
            for(var i = 0; i < proxy.ParameterNames.Length; i++)
            {
                retVal.Add(proxy.ParameterNames[i], proxy.ParameterValues[i]);
            }
            return retVal;
        }

        /// <summary>
        /// Takes float arrays, while PostProcessMsms takes double arrays; the response returns
        /// under the same keys, with lowAreas and highAreas filled from LowerAreas and HigherAreas.
        /// </summary>
        public IDictionary<string, object> PostProcessMS(IDictionary<string, object> data)
        {
            var response = reader.PostProcessMS(data.Get<float[]>("masses"), data.Get<float[]>("intensities"),
                                 data.Get<float[]>("lowAreas"), data.Get<float[]>("highAreas"),
                                 data.Get<TimeSpan>("retentionTime"));
            //Convert the roughly typesafe returned class into a correctly typed dictionary object to return 
            return new Dictionary<string, object>
                {   
                    {"masses", response.Masses},
                    {"intensities", response.Intensities},
                    {"lowAreas", response.LowerAreas},
                    {"highAreas", response.HigherAreas},
                    {"retentionTime", response.RetentionTime},
                };
        }

        public IDictionary<string, object> PostProcessMsms(IDictionary<string, object> data)
        {
            // Besides the spectrum arrays, scanNumber and precursor are sent and come back under
            // the same keys, precursor being filled from PrecursorMz.
            var response = reader.PostProcessMsms(data.Get<double[]>("masses"), data.Get<double[]>("intensities"),
                data.Get<TimeSpan>("retentionTime"), data.Get<int>("scanNumber"), data.Get<double>("precursor"));
            //Convert the roughly typesafe returned class into a correctly typed dictionary object to return 
            return new Dictionary<string, object>
                {   
                    {"masses", response.Masses},
                    {"intensities", response.Intensities},
                    {"retentionTime", response.RetentionTime},
                    {"scanNumber", response.ScanNumber},
                    {"precursor", response.PrecursorMz},
                };
        }

        public void Dispose()
        {
            if(reader != null)
            {
                // On a CommunicationException the channel is aborted instead, so disposing after the
                // helper process has gone does not throw. Other exceptions still propagate.
                try
                {
                    reader.Close();
                }
                catch (CommunicationException)
                {
                    reader.Abort();
                }
            }
        }

        private bool MoveNext()
        {
            try
            {
                // A false result means the service has no further scan.
                return reader.MoveNext();
            }
            catch (CommunicationException e)
            {
                throw new InvalidOperationException(e.Message, e);
            }
        }

        private IDictionary<string, object> Current
        {
            get
            {
                try
                {
                    var remoteSideScanData = reader.Current();
                    return ImportExportHelper.FormatForOutput(remoteSideScanData);
                }
                catch (CommunicationException e)
                {
                    throw new InvalidOperationException(e.Message, e);
                }
            }
        }
    }
}

using System;
using System.ServiceModel;

namespace WcfRawDataReaderService
{
    static class Server
    {
        public static void Start(String arg, RemoteSideReaderService remoteReader)
        {
            // arg is a free loopback port picked by the client; it also keeps each instance's address
            // distinct, so several services can run side by side.
            var baseAddress = new Uri(String.Format("net.tcp://localhost:{0}/wcfRawDataReaderService/{0}", arg));
            RemoteSideReaderService implementationClass = remoteReader;
            using (var host = new ServiceHost(implementationClass, baseAddress))
            {
                // Limits are raised to maximum so large scan arrays are neither rejected nor timed
                // out; security is off, leaving the connection with no authentication.
                var binding = new NetTcpBinding(SecurityMode.None)
                {
                    SendTimeout = TimeSpan.MaxValue,
                    ReceiveTimeout = TimeSpan.MaxValue,
                    MaxReceivedMessageSize = Int32.MaxValue,
                    MaxBufferSize = Int32.MaxValue,
                    MaxBufferPoolSize = Int32.MaxValue,
                    ReaderQuotas =
                    {
                        MaxArrayLength = Int32.MaxValue, 
                        MaxBytesPerRead = Int32.MaxValue,
                        MaxStringContentLength = Int32.MaxValue
                    }
                };

                host.AddServiceEndpoint(typeof(IRemoteSideReader), binding, baseAddress);

                var serviceMetadataBehavior = new System.ServiceModel.Description.ServiceMetadataBehavior
                {
                    HttpGetEnabled = false
                };
                host.Description.Behaviors.Add(serviceMetadataBehavior);
                host.Open();
                
                // Blocks until the service signals it should close, keeping the host open for the
                // whole session.
                implementationClass.WaitToClose();
                
                host.Close();
            }
        }
    }
}

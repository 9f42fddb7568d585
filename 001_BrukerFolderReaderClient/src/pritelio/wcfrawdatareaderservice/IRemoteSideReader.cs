#pragma warning disable 1591

namespace pritelio.wcfrawdatareaderservice {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ScanDataType", Namespace="http://Pritelio.WcfRawDataReaderService")]
    internal enum ScanDataTypeProxy : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unknown = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Profiled = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Centroided = 2,
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
[System.ServiceModel.ServiceContractAttribute(Namespace="http://Pritelio.WcfRawDataReaderService", ConfigurationName="IRemoteSideReader")]
internal interface IRemoteSideReader {
    
    [System.ServiceModel.OperationContractAttribute(Action="http://Pritelio.WcfRawDataReaderService/IRemoteSideReader/Open", ReplyAction="http://Pritelio.WcfRawDataReaderService/IRemoteSideReader/OpenResponse")]
    void Open(string fileName, byte[] parameters);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://Pritelio.WcfRawDataReaderService/IRemoteSideReader/MoveNext", ReplyAction="http://Pritelio.WcfRawDataReaderService/IRemoteSideReader/MoveNextResponse")]
    bool MoveNext();
    
    [System.ServiceModel.OperationContractAttribute(Action="http://Pritelio.WcfRawDataReaderService/IRemoteSideReader/Current", ReplyAction="http://Pritelio.WcfRawDataReaderService/IRemoteSideReader/CurrentResponse")]
    pritelio.wcfrawdatareaderservice.RemoteSideScanData Current();
    
    [System.ServiceModel.OperationContractAttribute(Action="http://Pritelio.WcfRawDataReaderService/IRemoteSideReader/PostProcessMS", ReplyAction="http://Pritelio.WcfRawDataReaderService/IRemoteSideReader/PostProcessMSResponse")]
    pritelio.wcfrawdatareaderservice.RemoteSideProcessedMSScan PostProcessMS(float[] masses, float[] intensities, float[] lowerAreas, float[] higherAreas, System.TimeSpan retentionTime);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://Pritelio.WcfRawDataReaderService/IRemoteSideReader/PostProcessMsms", ReplyAction="http://Pritelio.WcfRawDataReaderService/IRemoteSideReader/PostProcessMsmsResponse")]
    pritelio.wcfrawdatareaderservice.RemoteSideProcessedMsmsScan PostProcessMsms(double[] masses, double[] intensities, System.TimeSpan retentionTime, int scanNumber, double precursorMZ);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://Pritelio.WcfRawDataReaderService/IRemoteSideReader/PreviewFile", ReplyAction="http://Pritelio.WcfRawDataReaderService/IRemoteSideReader/PreviewFileResponse")]
    pritelio.wcfrawdatareaderservice.FilePreviewProxy PreviewFile(string fileName);
}

namespace WcfRawDataReaderClient {

    /// <summary>
    /// Generic data for a scan.
    /// </summary>
    internal interface IScanData {
        /// <summary>
        /// Gets the masses.
        /// </summary>
        float[] Masses { get; set; }
        
        /// <summary>
        /// Gets the intensities.
        /// </summary>
        float[] Intensities { get; set; }
                        
        /// <summary>
        /// Gets the retention time of the scan.
        /// </summary>
        System.TimeSpan RetentionTime { get; set; }
                            
        /// <summary>
        /// Gets the scan number.
        /// </summary>
        int ScanNumber { get; set; }

        /// <summary>
        /// Gets the percent complete.
        /// </summary>
        int PercentComplete { get; set; }

        /// <summary>
        /// Gets the precursor m/z (for MS/MS scans).
        /// </summary>
        double PrecursorMz { get; set; }

        /// <summary>
        /// Gets the type of the scan.
        /// </summary>
        pritelio.wcfrawdatareaderservice.ScanDataTypeProxy IndicatedDataType { get; set; }
    }

    /// <summary>
    /// Interface page in the wizard.
    /// </summary>
    internal interface IWizardPage
    {
        /// <summary>
        /// Gets the page control which should be added to the control set.
        /// </summary>
        System.Windows.Forms.UserControl PageControl { get; }

        /// <summary>
        /// Gets the title of the page. Should be displayed in the window
        /// titlebar when the page is active.
        /// </summary>
        string Title { get; }

        /// <summary>
        /// Gets the subtitle of the page. If not empty, should be displayed in the header
        /// control already used.
        /// </summary>
        string Subtitle { get; }

        /// <summary>
        /// Gets a value indicating whether the wizard can continue when the page is active.
        /// May not necessarily require valid input.
        /// </summary>
        bool CanContinue { get; }

        /// <summary>
        /// Event fired when the values stored in this page have changed.
        /// </summary>
        event System.EventHandler ValuesChanged;

        /// <summary>
        /// Gets a value indicating whether this instance is relevant and should be navigated to.
        /// </summary>
        bool IsRelevant { get; }

        /// <summary>
        /// Notifies the deactivation of the page.
        /// </summary>
        /// <param name="direction">In which direction the wizard is advanced.
        /// <see cref="WizardDirection.Stop"/> indicates that the wizard window is being cancelled
        /// or established, and WizardPage classes may clean up and persist settings accordingly.</param>
        /// <returns>Whether the page is still wishing to remain active.</returns>
        bool Deactivate(WizardDirection direction);

        /// <summary>
        /// Notifies the activation of the page
        /// </summary>
        /// <param name="direction">The direction of the wizard.</param>
        void Activate(WizardDirection direction);
    }
}

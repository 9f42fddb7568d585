[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
internal partial class RemoteSideReaderClient : System.ServiceModel.ClientBase<IRemoteSideReader>, IRemoteSideReader {
    
    public RemoteSideReaderClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
            base(binding, remoteAddress) {
    }
    
    public void Open(string fileName, byte[] parameters) {
        base.Channel.Open(fileName, parameters);
    }
    
    public bool MoveNext() {
        return base.Channel.MoveNext();
    }
    
    public pritelio.wcfrawdatareaderservice.RemoteSideScanData Current() {
        return base.Channel.Current();
    }
    
    public pritelio.wcfrawdatareaderservice.RemoteSideProcessedMSScan PostProcessMS(float[] masses, float[] intensities, float[] lowerAreas, float[] higherAreas, System.TimeSpan retentionTime) {
        return base.Channel.PostProcessMS(masses, intensities, lowerAreas, higherAreas, retentionTime);
    }
    
    public pritelio.wcfrawdatareaderservice.RemoteSideProcessedMsmsScan PostProcessMsms(double[] masses, double[] intensities, System.TimeSpan retentionTime, int scanNumber, double precursorMZ) {
        return base.Channel.PostProcessMsms(masses, intensities, retentionTime, scanNumber, precursorMZ);
    }
    
    public pritelio.wcfrawdatareaderservice.FilePreviewProxy PreviewFile(string fileName) {
        return base.Channel.PreviewFile(fileName);
    }
}

namespace pritelio.wcfrawdatareaderservice {
    using System.Runtime.Serialization;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="RemoteSideScanData", Namespace="http://Pritelio.WcfRawDataReaderService")]
    [System.SerializableAttribute()]
    internal partial class RemoteSideScanData : object, System.Runtime.Serialization.IExtensibleDataObject, WcfRawDataReaderClient.IScanData {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private float[] MassesField;
        
        private float[] IntensitiesField;
        
        private System.TimeSpan RetentionTimeField;
        
        private int ScanNumberField;
        
        private int PercentCompleteField;
        
        private double PrecursorMzField;
        
        private pritelio.wcfrawdatareaderservice.ScanDataTypeProxy IndicatedDataTypeField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public float[] Masses {
            get {
                return this.MassesField;
            }
            set {
                this.MassesField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=1)]
        public float[] Intensities {
            get {
                return this.IntensitiesField;
            }
            set {
                this.IntensitiesField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=2)]
        public System.TimeSpan RetentionTime {
            get {
                return this.RetentionTimeField;
            }
            set {
                this.RetentionTimeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=3)]
        public int ScanNumber {
            get {
                return this.ScanNumberField;
            }
            set {
                this.ScanNumberField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=4)]
        public int PercentComplete {
            get {
                return this.PercentCompleteField;
            }
            set {
                this.PercentCompleteField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=5)]
        public double PrecursorMz {
            get {
                return this.PrecursorMzField;
            }
            set {
                this.PrecursorMzField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=6)]
        public pritelio.wcfrawdatareaderservice.ScanDataTypeProxy IndicatedDataType {
            get {
                return this.IndicatedDataTypeField;
            }
            set {
                this.IndicatedDataTypeField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="RemoteSideProcessedMsmsScan", Namespace="http://Pritelio.WcfRawDataReaderService")]
    [System.SerializableAttribute()]
    internal partial class RemoteSideProcessedMsmsScan : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private double[] MassesField;
        
        private double[] IntensitiesField;
        
        private System.TimeSpan RetentionTimeField;
        
        private int ScanNumberField;
        
        private double PrecursorMzField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public double[] Masses {
            get {
                return this.MassesField;
            }
            set {
                this.MassesField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=1)]
        public double[] Intensities {
            get {
                return this.IntensitiesField;
            }
            set {
                this.IntensitiesField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=2)]
        public System.TimeSpan RetentionTime {
            get {
                return this.RetentionTimeField;
            }
            set {
                this.RetentionTimeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=3)]
        public int ScanNumber {
            get {
                return this.ScanNumberField;
            }
            set {
                this.ScanNumberField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=4)]
        public double PrecursorMz {
            get {
                return this.PrecursorMzField;
            }
            set {
                this.PrecursorMzField = value;
            }
        }
    }
}

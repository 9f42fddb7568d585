namespace pritelio.wcfrawdatareaderservice {
    using System.Runtime.Serialization;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="RemoteSideProcessedMSScan", Namespace="http://Pritelio.WcfRawDataReaderService")]
    [System.SerializableAttribute()]
    internal partial class RemoteSideProcessedMSScan : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private float[] MassesField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private float[] IntensitiesField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private float[] LowerAreasField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private float[] HigherAreasField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.TimeSpan RetentionTimeField;
        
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
        public float[] LowerAreas {
            get {
                return this.LowerAreasField;
            }
            set {
                this.LowerAreasField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=3)]
        public float[] HigherAreas {
            get {
                return this.HigherAreasField;
            }
            set {
                this.HigherAreasField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=4)]
        public System.TimeSpan RetentionTime {
            get {
                return this.RetentionTimeField;
            }
            set {
                this.RetentionTimeField = value;
            }
        }
    }
}

namespace pritelio.wcfrawdatareaderservice {
    using System.Runtime.Serialization;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="RemoteSideFilePreview", Namespace="http://Pritelio.WcfRawDataReaderService")]
    [System.SerializableAttribute()]
    internal partial class FilePreviewProxy : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string[] ParameterNamesField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private object[] ParameterValuesField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string[] ParameterNames {
            get {
                return this.ParameterNamesField;
            }
            set {
                this.ParameterNamesField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=1)]
        public object[] ParameterValues {
            get {
                return this.ParameterValuesField;
            }
            set {
                this.ParameterValuesField = value;
            }
        }
    }
}

/*
 * Carries a file preview over WCF as two parallel arrays, where the name at each index pairs with
 * the value at the same index of the other array.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace WcfRawDataReaderService
{
    [DataContract(Namespace = "http://Pritelio.WcfRawDataReaderService", Name = "RemoteSideFilePreview")]
    public class RemoteSideFilePreview
    {
        /// <summary>
        /// The class doesn't check that the two arrays have the same length.
        /// </summary>
        [DataMember(Name = "ParameterNames", IsRequired = true, Order = 0)]
        private String[] parameterNames;

        /// <summary>
        /// Typed as Object, so values whose types the data contract serializer doesn't already know
        /// must be declared as known types before they can be sent.
        /// </summary>
        [DataMember(Name = "ParameterValues", IsRequired = true, Order = 1)]
        private Object[] parameterValues;

        public String[] ParameterNames
        {
            get { return this.parameterNames; }
            set { this.parameterNames = value; }
        }

        public Object[] ParameterValues
        {
            get { return this.parameterValues; }
            set { this.parameterValues = value; }
        }
    }
}

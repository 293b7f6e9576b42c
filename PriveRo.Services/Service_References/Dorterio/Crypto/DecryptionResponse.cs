using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Xml.Serialization;

namespace PriveRo.Services.Service_References.Dorterio.Crypto
{
    [GeneratedCode("dotnet-svcutil", "0.3.0.0")]
    [DebuggerStepThrough]
    [XmlType(Namespace = "tns")]
    public class DecryptionResponse
    {
        private byte[] dataField;

        [XmlElement(DataType = "base64Binary", Order = 0)]
        public byte[] Data
        {
            get
            {
                return this.dataField;
            }
            set
            {
                this.dataField = value;
            }
        }
    }
}

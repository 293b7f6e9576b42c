using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Xml.Serialization;

namespace PriveRo.Services.Service_References.Dorterio.Crypto
{
    [GeneratedCode("dotnet-svcutil", "0.3.0.0")]
    [DebuggerStepThrough]
    [XmlType(Namespace = "tns")]
    public class CreateSignature
    {
        private string sessionkeyField;

        private byte[] dataField;

        [XmlElement(IsNullable = true, Order = 0)]
        public string Sessionkey
        {
            get
            {
                return this.sessionkeyField;
            }
            set
            {
                this.sessionkeyField = value;
            }
        }

        [XmlElement(DataType = "base64Binary", Order = 1)]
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

using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Xml.Serialization;

namespace PriveRo.Services.Service_References.Dorterio.Authorization
{
    [GeneratedCode("dotnet-svcutil", "0.4.0.0")]
    [DebuggerStepThrough]
    [XmlType(Namespace = "tns")]
    public class GetSessionkeyByCert
    {
        private string dataField;

        private byte[] signatureField;

        private string gUIDField;

        [XmlElement(IsNullable = true, Order = 0)]
        public string Data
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

        [XmlElement(DataType = "base64Binary", Order = 1)]
        public byte[] Signature
        {
            get
            {
                return this.signatureField;
            }
            set
            {
                this.signatureField = value;
            }
        }

        [XmlElement(IsNullable = true, Order = 2)]
        public string GUID
        {
            get
            {
                return this.gUIDField;
            }
            set
            {
                this.gUIDField = value;
            }
        }
    }
}

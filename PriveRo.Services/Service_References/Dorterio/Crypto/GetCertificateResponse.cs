using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Xml.Serialization;

namespace PriveRo.Services.Service_References.Dorterio.Crypto
{
    [GeneratedCode("dotnet-svcutil", "0.3.0.0")]
    [DebuggerStepThrough]
    [XmlType(Namespace = "tns")]
    public class GetCertificateResponse
    {
        private byte[] certificateField;

        [XmlElement(DataType = "base64Binary", Order = 0)]
        public byte[] Certificate
        {
            get
            {
                return this.certificateField;
            }
            set
            {
                this.certificateField = value;
            }
        }
    }
}

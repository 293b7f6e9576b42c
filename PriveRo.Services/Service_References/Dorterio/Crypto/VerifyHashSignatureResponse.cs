using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Xml.Serialization;

namespace PriveRo.Services.Service_References.Dorterio.Crypto
{
    [GeneratedCode("dotnet-svcutil", "0.3.0.0")]
    [DebuggerStepThrough]
    [XmlType(Namespace = "tns")]
    public class VerifyHashSignatureResponse
    {
        private bool resultField;

        [XmlElement(Order = 0)]
        public bool Result
        {
            get
            {
                return this.resultField;
            }
            set
            {
                this.resultField = value;
            }
        }
    }
}

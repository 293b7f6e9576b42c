using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Xml.Serialization;

namespace PriveRo.Services.Service_References.Dorterio.Authorization
{
    [GeneratedCode("dotnet-svcutil", "0.4.0.0")]
    [DebuggerStepThrough]
    [XmlType(Namespace = "tns")]
    public class GetEncryptedSessionkey
    {
        private string gUIDField;

        private string sKIDField;

        [XmlElement(IsNullable = true, Order = 0)]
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

        [XmlElement(IsNullable = true, Order = 1)]
        public string SKID
        {
            get
            {
                return this.sKIDField;
            }
            set
            {
                this.sKIDField = value;
            }
        }
    }
}

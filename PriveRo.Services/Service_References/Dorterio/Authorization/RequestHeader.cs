using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Xml.Serialization;

namespace PriveRo.Services.Service_References.Dorterio.Authorization
{
    [GeneratedCode("dotnet-svcutil", "0.4.0.0")]
    [DebuggerStepThrough]
    [XmlType(Namespace = "tns")]
    public class RequestHeader
    {
        private string sysnameField;

        private string extraField;

        private string sessionkeyField;

        [XmlElement(Order = 0)]
        public string sysname
        {
            get
            {
                return this.sysnameField;
            }
            set
            {
                this.sysnameField = value;
            }
        }

        [XmlElement(IsNullable = true, Order = 1)]
        public string extra
        {
            get
            {
                return this.extraField;
            }
            set
            {
                this.extraField = value;
            }
        }

        [XmlElement(Order = 2)]
        public string sessionkey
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
    }
}

using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Xml.Serialization;

namespace PriveRo.Services.Service_References.Dorterio.Authorization
{
    [GeneratedCode("dotnet-svcutil", "0.4.0.0")]
    [DebuggerStepThrough]
    [XmlType(Namespace = "tns")]
    public class GetPassword
    {
        private string gUIDField;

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
    }
}

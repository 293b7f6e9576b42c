using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Xml.Serialization;

namespace PriveRo.Services.Service_References.Dorterio.Authorization
{
    [GeneratedCode("dotnet-svcutil", "0.4.0.0")]
    [DebuggerStepThrough]
    [XmlType(Namespace = "tns")]
    public class GetPasswordBySkidResponse
    {
    }
}

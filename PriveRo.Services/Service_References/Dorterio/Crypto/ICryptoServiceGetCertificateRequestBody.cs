using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.ServiceModel;

namespace PriveRo.Services.Service_References.Dorterio.Crypto
{
    [GeneratedCode("dotnet-svcutil", "0.3.0.0")]
    [DebuggerStepThrough]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [MessageContract(IsWrapped = false)]
    public class GetCertificate1
    {
        [MessageBodyMember(Namespace = "tns", Order = 0)]
        public GetCertificate GetCertificate;

        public GetCertificate1()
        {
        }

        public GetCertificate1(GetCertificate GetCertificate)
        {
            this.GetCertificate = GetCertificate;
        }
    }
}

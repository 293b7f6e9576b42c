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
    public class VerifyHashSignatureResponse1
    {
        [MessageBodyMember(Namespace = "tns", Order = 0)]
        public VerifyHashSignatureResponse VerifyHashSignatureResponse;

        public VerifyHashSignatureResponse1()
        {
        }

        public VerifyHashSignatureResponse1(VerifyHashSignatureResponse VerifyHashSignatureResponse)
        {
            this.VerifyHashSignatureResponse = VerifyHashSignatureResponse;
        }
    }
}

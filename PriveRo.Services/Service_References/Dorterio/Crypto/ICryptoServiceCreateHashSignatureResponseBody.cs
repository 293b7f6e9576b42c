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
    public class CreateHashSignatureResponse1
    {
        [MessageBodyMember(Namespace = "tns", Order = 0)]
        public CreateHashSignatureResponse CreateHashSignatureResponse;

        public CreateHashSignatureResponse1()
        {
        }

        public CreateHashSignatureResponse1(CreateHashSignatureResponse CreateHashSignatureResponse)
        {
            this.CreateHashSignatureResponse = CreateHashSignatureResponse;
        }
    }
}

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
    public class VerifySignature1
    {
        [MessageBodyMember(Namespace = "tns", Order = 0)]
        public VerifySignature VerifySignature;

        public VerifySignature1()
        {
        }

        public VerifySignature1(VerifySignature VerifySignature)
        {
            this.VerifySignature = VerifySignature;
        }
    }
}

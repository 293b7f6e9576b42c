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
    public class VerifyHashSignature1
    {
        [MessageBodyMember(Namespace = "tns", Order = 0)]
        public VerifyHashSignature VerifyHashSignature;

        public VerifyHashSignature1()
        {
        }

        public VerifyHashSignature1(VerifyHashSignature VerifyHashSignature)
        {
            this.VerifyHashSignature = VerifyHashSignature;
        }
    }
}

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
    public class EncryptionResponse1
    {
        [MessageBodyMember(Namespace = "tns", Order = 0)]
        public EncryptionResponse EncryptionResponse;

        public EncryptionResponse1()
        {
        }

        public EncryptionResponse1(EncryptionResponse EncryptionResponse)
        {
            this.EncryptionResponse = EncryptionResponse;
        }
    }
}

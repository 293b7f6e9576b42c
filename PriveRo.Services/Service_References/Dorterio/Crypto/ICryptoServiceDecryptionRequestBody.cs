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
    public class Decryption1
    {
        [MessageBodyMember(Namespace = "tns", Order = 0)]
        public Decryption Decryption;

        public Decryption1()
        {
        }

        public Decryption1(Decryption Decryption)
        {
            this.Decryption = Decryption;
        }
    }
}

using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.ServiceModel;

namespace PriveRo.Services.Service_References.Dorterio.Authorization
{
    [GeneratedCode("dotnet-svcutil", "0.4.0.0")]
    [DebuggerStepThrough]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [MessageContract(IsWrapped = false)]
    public class GetPassword1
    {
        [MessageBodyMember(Namespace = "tns", Order = 0)]
        public GetPassword GetPassword;

        public GetPassword1()
        {
        }

        public GetPassword1(GetPassword GetPassword)
        {
            this.GetPassword = GetPassword;
        }
    }
}

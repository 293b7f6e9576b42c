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
    public class GetPasswordBySkidResponse1
    {
        [MessageBodyMember(Namespace = "tns", Order = 0)]
        public GetPasswordBySkidResponse GetPasswordBySkidResponse;

        public GetPasswordBySkidResponse1()
        {
        }

        public GetPasswordBySkidResponse1(GetPasswordBySkidResponse GetPasswordBySkidResponse)
        {
            this.GetPasswordBySkidResponse = GetPasswordBySkidResponse;
        }
    }
}

using System.CodeDom.Compiler;
using System.ServiceModel;
using System.Threading.Tasks;

namespace PriveRo.Services.Service_References.Dorterio.Authorization
{
    [GeneratedCode("dotnet-svcutil", "0.4.0.0")]
    [ServiceContract(Namespace = "tns", ConfigurationName = "Dorterio.Authorization.AutorizationService")]
    public interface AutorizationService
    {
        [OperationContract(Action = "GetSessionkeyBySMS", ReplyAction = "*")]
        [XmlSerializerFormat(SupportFaults = true)]
        Task<GetSessionkeyBySMSResponse1> GetSessionkeyBySMSAsync(GetSessionkeyBySMS1 request);

        [OperationContract(Action = "GetPassword", ReplyAction = "*")]
        [XmlSerializerFormat(SupportFaults = true)]
        Task<GetPasswordResponse1> GetPasswordAsync(GetPassword1 request);

        [OperationContract(Action = "GetEncryptedSessionkey", ReplyAction = "*")]
        [XmlSerializerFormat(SupportFaults = true)]
        Task<GetEncryptedSessionkeyResponse1> GetEncryptedSessionkeyAsync(GetEncryptedSessionkey1 request);

        [OperationContract(Action = "GetPasswordBySkid", ReplyAction = "*")]
        [XmlSerializerFormat(SupportFaults = true)]
        Task<GetPasswordBySkidResponse1> GetPasswordBySkidAsync(GetPasswordBySkid1 request);

        [OperationContract(Action = "GetSessionkeyByCert", ReplyAction = "*")]
        [XmlSerializerFormat(SupportFaults = true)]
        Task<GetSessionkeyByCertResponse1> GetSessionkeyByCertAsync(GetSessionkeyByCert1 request);
    }
}

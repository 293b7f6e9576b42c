namespace PriveRo.Services.Service_References.Dorterio.Crypto {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("dotnet-svcutil", "0.3.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="tns", ConfigurationName="Dorterio.Crypto.CryptoService")]
    public interface CryptoService
    {
        
        [System.ServiceModel.OperationContractAttribute(Action="Decryption", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<PriveRo.Services.Service_References.Dorterio.Crypto.DecryptionResponse1> DecryptionAsync(PriveRo.Services.Service_References.Dorterio.Crypto.Decryption1 request);

        [System.ServiceModel.OperationContractAttribute(Action="Encryption", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<PriveRo.Services.Service_References.Dorterio.Crypto.EncryptionResponse1> EncryptionAsync(PriveRo.Services.Service_References.Dorterio.Crypto.Encryption1 request);

        [System.ServiceModel.OperationContractAttribute(Action="GetCertificate", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<PriveRo.Services.Service_References.Dorterio.Crypto.GetCertificateResponse1> GetCertificateAsync(PriveRo.Services.Service_References.Dorterio.Crypto.GetCertificate1 request);

        [System.ServiceModel.OperationContractAttribute(Action="VerifyHashSignature", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<PriveRo.Services.Service_References.Dorterio.Crypto.VerifyHashSignatureResponse1> VerifyHashSignatureAsync(PriveRo.Services.Service_References.Dorterio.Crypto.VerifyHashSignature1 request);

        [System.ServiceModel.OperationContractAttribute(Action="CreateSignature", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<PriveRo.Services.Service_References.Dorterio.Crypto.CreateSignatureResponse1> CreateSignatureAsync(PriveRo.Services.Service_References.Dorterio.Crypto.CreateSignature1 request);

        [System.ServiceModel.OperationContractAttribute(Action="VerifySignature", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<PriveRo.Services.Service_References.Dorterio.Crypto.VerifySignatureResponse1> VerifySignatureAsync(PriveRo.Services.Service_References.Dorterio.Crypto.VerifySignature1 request);

        [System.ServiceModel.OperationContractAttribute(Action="CreateHashSignature", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<PriveRo.Services.Service_References.Dorterio.Crypto.CreateHashSignatureResponse1> CreateHashSignatureAsync(PriveRo.Services.Service_References.Dorterio.Crypto.CreateHashSignature1 request);
    }
}

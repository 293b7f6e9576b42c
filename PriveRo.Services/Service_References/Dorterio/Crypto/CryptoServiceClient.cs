using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading.Tasks;
using System.Xml;

namespace PriveRo.Services.Service_References.Dorterio.Crypto
{
    [GeneratedCode("dotnet-svcutil", "0.3.0.0")]
    [DebuggerStepThrough]
    public class CryptoServiceClient : ClientBase<CryptoService>, CryptoService
    {
        public enum EndpointConfiguration
        {
            CryptoService
        }

        public CryptoServiceClient()
            : base(GetDefaultBinding(), GetDefaultEndpointAddress())
        {
            Endpoint.Name = EndpointConfiguration.CryptoService.ToString();
        }

        public CryptoServiceClient(EndpointConfiguration endpointConfiguration)
            : base(GetBindingForEndpoint(endpointConfiguration), GetEndpointAddress(endpointConfiguration))
        {
            Endpoint.Name = endpointConfiguration.ToString();
        }

        public CryptoServiceClient(EndpointConfiguration endpointConfiguration, string remoteAddress)
            : base(GetBindingForEndpoint(endpointConfiguration), new EndpointAddress(remoteAddress))
        {
            Endpoint.Name = endpointConfiguration.ToString();
        }

        public CryptoServiceClient(EndpointConfiguration endpointConfiguration, EndpointAddress remoteAddress)
            : base(GetBindingForEndpoint(endpointConfiguration), remoteAddress)
        {
            Endpoint.Name = endpointConfiguration.ToString();
        }

        public CryptoServiceClient(Binding binding, EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        Task<DecryptionResponse1> CryptoService.DecryptionAsync(Decryption1 request)
        {
            return Channel.DecryptionAsync(request);
        }

        public Task<DecryptionResponse1> DecryptionAsync(Decryption Decryption)
        {
            Decryption1 inValue = new Decryption1();
            inValue.Decryption = Decryption;
            return ((CryptoService)(this)).DecryptionAsync(inValue);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        Task<EncryptionResponse1> CryptoService.EncryptionAsync(Encryption1 request)
        {
            return Channel.EncryptionAsync(request);
        }

        public Task<EncryptionResponse1> EncryptionAsync(Encryption Encryption)
        {
            Encryption1 inValue = new Encryption1();
            inValue.Encryption = Encryption;
            return ((CryptoService)(this)).EncryptionAsync(inValue);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        Task<GetCertificateResponse1> CryptoService.GetCertificateAsync(GetCertificate1 request)
        {
            return Channel.GetCertificateAsync(request);
        }

        public Task<GetCertificateResponse1> GetCertificateAsync(GetCertificate GetCertificate)
        {
            GetCertificate1 inValue = new GetCertificate1();
            inValue.GetCertificate = GetCertificate;
            return ((CryptoService)(this)).GetCertificateAsync(inValue);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        Task<VerifyHashSignatureResponse1> CryptoService.VerifyHashSignatureAsync(VerifyHashSignature1 request)
        {
            return Channel.VerifyHashSignatureAsync(request);
        }

        public Task<VerifyHashSignatureResponse1> VerifyHashSignatureAsync(VerifyHashSignature VerifyHashSignature)
        {
            VerifyHashSignature1 inValue = new VerifyHashSignature1();
            inValue.VerifyHashSignature = VerifyHashSignature;
            return ((CryptoService)(this)).VerifyHashSignatureAsync(inValue);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        Task<CreateSignatureResponse1> CryptoService.CreateSignatureAsync(CreateSignature1 request)
        {
            return Channel.CreateSignatureAsync(request);
        }

        public Task<CreateSignatureResponse1> CreateSignatureAsync(CreateSignature CreateSignature)
        {
            CreateSignature1 inValue = new CreateSignature1();
            inValue.CreateSignature = CreateSignature;
            return ((CryptoService)(this)).CreateSignatureAsync(inValue);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        Task<VerifySignatureResponse1> CryptoService.VerifySignatureAsync(VerifySignature1 request)
        {
            return Channel.VerifySignatureAsync(request);
        }

        public Task<VerifySignatureResponse1> VerifySignatureAsync(VerifySignature VerifySignature)
        {
            VerifySignature1 inValue = new VerifySignature1();
            inValue.VerifySignature = VerifySignature;
            return ((CryptoService)(this)).VerifySignatureAsync(inValue);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        Task<CreateHashSignatureResponse1> CryptoService.CreateHashSignatureAsync(CreateHashSignature1 request)
        {
            return Channel.CreateHashSignatureAsync(request);
        }

        public Task<CreateHashSignatureResponse1> CreateHashSignatureAsync(CreateHashSignature CreateHashSignature)
        {
            CreateHashSignature1 inValue = new CreateHashSignature1();
            inValue.CreateHashSignature = CreateHashSignature;
            return ((CryptoService)(this)).CreateHashSignatureAsync(inValue);
        }

        public virtual Task OpenAsync()
        {
            return Task.Factory.FromAsync(((ICommunicationObject)(this)).BeginOpen(null, null), new Action<IAsyncResult>(((ICommunicationObject)(this)).EndOpen));
        }

        public virtual Task CloseAsync()
        {
            return Task.Factory.FromAsync(((ICommunicationObject)(this)).BeginClose(null, null), new Action<IAsyncResult>(((ICommunicationObject)(this)).EndClose));
        }

        private static Binding GetBindingForEndpoint(EndpointConfiguration endpointConfiguration)
        {
            if ((endpointConfiguration == EndpointConfiguration.CryptoService))
            {
                return new BasicHttpBinding()
                {
                    MaxBufferSize = int.MaxValue,
                    ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max,
                    MaxReceivedMessageSize = int.MaxValue,
                    AllowCookies = true,
                    Security = { Mode = BasicHttpSecurityMode.Transport },
                };
            }
            throw new System.InvalidOperationException(string.Format("Could not find endpoint with name \'{0}\'.", endpointConfiguration));
        }

        private static EndpointAddress GetEndpointAddress(EndpointConfiguration endpointConfiguration)
        {
            if ((endpointConfiguration == EndpointConfiguration.CryptoService))
            {
                return new EndpointAddress("https://dorterio.example/api/crypto");
            }
            throw new System.InvalidOperationException(string.Format("Could not find endpoint with name \'{0}\'.", endpointConfiguration));
        }

        private static Binding GetDefaultBinding()
        {
            return CryptoServiceClient.GetBindingForEndpoint(EndpointConfiguration.CryptoService);
        }

        private static EndpointAddress GetDefaultEndpointAddress()
        {
            return CryptoServiceClient.GetEndpointAddress(EndpointConfiguration.CryptoService);
        }
    }
}

using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading.Tasks;
using System.Xml;

namespace PriveRo.Services.Service_References.Dorterio.Authorization
{
    [GeneratedCode("dotnet-svcutil", "0.4.0.0")]
    [DebuggerStepThrough]
    public class AutorizationServiceClient : ClientBase<AutorizationService>, AutorizationService
    {
        public enum EndpointConfiguration
        {
            AutorizationService
        }

        public AutorizationServiceClient()
            : base(GetDefaultBinding(), GetDefaultEndpointAddress())
        {
            Endpoint.Name = EndpointConfiguration.AutorizationService.ToString();
        }

        public AutorizationServiceClient(EndpointConfiguration endpointConfiguration)
            : base(GetBindingForEndpoint(endpointConfiguration), GetEndpointAddress(endpointConfiguration))
        {
            Endpoint.Name = endpointConfiguration.ToString();
        }

        public AutorizationServiceClient(EndpointConfiguration endpointConfiguration, string remoteAddress)
            : base(GetBindingForEndpoint(endpointConfiguration), new EndpointAddress(remoteAddress))
        {
            Endpoint.Name = endpointConfiguration.ToString();
        }

        public AutorizationServiceClient(EndpointConfiguration endpointConfiguration, EndpointAddress remoteAddress)
            : base(GetBindingForEndpoint(endpointConfiguration), remoteAddress)
        {
            Endpoint.Name = endpointConfiguration.ToString();
        }

        public AutorizationServiceClient(Binding binding, EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        Task<GetSessionkeyBySMSResponse1> AutorizationService.GetSessionkeyBySMSAsync(GetSessionkeyBySMS1 request)
        {
            return Channel.GetSessionkeyBySMSAsync(request);
        }

        public Task<GetSessionkeyBySMSResponse1> GetSessionkeyBySMSAsync(GetSessionkeyBySMS GetSessionkeyBySMS)
        {
            GetSessionkeyBySMS1 inValue = new GetSessionkeyBySMS1();
            inValue.GetSessionkeyBySMS = GetSessionkeyBySMS;
            return ((AutorizationService)(this)).GetSessionkeyBySMSAsync(inValue);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        Task<GetPasswordResponse1> AutorizationService.GetPasswordAsync(GetPassword1 request)
        {
            return Channel.GetPasswordAsync(request);
        }

        public Task<GetPasswordResponse1> GetPasswordAsync(GetPassword GetPassword)
        {
            GetPassword1 inValue = new GetPassword1();
            inValue.GetPassword = GetPassword;
            return ((AutorizationService)(this)).GetPasswordAsync(inValue);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        Task<GetEncryptedSessionkeyResponse1> AutorizationService.GetEncryptedSessionkeyAsync(GetEncryptedSessionkey1 request)
        {
            return Channel.GetEncryptedSessionkeyAsync(request);
        }

        public Task<GetEncryptedSessionkeyResponse1> GetEncryptedSessionkeyAsync(GetEncryptedSessionkey GetEncryptedSessionkey)
        {
            GetEncryptedSessionkey1 inValue = new GetEncryptedSessionkey1();
            inValue.GetEncryptedSessionkey = GetEncryptedSessionkey;
            return ((AutorizationService)(this)).GetEncryptedSessionkeyAsync(inValue);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        Task<GetPasswordBySkidResponse1> AutorizationService.GetPasswordBySkidAsync(GetPasswordBySkid1 request)
        {
            return Channel.GetPasswordBySkidAsync(request);
        }

        public Task<GetPasswordBySkidResponse1> GetPasswordBySkidAsync(GetPasswordBySkid GetPasswordBySkid)
        {
            GetPasswordBySkid1 inValue = new GetPasswordBySkid1();
            inValue.GetPasswordBySkid = GetPasswordBySkid;
            return ((AutorizationService)(this)).GetPasswordBySkidAsync(inValue);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        Task<GetSessionkeyByCertResponse1> AutorizationService.GetSessionkeyByCertAsync(GetSessionkeyByCert1 request)
        {
            return Channel.GetSessionkeyByCertAsync(request);
        }

        public Task<GetSessionkeyByCertResponse1> GetSessionkeyByCertAsync(GetSessionkeyByCert GetSessionkeyByCert)
        {
            GetSessionkeyByCert1 inValue = new GetSessionkeyByCert1();
            inValue.GetSessionkeyByCert = GetSessionkeyByCert;
            return ((AutorizationService)(this)).GetSessionkeyByCertAsync(inValue);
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
            if ((endpointConfiguration == EndpointConfiguration.AutorizationService))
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
            if ((endpointConfiguration == EndpointConfiguration.AutorizationService))
            {
                return new EndpointAddress("https://dorterio.example/api/autorization");
            }
            throw new System.InvalidOperationException(string.Format("Could not find endpoint with name \'{0}\'.", endpointConfiguration));
        }

        private static Binding GetDefaultBinding()
        {
            return AutorizationServiceClient.GetBindingForEndpoint(EndpointConfiguration.AutorizationService);
        }

        private static EndpointAddress GetDefaultEndpointAddress()
        {
            return AutorizationServiceClient.GetEndpointAddress(EndpointConfiguration.AutorizationService);
        }
    }
}

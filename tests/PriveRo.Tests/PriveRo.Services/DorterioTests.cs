using System;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using PriveRo.Services.Service_References.Dorterio.Authorization;
using PriveRo.Services.Service_References.Dorterio.Crypto;
using Xunit;

namespace PriveRo.Tests.Dorterio
{
    /// <summary>
    /// The Dorterio stand-in, started in this process on a free local port.
    /// </summary>
    public sealed class DorterioServer : IAsyncLifetime
    {
        private WebApplication app;

        public string Url { get; private set; }

        public async Task InitializeAsync()
        {
            // Port 0 binds a free port. The real address is read from app.Urls after start.
            app = PriveRo.Stubs.Dorterio.Program.Build(new[] { "--urls", "http://127.0.0.1:0", "--Logging:LogLevel:Default=Warning" });
            await app.StartAsync();
            Url = app.Urls.First();
        }

        public async Task DisposeAsync()
        {
            await app.StopAsync();
            await app.DisposeAsync();
        }

        public AutorizationServiceClient Authorization()
        {
            return new AutorizationServiceClient(new BasicHttpBinding { AllowCookies = true }, new EndpointAddress(Url + "/api/autorization"));
        }

        /// <summary>
        /// The stand-in listens on plain local HTTP, so the clients get a binding without transport security.
        /// </summary>
        public CryptoServiceClient Crypto()
        {
            return new CryptoServiceClient(new BasicHttpBinding { AllowCookies = true }, new EndpointAddress(Url + "/api/crypto"));
        }

        public async Task<string> SessionkeyBySms(string guid)
        {
            // Both calls go through one client with AllowCookies, so cookies set by GetPassword
            // are sent with GetSessionkeyBySMS.
            AutorizationServiceClient client = Authorization();
            await client.GetPasswordAsync(new GetPassword { GUID = guid });
            string password;
            using (HttpClient http = new HttpClient())
                password = await http.GetStringAsync(Url + "/sms/" + guid);
            GetSessionkeyBySMSResponse1 response = await client.GetSessionkeyBySMSAsync(new GetSessionkeyBySMS { GUID = guid, Password = password });
            return response.GetSessionkeyBySMSResponse.Sessionkey;
        }
    }

    public class DorterioTests : IClassFixture<DorterioServer>
    {
        private readonly DorterioServer server;

        public DorterioTests(DorterioServer server)
        {
            this.server = server;
        }

        [Fact]
        public async Task Job37_SessionkeysBySmsAndByCertificate()
        {
            string sessionkey = await server.SessionkeyBySms(Guid.NewGuid().ToString());
            Assert.False(string.IsNullOrEmpty(sessionkey));

            using RSA key = RSA.Create(2048);
            using X509Certificate2 certificate = new CertificateRequest("CN=Test user", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)
                .CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(1));
            string data = "sign-in " + Guid.NewGuid();
            // detached = true: the signature does not embed the content, which is sent separately
            // as Data.
            SignedCms signed = new SignedCms(new ContentInfo(Encoding.UTF8.GetBytes(data)), true);
            signed.ComputeSignature(new CmsSigner(certificate));

            GetSessionkeyByCertResponse1 response = await server.Authorization().GetSessionkeyByCertAsync(
                new GetSessionkeyByCert { Data = data, Signature = signed.Encode(), GUID = Guid.NewGuid().ToString() });

            string byCertificate = response.GetSessionkeyByCertResponse.Sessionkey;
            CryptoServiceClient crypto = server.Crypto();
            // A non-empty certificate shows the stand accepted the session key obtained by
            // certificate.
            GetCertificateResponse1 accepted = await crypto.GetCertificateAsync(new GetCertificate { Sessionkey = byCertificate });
            Assert.NotEmpty(accepted.GetCertificateResponse.Certificate);
        }

        [Fact]
        public async Task EndpointConfigurations_RefusePlainHttp()
        {
            // The generated endpoint configurations require HTTPS, so an http address throws
            // ArgumentException when the call is made.
            AutorizationServiceClient authorization = new AutorizationServiceClient(
                AutorizationServiceClient.EndpointConfiguration.AutorizationService, server.Url + "/api/autorization");
            await Assert.ThrowsAsync<ArgumentException>(() => authorization.GetPasswordAsync(new GetPassword { GUID = Guid.NewGuid().ToString() }));
            CryptoServiceClient crypto = new CryptoServiceClient(CryptoServiceClient.EndpointConfiguration.CryptoService, server.Url + "/api/crypto");
            await Assert.ThrowsAsync<ArgumentException>(() => crypto.GetCertificateAsync(new GetCertificate { Sessionkey = "key" }));
        }

        [Fact]
        public async Task Job38_SignVerify_EncryptDecrypt()
        {
            string sessionkey = await server.SessionkeyBySms(Guid.NewGuid().ToString());
            CryptoServiceClient crypto = server.Crypto();
            byte[] payload = Encoding.UTF8.GetBytes("EDI document");

            byte[] signature = (await crypto.CreateSignatureAsync(new CreateSignature { Sessionkey = sessionkey, Data = payload }))
                .CreateSignatureResponse.Signature;
            Assert.True((await crypto.VerifySignatureAsync(new VerifySignature { Sessionkey = sessionkey, Data = payload, Signature = signature }))
                .VerifySignatureResponse.Result);

            byte[] certificate = (await crypto.GetCertificateAsync(new GetCertificate { Sessionkey = sessionkey })).GetCertificateResponse.Certificate;
            byte[] encrypted = (await crypto.EncryptionAsync(new Encryption { Sessionkey = sessionkey, Data = payload, Certificate = certificate }))
                .EncryptionResponse.EncryptedData;
            // Encryption must change the bytes, and decryption with the same session key must
            // restore them exactly.
            Assert.NotEqual(payload, encrypted);
            byte[] decrypted = (await crypto.DecryptionAsync(new Decryption { Sessionkey = sessionkey, EncryptedData = encrypted }))
                .DecryptionResponse.Data;
            Assert.Equal(payload, decrypted);
        }
    }
}

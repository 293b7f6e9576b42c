using System;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using PriveRo.Services.Service_References.Dorterio.Authorization;
using PriveRo.Services.Service_References.Dorterio.Crypto;

namespace PriveRo.Examples
{
    /// <summary>
    /// Пример «dorterio &lt;url&gt;»: вход в сервис Dorterio по SMS и по сертификату, затем удалённые криптооперации
    /// </summary>
    public static class DorterioExample
    {
        public static async Task<int> RunAsync(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("usage: PriveRo.Examples dorterio <url>");
                return 1;
            }
            string url = args[1].TrimEnd('/');
            string guid = Guid.NewGuid().ToString();
            AutorizationServiceClient authorization = new AutorizationServiceClient(
                AutorizationServiceClient.EndpointConfiguration.AutorizationService, url + "/api/autorization");
            CryptoServiceClient crypto = new CryptoServiceClient(CryptoServiceClient.EndpointConfiguration.CryptoService, url + "/api/crypto");

            // Вход по SMS: пароль стенд-ин «отправляет» в ящик /sms/{guid}
            await authorization.GetPasswordAsync(new GetPassword { GUID = guid });
            string password;
            using (HttpClient http = new HttpClient())
                password = await http.GetStringAsync(url + "/sms/" + guid);
            string sessionkey = (await authorization.GetSessionkeyBySMSAsync(new GetSessionkeyBySMS { GUID = guid, Password = password }))
                .GetSessionkeyBySMSResponse.Sessionkey;
            Console.WriteLine("session key by SMS: " + sessionkey);

            // Вход по сертификату: подпись строки своим (самоподписанным) сертификатом, затем зашифрованный ключ сессии
            using (RSA key = RSA.Create(2048))
            {
                CertificateRequest request = new CertificateRequest("CN=PriveRo example", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                request.CertificateExtensions.Add(new X509SubjectKeyIdentifierExtension(request.PublicKey, false));
                using (X509Certificate2 certificate = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(1)))
                {
                    string data = "sign-in " + DateTime.UtcNow.ToString("o");
                    SignedCms signed = new SignedCms(new ContentInfo(Encoding.UTF8.GetBytes(data)), true);
                    signed.ComputeSignature(new CmsSigner(certificate));
                    GetSessionkeyByCertResponse1 byCert = await authorization.GetSessionkeyByCertAsync(
                        new GetSessionkeyByCert { Data = data, Signature = signed.Encode(), GUID = guid });
                    Console.WriteLine("session key by certificate: " + byCert.GetSessionkeyByCertResponse.Sessionkey);

                    string skid = certificate.Extensions.OfType<X509SubjectKeyIdentifierExtension>().First().SubjectKeyIdentifier;
                    GetEncryptedSessionkeyResponse1 encryptedKey = await authorization.GetEncryptedSessionkeyAsync(
                        new GetEncryptedSessionkey { GUID = guid, SKID = skid });
                    EnvelopedCms envelope = new EnvelopedCms();
                    envelope.Decode(encryptedKey.GetEncryptedSessionkeyResponse.Sessionkey);
                    envelope.Decrypt(new X509Certificate2Collection(certificate));
                    Console.WriteLine("encrypted session key, decrypted: " + Encoding.UTF8.GetString(envelope.ContentInfo.Content));
                }
            }

            // Удалённые криптооперации с ключом сессии
            byte[] payload = Encoding.UTF8.GetBytes("PriveRo example document");
            byte[] serviceCertificate = (await crypto.GetCertificateAsync(new GetCertificate { Sessionkey = sessionkey }))
                .GetCertificateResponse.Certificate;
            Console.WriteLine("service certificate: " + X509CertificateLoader.LoadCertificate(serviceCertificate).Subject);

            byte[] signature = (await crypto.CreateSignatureAsync(new CreateSignature { Sessionkey = sessionkey, Data = payload }))
                .CreateSignatureResponse.Signature;
            Console.WriteLine("signature: " + signature.Length + " bytes");
            bool valid = (await crypto.VerifySignatureAsync(new VerifySignature { Sessionkey = sessionkey, Data = payload, Signature = signature }))
                .VerifySignatureResponse.Result;
            Console.WriteLine("signature valid: " + valid);

            byte[] hash = SHA256.HashData(payload);
            byte[] hashSignature = (await crypto.CreateHashSignatureAsync(new CreateHashSignature { Sessionkey = sessionkey, Hash = hash }))
                .CreateHashSignatureResponse.Signature;
            bool hashValid = (await crypto.VerifyHashSignatureAsync(new VerifyHashSignature { Sessionkey = sessionkey, Hash = hash, Signature = hashSignature }))
                .VerifyHashSignatureResponse.Result;
            Console.WriteLine("hash signature valid: " + hashValid);

            byte[] encrypted = (await crypto.EncryptionAsync(new Encryption { Sessionkey = sessionkey, Data = payload, Certificate = serviceCertificate }))
                .EncryptionResponse.EncryptedData;
            byte[] decrypted = (await crypto.DecryptionAsync(new Decryption { Sessionkey = sessionkey, EncryptedData = encrypted }))
                .DecryptionResponse.Data;
            Console.WriteLine("decrypted: " + Encoding.UTF8.GetString(decrypted));

            await authorization.CloseAsync();
            await crypto.CloseAsync();
            return 0;
        }
    }
}

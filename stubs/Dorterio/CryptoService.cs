// Stand-in for the outside Dorterio SOAP service: the Crypto service. Real work with .NET's CMS classes and a
// self-signed certificate of its own made at start; every call needs a session key issued by the Authorization service.
namespace PriveRo.Stubs.Dorterio
{
    using System;
    using System.Security.Cryptography;
    using System.Security.Cryptography.Pkcs;
    using System.Security.Cryptography.X509Certificates;
    using System.Xml.Linq;

    public class CryptoService
    {
        private readonly AuthorizationService authorization;

        private readonly X509Certificate2 certificate;

        public CryptoService(AuthorizationService authorization)
        {
            this.authorization = authorization;
            using (RSA key = RSA.Create(2048))
            {
                CertificateRequest request = new CertificateRequest("CN=Dorterio stand-in", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                request.CertificateExtensions.Add(new X509SubjectKeyIdentifierExtension(request.PublicKey, false));
                certificate = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1));
            }
        }

        public object Invoke(string operation, XElement call)
        {
            if (!authorization.IsSession(Soap.Text(call, "Sessionkey")))
                throw new SoapFault("Unknown session key");
            try
            {
                switch (operation)
                {
                    case "CreateSignature":
                        SignedCms signed = new SignedCms(new ContentInfo(Soap.Bytes(call, "Data")), true);
                        signed.ComputeSignature(new CmsSigner(certificate));
                        return Soap.Item("Signature", signed.Encode());
                    case "VerifySignature":
                        return Soap.Item("Result", Verify(Soap.Bytes(call, "Data"), Soap.Bytes(call, "Signature")));
                    case "CreateHashSignature":
                        using (RSA key = certificate.GetRSAPrivateKey())
                            return Soap.Item("Signature", key.SignHash(Soap.Bytes(call, "Hash"), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1));
                    case "VerifyHashSignature":
                        using (RSA key = certificate.GetRSAPublicKey())
                            return Soap.Item("Result", key.VerifyHash(Soap.Bytes(call, "Hash"), Soap.Bytes(call, "Signature"), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1));
                    case "Encryption":
                        EnvelopedCms envelope = new EnvelopedCms(new ContentInfo(Soap.Bytes(call, "Data")));
                        envelope.Encrypt(new CmsRecipient(X509CertificateLoader.LoadCertificate(Soap.Bytes(call, "Certificate"))));
                        return Soap.Item("EncryptedData", envelope.Encode());
                    case "Decryption":
                        EnvelopedCms encrypted = new EnvelopedCms();
                        encrypted.Decode(Soap.Bytes(call, "EncryptedData"));
                        encrypted.Decrypt(new X509Certificate2Collection(certificate));
                        return Soap.Item("Data", encrypted.ContentInfo.Content);
                    case "GetCertificate":
                        return Soap.Item("Certificate", certificate.RawData);
                    default:
                        throw new SoapFault("Unknown operation " + operation);
                }
            }
            catch (CryptographicException e)
            {
                throw new SoapFault(e.Message);
            }
        }

        private static bool Verify(byte[] data, byte[] signature)
        {
            try
            {
                SignedCms signed = new SignedCms(new ContentInfo(data), true);
                signed.Decode(signature);
                signed.CheckSignature(true);
                return true;
            }
            catch (CryptographicException)
            {
                return false;
            }
        }
    }
}

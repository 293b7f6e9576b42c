// Stand-in for the outside Dorterio SOAP service: the sign-in service (Authorization). Plain stand-in: any GUID is a
// user, the "SMS" goes to a mailbox read at /sms/{guid}, session keys are kept in memory for the Crypto service.
namespace PriveRo.Stubs.Dorterio
{
    using System;
    using System.Collections.Concurrent;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Security.Cryptography.Pkcs;
    using System.Security.Cryptography.X509Certificates;
    using System.Text;
    using System.Xml.Linq;
    using Microsoft.Extensions.Logging;

    public class AuthorizationService
    {
        private readonly ILogger logger;

        private readonly ConcurrentDictionary<string, string> sessions = new ConcurrentDictionary<string, string>();

        private readonly ConcurrentDictionary<string, X509Certificate2> certificates = new ConcurrentDictionary<string, X509Certificate2>();

        /// <summary>
        /// Отправленные SMS-пароли по GUID пользователя
        /// </summary>
        public readonly ConcurrentDictionary<string, string> Sms = new ConcurrentDictionary<string, string>();

        public AuthorizationService(ILogger logger)
        {
            this.logger = logger;
        }

        public bool IsSession(string sessionkey)
        {
            return !string.IsNullOrEmpty(sessionkey) && sessions.ContainsKey(sessionkey);
        }

        public object Invoke(string operation, XElement call)
        {
            string guid = Soap.Text(call, "GUID");
            switch (operation)
            {
                case "GetPassword":
                case "GetPasswordBySkid":
                    string password = RandomNumberGenerator.GetInt32(100000, 1000000).ToString();
                    Sms[guid] = password;
                    logger.LogInformation("SMS to {Guid}: {Password}", guid, password);
                    return null;
                case "GetSessionkeyBySMS":
                    if (!Sms.TryGetValue(guid, out string sent) || sent != Soap.Text(call, "Password"))
                        throw new SoapFault("Wrong SMS password");
                    Sms.TryRemove(guid, out _);
                    return Soap.Item("Sessionkey", NewSession(guid));
                case "GetSessionkeyByCert":
                    SignedCms signed = new SignedCms(new ContentInfo(Encoding.UTF8.GetBytes(Soap.Text(call, "Data") ?? "")), true);
                    try
                    {
                        signed.Decode(Soap.Bytes(call, "Signature"));
                        signed.CheckSignature(true);
                    }
                    catch (CryptographicException e)
                    {
                        throw new SoapFault("Signature is not valid: " + e.Message);
                    }
                    X509Certificate2 certificate = signed.SignerInfos[0].Certificate;
                    string skid = certificate.Extensions.OfType<X509SubjectKeyIdentifierExtension>().FirstOrDefault()?.SubjectKeyIdentifier;
                    if (skid != null)
                        certificates[skid.ToUpperInvariant()] = certificate;
                    return Soap.Item("Sessionkey", NewSession(guid));
                case "GetEncryptedSessionkey":
                    if (!certificates.TryGetValue((Soap.Text(call, "SKID") ?? "").ToUpperInvariant(), out X509Certificate2 recipient))
                        throw new SoapFault("Unknown certificate");
                    EnvelopedCms envelope = new EnvelopedCms(new ContentInfo(Encoding.UTF8.GetBytes(NewSession(guid))));
                    envelope.Encrypt(new CmsRecipient(recipient));
                    return Soap.Item("Sessionkey", envelope.Encode());
                default:
                    throw new SoapFault("Unknown operation " + operation);
            }
        }

        private string NewSession(string guid)
        {
            string sessionkey = Guid.NewGuid().ToString("N");
            sessions[sessionkey] = guid;
            return sessionkey;
        }
    }
}

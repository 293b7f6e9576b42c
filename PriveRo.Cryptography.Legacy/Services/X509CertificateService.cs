/*
 * Lists usable certificates from the current user's personal store, turns a certificate into a
 * CertificateMeta, verifies detached CMS signatures, and finds or installs certificates in system
 * stores. GetMetaInfo is the main path: it gets a key identifier first, then takes the (OID,
 * value) lists that CryptoEngine builds for the issuer and the subject. It reads issuer data,
 * person data, INN, OGRN or OGRNIP and the address from those lists through GetOidValue. The
 * instance holds only a logger and keeps no other shared state. Each store method opens and closes
 * its own X509Store within the call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Pkcs;
using System.Threading.Tasks;
using PriveRo.Utils.Extensions;
using PriveRo.Cryptography.Abstractions;
using PriveRo.Cryptography.Extensions;
using Microsoft.Extensions.Logging;
using Org.BouncyCastle.X509;

namespace PriveRo.Cryptography.Services
{
    public class X509CertificateService : IX509Service
    {
        /// <summary>
        /// Used only by GetCertificateIssuer, to record at information level that an issuer field
        /// could not be read.
        /// </summary>
        private readonly ILogger<X509CertificateService> _logger;

        public X509CertificateService(ILogger<X509CertificateService> logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// With no location given, X509Store opens the current user's store, which is opened
        /// read-only and closed after the scan.
        /// </summary>
        public List<X509Certificate2> GetCertificates()
        {
            List<X509Certificate2> list = new List<X509Certificate2>();
            var store = new X509Store(StoreName.My);
            store.Open(OpenFlags.ReadOnly);

            foreach (X509Certificate2 x509Certificate2 in store.Certificates)
            {
                // A certificate is kept only if the current time lies strictly inside its validity
                // period and it has a private key. It must also either use one of the two listed
                // public-key algorithm OIDs or have a NotBefore earlier than the fixed cutoff, so
                // older certificates pass whatever their algorithm.
                if (x509Certificate2.NotAfter > DateTime.Now && x509Certificate2.NotBefore < DateTime.Now && x509Certificate2.HasPrivateKey && (x509Certificate2.PublicKey.Oid.Value == "1.2.643.7.1.1.1.1" || x509Certificate2.PublicKey.Oid.Value == "1.2.643.7.1.1.1.2" || x509Certificate2.NotBefore < new DateTime(2019, 1, 1)))
                {
                    list.Add(x509Certificate2);
                }
            }

            store.Close();

            return list;
        }

        /// <summary>
        /// Every failure inside, including a missing INN or a malformed SNILS, is rethrown as
        /// InvalidOperationException that carries only the original message text.
        /// </summary>
        public CertificateMeta GetMetaInfo(X509Certificate2 certificate)
        {
            try
            {
                string skid = certificate.GetSkid();
                // When GetSkid gives nothing, GetSubjectKeyId parses the raw bytes again and, as a
                // last step, computes a SHA-1 identifier from the public key info.
                if (string.IsNullOrEmpty(skid))
                {
                    skid = GetSubjectKeyId(certificate.RawData);
                }
                if (skid.IsEmpty())
                {
                    throw new InvalidOperationException(string.Format("Не удалось извлечь идентификатор ключа субъекта сертификата отпечаток: {0}", certificate.Thumbprint));
                }
                List<Tuple<string, string>> issuerInfoList = CryptoEngine.GetIssuerInfoList(certificate.RawData);
                // A missing issuer field is logged, not thrown, so it does not stop metadata
                // extraction; the issuer is null if GetInn failed for the issuer.
                CertificateIssuer certificateIssuer = GetCertificateIssuer(issuerInfoList);
                List<Tuple<string, string>> subjectInfoList = CryptoEngine.GetSubjectInfoList(certificate.RawData);
                CertificatePerson certificatePerson = GetCertificatePerson(certificate, subjectInfoList);
                string inn = GetInn(subjectInfoList);
                // OGRNIP is used only when the subject has no OGRN attribute at all.
                string ogrn = GetOgrn(subjectInfoList) ?? GetOgrnip(subjectInfoList);
                // Address parts stay null when their attribute is absent; commas in the locality
                // are turned into spaces.
                CertificateSubjectAddress address = new CertificateSubjectAddress
                {
                    City = GetOidValue(subjectInfoList, Oids.LocalityName)?.Replace(',', ' '),
                    Region = GetOidValue(subjectInfoList, Oids.StateOrProvinceName),
                    Street = GetOidValue(subjectInfoList, Oids.StreetAddress)
                };

                // An INN whose length equals IP_INN_LENGTH selects the subject's common name as
                // the name; any other length selects the organization name.
                var metaInfo = new CertificateMeta(
                    inn.Length == PriveRo.Data.Constants.IP_INN_LENGTH ? GetCommonName(subjectInfoList) : GetOrganizationName(subjectInfoList),
                    inn, ogrn,
                    certificatePerson.Snils,
                    certificatePerson.Lastname,
                    certificatePerson.FirstName,
                    certificatePerson.Patronymic,
                    certificatePerson.Post,
                    certificatePerson.OrganisationUnit,
                    skid,
                    certificateIssuer, certificate.SerialNumber, certificate.Thumbprint, certificate.NotBefore, certificate.NotAfter, address);

                return metaInfo;
            }
            catch (Exception e)
            {
                throw new InvalidOperationException(string.Format("Ошибка разбора данных сертификата ({0})", e.Message));
            }
        }

        public void ValidateCertificateIssuer(CertificateMeta certificateMeta)
        {
            var issuer = certificateMeta.Issuer;
            issuer.Inn.TrimStart('0');
        }

        public Task<bool> VerifySignature(byte[] data, byte[] sign)
        {
            // The true flag makes the content detached, so sign must be a CMS signature without
            // embedded content, and data supplies the content it is checked against.
            SignedCms signedCms = new SignedCms(new ContentInfo(data), true);

            try
            {
                signedCms.Decode(sign);
                // With false, both the signature and the signer certificates are validated, so a
                // certificate that fails validation also ends in false.
                signedCms.CheckSignature(false);
            }
            catch (CryptographicException)
            {
                // Only CryptographicException becomes false; other exception types propagate. The
                // work is synchronous and returned as an already completed task.
                return Task.FromResult(false);
            }
            return Task.FromResult(true);
        }

        /// <summary>
        /// Returns the text after the first occurrence of pattern up to the next comma or the end,
        /// or an empty string when pattern is absent. Example: Extract("CN=A, O=B", "O=") finds the
        /// pattern at index 6, starts at 8, sees no comma and returns "B".
        /// </summary>
        public static string Extract(string source, string pattern)
        {
            int pos = source.IndexOf(pattern, 0);

            if (pos == -1) { return ""; }

            pos += pattern.Length;
            int last = source.IndexOf(',', pos);

            if (last == -1) { last = source.Length; }

            return source.Substring(pos, last - pos);
        }

        /// <summary>
        /// Parse failure of any kind becomes InvalidOperationException.
        /// </summary>
        public bool CheckCertificateValidity(byte[] data)
        {
            X509Certificate2 cert;
            try
            {
                cert = new X509Certificate2(data);
            }
            catch (Exception)
            {
                throw new InvalidOperationException("Невалидная подпись");
            }
            DateTime now = DateTime.Now;
            // Both bounds are exclusive and compared with local time.
            return cert.NotBefore < now && cert.NotAfter > now;
        }

        /// <summary>
        /// Surname, title, given names and unit come from the formatted subject string by short
        /// keys, while SNILS comes from the OID list.
        /// </summary>
        private CertificatePerson GetCertificatePerson(X509Certificate2 certificate, List<Tuple<string, string>> subjectInfoList)
        {
            var person = new CertificatePerson
            {
                Lastname = GetSubjectValue(certificate.SubjectName.Name, "SN"),
                Post = GetSubjectValue(certificate.SubjectName.Name, "T"),
                Snils = GetSnils(subjectInfoList)
            };
            string fullName = GetSubjectValue(certificate.SubjectName.Name, "G");
            if (!string.IsNullOrWhiteSpace(fullName))
            {
                // The whitespace check leaves at least one token, so array[0] always exists.
                string[] array = fullName.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                person.FirstName = array[0].Replace('_', ' ');
                if (array.Length > 1)
                {
                    // With two tokens the second becomes the patronymic with underscores turned
                    // into spaces. With three or more, the second and third are joined by a space
                    // without replacing underscores, and later tokens are dropped. Example: "A_X
                    // B" gives "A X" and "B"; "A B C D" gives "A" and "B C".
                    person.Patronymic = (array.Length <= 2) ? array[1].Replace('_', ' ') : (array[1] + ' ' + array[2]);
                }
            }

            person.OrganisationUnit = GetSubjectValue(certificate.SubjectName.Name, "OU");

            return person;
        }

        /// <summary>
        /// Splits on every comma, trims each part and returns the text after the first part
        /// starting with key followed by "=", or null when that part is missing or blank. Example:
        /// in "SN=Alpha, G=Beta Gamma", key "G" yields "Beta Gamma".
        /// </summary>
        private string GetSubjectValue(string subject, string key)
        {
            // Requiring "=" right after the key stops T from matching a part such as TITLE=; the
            // match is case-sensitive.
            string str = new List<string>(from a in subject.Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries) select a.Trim()).FirstOrDefault(a => a.StartsWith(string.Format("{0}=", key)));
            if (str == null)
            {
                return null;
            }
            str = str.Substring(key.Length + 1);
            if (string.IsNullOrWhiteSpace(str))
            {
                return null;
            }
            return str;
        }

        /// <summary>
        /// Uses INNLE first, then INN when IsEmpty reports it empty. Also used on issuer lists,
        /// where the throw below is caught and logged by GetCertificateIssuer.
        /// </summary>
        private string GetInn(List<Tuple<string, string>> subjectInfoList)
        {
            string inn = GetOidValue(subjectInfoList, Oids.INNLE);
            if (inn.IsEmpty())
            {
                inn = GetOidValue(subjectInfoList, Oids.INN);
            }
            // Only one leading "00" pair is removed: twelve characters made of "00" and ten digits
            // become those ten digits, which changes the length check in GetMetaInfo.
            if (inn?.StartsWith("00") == true)
            {
                inn = inn.Substring(2);
            }
            if (inn.IsEmpty())
            {
                throw new InvalidOperationException("Не заполнен ИНН");
            }
            return inn;
        }

        private string GetOgrn(List<Tuple<string, string>> subjectInfoList)
        {
            return GetOidValue(subjectInfoList, Oids.OGRN);
        }

        /// <summary>
        /// An absent SNILS stays null; any present value is reformatted.
        /// </summary>
        private string GetSnils(List<Tuple<string, string>> subjectInfoList)
        {
            string snils = GetOidValue(subjectInfoList, Oids.SNILS);
            if (!string.IsNullOrEmpty(snils))
            {
                snils = FormatSnils(snils);
            }
            return snils;
        }

        public string GetOgrnip(List<Tuple<string, string>> subjectInfoList)
        {
            return GetOidValue(subjectInfoList, Oids.OGRNIP);
        }

        private string GetOrganizationName(List<Tuple<string, string>> subjectInfoList)
        {
            return GetOidValue(subjectInfoList, Oids.OrganizationName);
        }

        private string GetCommonName(List<Tuple<string, string>> subjectInfoList)
        {
            return GetOidValue(subjectInfoList, Oids.CommonName);
        }

        /// <summary>
        /// The first pair whose OID equals oid by ordinal comparison wins, so a repeated attribute
        /// resolves to its earliest occurrence; returns null when none matches.
        /// </summary>
        private string GetOidValue(List<Tuple<string, string>> list, string oid)
        {
            return list.FirstOrDefault(s => s.Item1 == oid)?.Item2;
        }

        /// <summary>
        /// Bytes that cannot be parsed as a certificate become InvalidOperationException.
        /// </summary>
        public string GetSubjectKeyId(byte[] bytes)
        {
            X509Certificate2 cert;
            try
            {
                cert = new X509Certificate2(bytes);
            }
            catch (Exception)
            {
                throw new InvalidOperationException("Невалидная подпись");
            }
            // When GetSkid is empty, the identifier is computed from the public key instead.
            string skid = cert.GetSkid();
            if (string.IsNullOrEmpty(skid))
            {
                skid = CalculateSkidByPublicKey(bytes);
            }
            return skid;
        }

        /// <summary>
        /// Needs at least nine characters, and everything from index 9 on goes into the last group:
        /// "12345678901" becomes "123-456-789 01". Shorter input throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static string FormatSnils(string input)
        {
            return string.Format("{0}-{1}-{2} {3}", input.Substring(0, 3), input.Substring(3, 3), input.Substring(6, 3), input.Substring(9));
        }

        /// <summary>
        /// Converts the identifier with GetByteStringFromBase64String and searches with the
        /// resulting string.
        /// </summary>
        public static X509Certificate2 FindX509CertificateBySKID(string base64SKID, StoreName storeName)
        {
            return X509CertificateService.FindX509CertificateByHexSKID(base64SKID.GetByteStringFromBase64String(), storeName);
        }

        public static X509Certificate2 FindX509CertificateByHexSKID(string hexSKID, StoreName storeName)
        {
            var store = new X509Store(storeName);
            store.Open(OpenFlags.MaxAllowed);
            // validOnly is false, so expired or untrusted certificates match too; the first match
            // is returned, or null when there is none.
            X509Certificate2Collection x509Certificate2Collection = store.Certificates.Find(X509FindType.FindBySubjectKeyIdentifier, hexSKID, false);
            store.Close();
            if (x509Certificate2Collection.Count > 0)
            {
                return x509Certificate2Collection[0];
            }
            return null;
        }

        /// <summary>
        /// Loads a certificate from a file and adds it to the store. If a certificate with the same
        /// thumbprint is already there, nothing is added and the result is still true. The finally
        /// block closes the store on every path.
        /// </summary>
        public static bool AddCert(string certPath, StoreName storeName, StoreLocation storeLocation, bool silent)
        {
            X509Store x509Store = null;
            try
            {
                x509Store = new X509Store(storeName, storeLocation);

                x509Store.Open(OpenFlags.ReadWrite);

                var cert = new X509Certificate2(certPath);

                // With silent set, a null thumbprint returns false instead of throwing.
                if (cert.Thumbprint == null)
                {

                    if (!silent)
                    {

                        throw new Exception("Не удалось установить сертификат. Поле Thumbprint сертификата пусто.");

                    }
                    else
                    {

                        return false;

                    }

                }

                // validOnly false means the duplicate check also sees expired entries.
                if (x509Store.Certificates.Find(X509FindType.FindByThumbprint, cert.Thumbprint, false).Count == 0)
                {

                    x509Store.Add(cert);

                }
            }
            catch (Exception ex)
            {
                // Without silent, every failure, including the thumbprint exception thrown above,
                // is rethrown with the original as inner exception.
                if (!silent)
                {
                    throw new Exception("Не удалось установить сертификат. " + ex.Message, ex);
                }
                else
                {
                    return false;
                }

            }
            finally
            {
                if (x509Store != null)
                {
                    x509Store.Close();
                }
            }

            return true;
        }

        /// <summary>
        /// The result is null if any getter throws before construction, GetInn being the one that
        /// throws when no INN is found.
        /// </summary>
        public CertificateIssuer GetCertificateIssuer(List<Tuple<string, string>> issuerInfoList)
        {
            CertificateIssuer certificateIssuer = null;
            try
            {
                certificateIssuer = new CertificateIssuer(
                    GetCommonName(issuerInfoList),
                    GetOrganizationName(issuerInfoList),
                    GetInn(issuerInfoList),
                    GetOgrn(issuerInfoList),
                    GetOidValue(issuerInfoList, Oids.StateOrProvinceName),
                    GetOidValue(issuerInfoList, Oids.LocalityName),
                    GetOidValue(issuerInfoList, Oids.StreetAddress),
                    GetOidValue(issuerInfoList, Oids.EmailAddress));
                // A null in any value yielded by Fields() only leads to a log entry, and the
                // constructed issuer is still returned.
                if (certificateIssuer.Fields().Any(value => value == null))
                {
                    throw new Exception("Возвращён Null.");
                }
            }
            catch (Exception e)
            {
                _logger.LogInformation(string.Format("Для издателя сертификата не удалось получить значение одного из полей ({0})", e.Message));

            }
            return certificateIssuer;
        }

        /// <summary>
        /// Преобразование массива байтов в строку
        /// </summary>
        /// <param name="data">массив байтов</param>
        /// <returns>строка</returns>
        private static string ByteArrayToString(byte[] data)
        {
            // BitConverter gives uppercase pairs joined by dashes, so {0x0A, 0x1B} becomes "0A-1B"
            // and then "0A1B".
            string result = BitConverter.ToString(data);
            result = result.Replace("-", "");
            return result;
        }

        /// <summary>
        /// Расчет SKID на основе открытого ключа
        /// </summary>
        public static string CalculateSkidByPublicKey(byte[] certData)
        {
            // Hashes the whole DER-encoded SubjectPublicKeyInfo, including its algorithm
            // identifier, with SHA-1, giving 20 bytes or 40 uppercase hex characters.
            var parser = new X509CertificateParser();
            Org.BouncyCastle.X509.X509Certificate x509Certificate = parser.ReadCertificate(certData);
            byte[] spki = x509Certificate.CertificateStructure.SubjectPublicKeyInfo.GetEncoded();
            byte[] skid = SHA1.Create().ComputeHash(spki);

            string hex = ByteArrayToString(skid);

            return hex;
        }
    }
}

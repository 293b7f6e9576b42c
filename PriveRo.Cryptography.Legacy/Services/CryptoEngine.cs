/*
 * Reads DER-encoded certificate bytes with BouncyCastle and flattens the subject or issuer
 * distinguished name into (OID, value) pairs, which X509CertificateService then searches by OID.
 * Each call parses the certificate again and no state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using Org.BouncyCastle.Asn1.Ocsp;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.X509;
using System.Collections;
using PriveRo.Utils.Extensions;
using PriveRo.Cryptography.Extensions;

namespace PriveRo.Cryptography.Services
{
    public static class CryptoEngine
    {
        public static List<Tuple<string, string>> GetSubjectInfoList(byte[] certRawData)
        {
            X509Certificate bouncyCert = ReadCertificate(certRawData);
            IList subjectOIDs = bouncyCert.SubjectDN.GetOidList();
            IList SubjectRdnValues = bouncyCert.SubjectDN.GetValueList();
            
            // The OID list and value list are parallel, so pairing by index keeps the name's order
            // and any repeated attributes, and ToString gives each OID in dotted form to compare
            // against the Oids constants.
            return subjectOIDs.Cast<object>().Select((t, i) => new Tuple<string, string>(t.ToString(), SubjectRdnValues[i].ToString())).ToList();
        }

        public static List<Tuple<string, string>> GetIssuerInfoList(byte[] certRawData)
        {
            X509Certificate bouncyCert = ReadCertificate(certRawData);
            IList issuerOIDs = bouncyCert.IssuerDN.GetOidList();
            IList issuerValues = bouncyCert.IssuerDN.GetValueList();

            return issuerOIDs.Cast<object>().Select((t, i) => new Tuple<string, string>(t.ToString(), issuerValues[i].ToString())).ToList();
        }

        private static X509Certificate ReadCertificate(byte[] certRawData)
        {
            var certificateParser = new X509CertificateParser();
            return certificateParser.ReadCertificate(certRawData);
        }

    }
}

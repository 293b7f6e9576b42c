/*
 * Holds dotted object identifier strings for subject and issuer name attributes and for
 * certificate extensions. These are the keys used to find values by OID. The fields are public
 * static but neither const nor readonly, so any code can reassign one at run time and change every
 * lookup made after that.
 */
namespace PriveRo.Cryptography.Abstractions {
    public static class Oids {
        /// <summary>
        /// PKCS #9 email address attribute.
        /// </summary>
        public static string EmailAddress = "1.2.840.113549.1.9.1";
        public static string INN = "1.2.643.3.131.1.1";
        public static string INNLE = "1.2.643.100.4";
        public static string OGRN = "1.2.643.100.1";
        public static string OGRNIP = "1.2.643.100.5";
        public static string SNILS = "1.2.643.100.3";
        /// <summary>
        /// This entry and the other 2.5.4.x entries below are X.520 name attribute types that
        /// appear in subject or issuer names.
        /// </summary>
        public static string CommonName = "2.5.4.3";
        public static string Surname = "2.5.4.4";
        public static string GivenName = "2.5.4.42";
        public static string CountryName = "2.5.4.6";
        public static string StateOrProvinceName = "2.5.4.8";
        public static string LocalityName = "2.5.4.7";
        public static string StreetAddress = "2.5.4.9";
        public static string OrganizationName = "2.5.4.10";
        public static string OrganizationUnitName = "2.5.4.11";
        public static string Title = "2.5.4.12";
        public static string AuthorityKeyIdentifier = "2.5.29.35";
        /// <summary>Средство электронной подписи издателя сертификата</summary>
        public static string IssuerSignTool = "1.2.643.100.112";
        /// <summary>Средство электронной подписи владельца сертификата ключа проверки электронной подписи</summary>
        public static string SubjectSignTool = "1.2.643.100.111";
        public static string IdentificationKind = "1.2.643.100.114";
    }
}

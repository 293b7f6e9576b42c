using System;
using System.IO;
using System.Linq;
using System.Formats.Asn1;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Extensions.Logging.Abstractions;
using PriveRo.Cryptography.Abstractions;
using PriveRo.Cryptography.Services;
using Xunit;

namespace PriveRo.Tests.Crypto
{
	/// <summary>
	/// Each test puts certificates into CurrentUser stores or temp files and removes the store
	/// entries in finally, so a failed assertion still leaves the stores as they were.
	/// </summary>
	public class X509CertificateServiceTests
	{
		private readonly X509CertificateService _service = new X509CertificateService(NullLogger<X509CertificateService>.Instance);

		/// <summary>
		/// Certificates starting on this date are listed by GetCertificates, while one starting in
		/// 2020 is not (see GetCertificates_KeepsOnlyValidRsaBefore2019WithPrivateKey).
		/// </summary>
		private static readonly DateTimeOffset Before2019 = new DateTimeOffset(2018, 6, 1, 0, 0, 0, TimeSpan.Zero);

		private static readonly (string, string)[] IssuerName = {
			("2.5.4.3", "Тестовый УЦ"), ("2.5.4.10", "ООО Тестовый УЦ"), (Oids.INNLE, "7701234567"), (Oids.OGRN, "1027700000001"),
			("2.5.4.8", "77 Москва"), ("2.5.4.7", "Москва"), ("2.5.4.9", "ул. Тверская д. 1"), (Oids.EmailAddress, "ca@example.ru") };

		/// <summary>
		/// The 11-digit SNILS is expected back as "123-456-789 01", and "Иван Иванович" is expected
		/// to be split into Name and Patronymic.
		/// </summary>
		private static readonly (string, string)[] SubjectName = {
			("2.5.4.3", "ООО Ромашка"), ("2.5.4.10", "ООО Ромашка"), (Oids.INNLE, "7709876543"), (Oids.OGRN, "1157746000002"),
			(Oids.SNILS, "12345678901"), ("2.5.4.4", "Иванов"), ("2.5.4.42", "Иван Иванович"), ("2.5.4.12", "Директор"),
			("2.5.4.11", "Дирекция"), ("2.5.4.8", "77 Москва"), ("2.5.4.7", "Москва"), ("2.5.4.9", "ул. Ленина д. 5") };

		private static X500DistinguishedName Name((string Oid, string Value)[] parts)
		{
			var builder = new X500DistinguishedNameBuilder();
			// Digits-only values are encoded as NumericString, the e-mail attribute as IA5String,
			// and everything else as UTF8String.
			foreach (var (oid, value) in parts)
				builder.Add(oid, value, value.All(char.IsDigit) ? UniversalTagNumber.NumericString
					: oid == Oids.EmailAddress ? UniversalTagNumber.IA5String : UniversalTagNumber.UTF8String);
			return builder.Build();
		}

		/// <summary>Сертификат владельца, выданный тестовым УЦ (с закрытым ключом).</summary>
		private static X509Certificate2 Issue((string, string)[] subject, DateTimeOffset notBefore, DateTimeOffset notAfter, bool withSkid = true)
		{
			using var caKey = RSA.Create(1024);
			var caRequest = new CertificateRequest(Name(IssuerName), caKey, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
			caRequest.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
			// The CA validity extends one day past the subject's on each side, because
			// CertificateRequest.Create throws when the subject's period falls outside the
			// issuer's.
			using var ca = caRequest.CreateSelfSigned(notBefore.AddDays(-1), notAfter.AddDays(1));
			using var key = RSA.Create(1024);
			var request = new CertificateRequest(Name(subject), key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
			// With withSkid false the certificate has no Subject Key Identifier extension, so the
			// service's public-key hash fallback is exercised.
			if (withSkid)
				request.CertificateExtensions.Add(new X509SubjectKeyIdentifierExtension(request.PublicKey, false));
			using var cert = request.Create(ca, notBefore, notAfter, new byte[] { 1, 2, 3, 4 });
			return X509CertificateLoader.LoadPkcs12(cert.CopyWithPrivateKey(key).Export(X509ContentType.Pfx), null, X509KeyStorageFlags.Exportable);
		}

		/// <summary>Самоподписанный сертификат с закрытым ключом.</summary>
		private static X509Certificate2 SelfSigned(DateTimeOffset notBefore, DateTimeOffset notAfter)
		{
			using var key = RSA.Create(1024);
			var request = new CertificateRequest(Name(SubjectName), key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
			request.CertificateExtensions.Add(new X509SubjectKeyIdentifierExtension(request.PublicKey, false));
			using var cert = request.CreateSelfSigned(notBefore, notAfter);
			return X509CertificateLoader.LoadPkcs12(cert.Export(X509ContentType.Pfx), null, X509KeyStorageFlags.Exportable);
		}

		private static string WriteTemp(byte[] data, string extension)
		{
			// Each file gets a fresh temp subdirectory, so the fixed name "cert" never collides.
			string path = Path.Combine(Directory.CreateTempSubdirectory().FullName, "cert" + extension);
			File.WriteAllBytes(path, data);
			return path;
		}

		private static void RemoveFromStore(StoreName storeName, params X509Certificate2[] certs)
		{
			using var store = new X509Store(storeName, StoreLocation.CurrentUser);
			store.Open(OpenFlags.ReadWrite);
			foreach (var cert in certs)
				foreach (var found in store.Certificates.Find(X509FindType.FindByThumbprint, cert.Thumbprint, false))
					store.Remove(found);
		}

		[Fact]
		public void StoreCertificate_IsListedParsedAndFoundBySkid()
		{
			using var cert = Issue(SubjectName, Before2019, DateTimeOffset.Now.AddYears(1));
			string pfx = WriteTemp(cert.Export(X509ContentType.Pfx), ".pfx");
			try
			{
				Assert.False(X509CertificateService.AddCert(pfx, StoreName.My, StoreLocation.LocalMachine, true));
				Assert.True(X509CertificateService.AddCert(pfx, StoreName.My, StoreLocation.CurrentUser, false));

				// Single also fails if the service lists the same thumbprint twice.
				var listed = _service.GetCertificates().Single(c => c.Thumbprint == cert.Thumbprint);
				var meta = _service.GetMetaInfo(listed);

				Assert.Equal(("ООО Ромашка", "7709876543", "1157746000002", "123-456-789 01"), (meta.CompanyName, meta.Inn, meta.Ogrn, meta.Snils));
				Assert.Equal(("Иванов", "Иван", "Иванович", "Директор", "Дирекция"), (meta.Surname, meta.Name, meta.Patronymic, meta.Post, meta.OrganisationUnit));
				Assert.Equal(("Москва", "77 Москва", "ул. Ленина д. 5"), (meta.SubjectAddress.City, meta.SubjectAddress.Region, meta.SubjectAddress.Street));
				Assert.Equal("Тестовый УЦ, ООО Тестовый УЦ, 7701234567, 1027700000001, 77 Москва, Москва, ул. Тверская д. 1, ca@example.ru", meta.Issuer.ToString());
				Assert.Equal((cert.SerialNumber, cert.Thumbprint, cert.NotBefore, cert.NotAfter), (meta.SerialNumber, meta.Thumbprint, meta.StartDate, meta.EndDate));
				Assert.False(meta.IsCertificateIssuedToIndividual);

				var skidExtension = cert.Extensions.OfType<X509SubjectKeyIdentifierExtension>().Single();
				Assert.Equal(skidExtension.SubjectKeyIdentifier, meta.Skid);
				Assert.Equal(cert.Thumbprint, X509CertificateService.FindX509CertificateByHexSKID(meta.Skid, StoreName.My).Thumbprint);
			}
			finally
			{
				RemoveFromStore(StoreName.My, cert);
			}
		}

		[Fact]
		public void GetCertificates_KeepsOnlyValidRsaBefore2019WithPrivateKey()
		{
			var now = DateTimeOffset.Now;
			using var old = Issue(SubjectName, Before2019, now.AddYears(1));
			using var recent = Issue(SubjectName, new DateTimeOffset(2020, 1, 1, 0, 0, 0, TimeSpan.Zero), now.AddYears(1));
			using var expired = Issue(SubjectName, Before2019, now.AddDays(-1));
			// Loading only RawData drops the private key. Each of these three certificates differs
			// from "old" in one property: a 2020 start, an end yesterday, or no key.
			using var publicOnly = X509CertificateLoader.LoadCertificate(Issue(SubjectName, Before2019, now.AddYears(1)).RawData);
			var all = new[] { old, recent, expired, publicOnly };
			try
			{
				using (var store = new X509Store(StoreName.My, StoreLocation.CurrentUser))
				{
					store.Open(OpenFlags.ReadWrite);
					foreach (var cert in all)
						store.Add(cert);
				}

				var listed = _service.GetCertificates().Select(c => c.Thumbprint).ToList();
				Assert.Contains(old.Thumbprint, listed);
				Assert.DoesNotContain(recent.Thumbprint, listed);
				Assert.DoesNotContain(expired.Thumbprint, listed);
				Assert.DoesNotContain(publicOnly.Thumbprint, listed);
			}
			finally
			{
				RemoveFromStore(StoreName.My, all);
			}
		}

		/// <summary>
		/// Row 1 expects a 12-digit INN starting "00" to come back as 10 digits ("001234567890" →
		/// "1234567890") with the company from O. Row 2 expects a full 12-digit INN with the
		/// company from CN. Row 3 has no OGRN and expects Ogrn null.
		/// </summary>
		[Theory]
		[InlineData("1.2.643.3.131.1.1", "001234567890", "1.2.643.100.1", "1234567890", "ООО Ромашка", "1157746000002")]
		[InlineData("1.2.643.3.131.1.1", "771234567890", "1.2.643.100.5", "771234567890", "ИП Петров", "312774600000012")]
		[InlineData("1.2.643.100.4", "7709876543", null, "7709876543", "ООО Ромашка", null)]
		public void GetMetaInfo_InnAndOgrnVariants(string innOid, string inn, string ogrnOid, string expectedInn, string expectedCompany, string expectedOgrn)
		{
			var subject = new[] { ("2.5.4.3", "ИП Петров"), ("2.5.4.10", "ООО Ромашка"), (innOid, inn) }.ToList();
			if (ogrnOid != null)
				subject.Add((ogrnOid, expectedOgrn));
			using var cert = Issue(subject.ToArray(), Before2019, DateTimeOffset.Now.AddYears(1));

			var meta = _service.GetMetaInfo(cert);

			Assert.Equal((expectedInn, expectedCompany, expectedOgrn), (meta.Inn, meta.CompanyName, meta.Ogrn));
			// The subject has no SNILS attribute, so Snils stays null.
			Assert.Null(meta.Snils);
		}

		[Fact]
		public void GetMetaInfo_WithoutInn_Throws()
		{
			// The subject holds only a CN, so there is no INN at all.
			using var cert = Issue(new[] { ("2.5.4.3", "Без ИНН") }, Before2019, DateTimeOffset.Now.AddYears(1));

			var error = Assert.Throws<InvalidOperationException>(() => _service.GetMetaInfo(cert));
			Assert.Contains("Не заполнен ИНН", error.Message);
		}

		[Fact]
		public void GetSubjectKeyId_TakesExtensionElseHashesPublicKey()
		{
			using var withSkid = Issue(SubjectName, Before2019, DateTimeOffset.Now.AddYears(1));
			using var withoutSkid = Issue(SubjectName, Before2019, DateTimeOffset.Now.AddYears(1), withSkid: false);

			Assert.Equal(withSkid.Extensions.OfType<X509SubjectKeyIdentifierExtension>().Single().SubjectKeyIdentifier, _service.GetSubjectKeyId(withSkid.RawData));
			// The fallback SKID is uppercase hex of SHA-1 over the whole SubjectPublicKeyInfo.
			string hashed = Convert.ToHexString(SHA1.HashData(withoutSkid.PublicKey.ExportSubjectPublicKeyInfo()));
			Assert.Equal(hashed, _service.GetSubjectKeyId(withoutSkid.RawData));
			Assert.Equal(hashed, _service.GetMetaInfo(withoutSkid).Skid);
			// Bytes that are not a certificate throw InvalidOperationException instead of
			// returning null.
			Assert.Throws<InvalidOperationException>(() => _service.GetSubjectKeyId(new byte[] { 1, 2, 3 }));
		}

		[Fact]
		public async System.Threading.Tasks.Task VerifySignature_AcceptsDetachedCmsOfTheDataOnly()
		{
			using var signer = SelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));
			byte[] data = System.Text.Encoding.UTF8.GetBytes("Подписываемые данные");
			// The signature is detached (true), so the data is not inside the CMS and must be
			// passed to VerifySignature.
			var cms = new SignedCms(new ContentInfo(data), true);
			cms.ComputeSignature(new CmsSigner(signer) { IncludeOption = X509IncludeOption.EndCertOnly });
			byte[] sign = cms.Encode();
			string root = WriteTemp(signer.RawData, ".cer");
			try
			{
				// The self-signed signer is put into CurrentUser Root before verifying and is
				// taken out in finally.
				Assert.True(X509CertificateService.AddCert(root, StoreName.Root, StoreLocation.CurrentUser, false));

				Assert.True(await _service.VerifySignature(data, sign));
				// An unchanged signature over different data must give false.
				Assert.False(await _service.VerifySignature(System.Text.Encoding.UTF8.GetBytes("Другие данные"), sign));
				// Bytes that are not a CMS must give false rather than throw.
				Assert.False(await _service.VerifySignature(data, new byte[] { 0x30, 0x03, 0x02, 0x01, 0x01 }));
			}
			finally
			{
				RemoveFromStore(StoreName.Root, signer);
			}
		}

		[Theory]
		[InlineData(-10, 10, true)]
		[InlineData(-10, -1, false)]
		[InlineData(1, 10, false)]
		public void CheckCertificateValidity_ComparesPeriodWithNow(int fromDays, int toDays, bool valid)
		{
			// Days are relative to now: (-10, 10) covers now, (-10, -1) ended yesterday, and (1,
			// 10) starts tomorrow.
			using var cert = SelfSigned(DateTimeOffset.Now.AddDays(fromDays), DateTimeOffset.Now.AddDays(toDays));

			Assert.Equal(valid, _service.CheckCertificateValidity(cert.RawData));
		}

		[Fact]
		public void CheckCertificateValidity_NotACertificate_Throws()
		{
			Assert.Throws<InvalidOperationException>(() => _service.CheckCertificateValidity(new byte[] { 1, 2, 3 }));
		}

		[Fact]
		public void AddCert_RefusedOrMissing_SilentFalseElseThrows_AddsOnce()
		{
			using var cert = SelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));
			string path = WriteTemp(cert.RawData, ".cer");
			try
			{
				// A missing file with the last argument true gives false instead of throwing.
				Assert.False(X509CertificateService.AddCert(path + ".missing", StoreName.My, StoreLocation.CurrentUser, true));
				Assert.Throws<Exception>(() => X509CertificateService.AddCert(path, StoreName.My, StoreLocation.LocalMachine, false));

				Assert.True(X509CertificateService.AddCert(path, StoreName.My, StoreLocation.CurrentUser, false));
				Assert.True(X509CertificateService.AddCert(path, StoreName.My, StoreLocation.CurrentUser, false));
				using var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
				store.Open(OpenFlags.ReadOnly);
				Assert.Single(store.Certificates.Find(X509FindType.FindByThumbprint, cert.Thumbprint, false));
				// An SKID that no certificate in the store has gives null.
				Assert.Null(X509CertificateService.FindX509CertificateByHexSKID("00112233445566778899AABBCCDDEEFF00112233", StoreName.My));
			}
			finally
			{
				RemoveFromStore(StoreName.My, cert);
			}
		}
	}
}

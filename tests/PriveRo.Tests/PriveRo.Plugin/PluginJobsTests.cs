using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging.Abstractions;
using PriveRo.Cryptography.Services;
using Xunit;

namespace PriveRo.Tests.Plugin
{
	/// <summary>Задачи программы плагина, запущенной отдельным процессом, против стенда бэкенда.</summary>
	[Collection("Plugin")]
	[TestCaseOrderer("PriveRo.Tests.Plugin.ByNameOrderer", "PriveRo.Tests")]
	public class PluginJobsTests
	{
		private readonly PluginFixture _fixture;
		private readonly string _storeSkid;

		public PluginJobsTests(PluginFixture fixture)
		{
			_fixture = fixture;
			_storeSkid = PluginFixture.Skid(fixture.StoreCert);
		}

		/// <summary>
		/// Signatures come back as base64 text and are checked locally with the service's
		/// VerifySignature.
		/// </summary>
		private static Task<bool> Verify(byte[] data, string sign) =>
			new X509CertificateService(NullLogger<X509CertificateService>.Instance).VerifySignature(data, Convert.FromBase64String(sign));

		/// <summary>JSON стенду так, как пишет Newtonsoft (имена свойств как есть).</summary>
		private async Task PostToBackend(string path, object value) =>
			(await _fixture.Backend.PostAsync(path, new StringContent(JsonSerializer.Serialize(value), Encoding.UTF8, "application/json"))).EnsureSuccessStatusCode();

		/// <summary>
		/// The file is stored in FilesFolder under its guid, and tests pass that guid as fileGuid.
		/// </summary>
		private Guid ServeFile(byte[] content)
		{
			var fileGuid = Guid.NewGuid();
			File.WriteAllBytes(Path.Combine(_fixture.FilesFolder, fileGuid.ToString()), content);
			return fileGuid;
		}

		[Fact]
		public async Task Job01_GetCertificates_ListsStoreAndTokenCertificates()
		{
			var list = JsonDocument.Parse(await _fixture.Plugin.GetStringAsync("/Certificates/GetCertificates")).RootElement.EnumerateArray().ToList();
			(string, string, bool, int) Find(X509Certificate2 cert)
			{
				var c = list.Single(c => c.GetProperty("data").GetString() == Convert.ToBase64String(cert.RawData));
				return (c.GetProperty("meta").GetProperty("skid").GetString(), c.GetProperty("meta").GetProperty("inn").GetString(),
					c.GetProperty("isTokenCert").GetBoolean(), c.GetProperty("tokenProviderType").GetInt32());
			}

			// The store certificate is not a token certificate and has provider type 0. The one
			// from token.pfx is flagged as a token and has type 17.
			Assert.Equal((_storeSkid, "7701234567", false, 0), Find(_fixture.StoreCert));
			Assert.Equal((PluginFixture.Skid(_fixture.TokenCert), "7701234567", true, 17), Find(_fixture.TokenCert));
		}

		[Fact]
		public async Task Job02_SignBase64String_ReturnsSignatureOfTheData()
		{
			byte[] data = Encoding.UTF8.GetBytes("Строка для подписи");
			var response = await _fixture.Plugin.PostAsJsonAsync("/Certificates/SignBase64String", new { Skid = _storeSkid, Data = Convert.ToBase64String(data) });

			Assert.True(await Verify(data, await response.EnsureSuccessStatusCode().Content.ReadAsStringAsync()));
		}

		[Fact]
		public async Task Job03_SignDataForAuth_SignsServerTime()
		{
			var result = JsonDocument.Parse(await _fixture.Plugin.GetStringAsync($"/Certificates/SignDataForAuth?skid={_storeSkid}")).RootElement;
			string time = result.GetProperty("data").GetString();

			// The signed data is the plugin's current time, accepted within ±1 minute of the test
			// clock.
			Assert.InRange(DateTime.Parse(time), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
			Assert.True(await Verify(Encoding.UTF8.GetBytes(time), result.GetProperty("sign").GetString()));
		}

		[Fact]
		public async Task Job04_SignFile_NotAuthorisedBeforeCookie_ThenSignsServedFile()
		{
			byte[] content = Encoding.UTF8.GetBytes("Файл с сервера");
			string url = $"/Certificates/SignFile?skid={_storeSkid}&fileGuid={ServeFile(content)}";
			// This must run before any EnsureCookie in the shared plugin process. Name ordering
			// puts Job04 ahead of Job05–Job07.
			Assert.Equal("Плагин не авторизован", await _fixture.Plugin.GetStringAsync(url));

			await _fixture.EnsureCookie();
			Assert.True(await Verify(content, await _fixture.Plugin.GetStringAsync(url)));
		}

		[Fact]
		public async Task Job05_PluginCookie_AttachesBackendSocket()
		{
			await _fixture.EnsureCookie();

			Assert.True(PluginFixture.Attached(await _fixture.Received()));
			Assert.Contains($"Прием cookie с хоста {PluginFixture.ProxyKey} - {_fixture.Backend.BaseAddress.ToString().TrimEnd('/')}", _fixture.Log);
		}

		[Fact]
		public async Task Job06_SignRequest_SignedAndReturned_BadSkidReturnsError()
		{
			await _fixture.EnsureCookie();
			byte[] data = Encoding.UTF8.GetBytes("Данные запроса"), content = Encoding.UTF8.GetBytes("Файл запроса");
			// The three requests carry inline data, a served file, and an unknown skid. The last
			// must come back with a null Sign and an error naming the skid.
			var requests = new[] { new { Data = data, FileGuid = (Guid?)null, Skid = _storeSkid }, new { Data = (byte[])null, FileGuid = (Guid?)ServeFile(content), Skid = _storeSkid },
				new { Data = data, FileGuid = (Guid?)null, Skid = "00112233" } }.Select(r => new { SignRequestGuid = Guid.NewGuid(), r.Data, r.FileGuid, r.Skid }).ToList();
			foreach (var request in requests)
				await PostToBackend("/Test/SignRequest", request);

			// Results may arrive in any order and over several rounds. Wait until every guid is
			// present, then match each result by guid.
			var received = await _fixture.WaitReceived(r => requests.All(q => r.GetProperty("SignResults").EnumerateArray().Any(s => s.GetProperty("SignRequestGuid").GetGuid() == q.SignRequestGuid)));
			var results = requests.Select(q => received.GetProperty("SignResults").EnumerateArray().First(s => s.GetProperty("SignRequestGuid").GetGuid() == q.SignRequestGuid)).ToList();
			Assert.True(await Verify(data, results[0].GetProperty("Sign").GetString()));
			Assert.True(await Verify(content, results[1].GetProperty("Sign").GetString()));
			Assert.Equal(JsonValueKind.Null, results[2].GetProperty("Sign").ValueKind);
			Assert.Contains("00112233", results[2].GetProperty("Error").GetString());
		}

		[Fact]
		public async Task Job07_ServiceDocuments_SignedByStoreAndToken_AndImported()
		{
			await _fixture.EnsureCookie();
			// One document is signed with the store certificate and one with the token
			// certificate.
			var documents = new[] { (Skid: _storeSkid, ProviderId: 11), (Skid: PluginFixture.Skid(_fixture.TokenCert), ProviderId: 17) }
				.Select(d => new { d.Skid, d.ProviderId, PackageFile = new { FileGuid = Guid.NewGuid(), Content = Encoding.UTF8.GetBytes("Служебный документ " + d.ProviderId) } }).ToList();
			await PostToBackend("/Test/ServiceDocuments", documents);

			var received = await _fixture.WaitReceived(r => documents.All(d => r.GetProperty("ServiceFileSigns").EnumerateArray().Any(s => s.GetProperty("PackageFileGuid").GetGuid() == d.PackageFile.FileGuid)));
			foreach (var document in documents)
			{
				var sign = received.GetProperty("ServiceFileSigns").EnumerateArray().First(s => s.GetProperty("PackageFileGuid").GetGuid() == document.PackageFile.FileGuid);
				Assert.True(await Verify(document.PackageFile.Content, sign.GetProperty("Sign").GetString()));
			}

			// Once signed, no document may remain pending.
			Assert.Empty(received.GetProperty("PendingServiceDocuments").EnumerateArray());
		}

		[Fact]
		public async Task Job08_NewerVersion_DownloadedUnpackedAndInstallerStarted()
		{
			string package = Path.Combine(_fixture.UpdatesFolder, "2.0.0.0.zip");
			using (var zip = ZipFile.Open(package, ZipArchiveMode.Create))
			{
				// The entries are text, not programs, so starting the installer fails and the test
				// waits for the update error.
				foreach (var name in new[] { "PriveRo.Plugin.UpdateInstaller.exe", "PriveRo.Plugin.dll" })
					using (var writer = new StreamWriter(zip.CreateEntry(name).Open()))
						writer.Write("2.0.0.0 " + name);
			}

			try
			{
				await _fixture.WaitLog("Запуск системы обновления плагина");
				Assert.Contains("Обнаружена новая версия плагина - 2.0.0.0", _fixture.Log);
				Assert.Equal("2.0.0.0 PriveRo.Plugin.dll", File.ReadAllText(Path.Combine(_fixture.PluginTemp, "Plugin", "PriveRo.Plugin.dll")));
				await _fixture.WaitLog("Ошибка обновления плагина");
			}
			finally
			{
				// The package is deleted even on failure, so the one-second timer stops offering
				// it to later tests.
				File.Delete(package);
			}

			(await _fixture.Plugin.GetAsync("/Certificates/GetCertificates")).EnsureSuccessStatusCode();
		}

		[Fact]
		public void Job10_SslSettingsCertificates_InCurrentUserStores()
		{
			// add == null only checks that the certificates are present.
			Assert.True(PluginFixture.Store(StoreName.Root, null, _fixture.SslCerts[0]));
			Assert.True(PluginFixture.Store(StoreName.My, null, _fixture.SslCerts[1]));
		}
	}
}

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Formats.Asn1;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

namespace PriveRo.Tests.Plugin
{
	/// <summary>
	/// One fixture instance serves every class in the "Plugin" collection, so all of them share one
	/// plugin process and one backend.
	/// </summary>
	[CollectionDefinition("Plugin")]
	public class PluginCollection : ICollectionFixture<PluginFixture> { }

	/// <summary>Тесты задач плагина идут по имени: задача 4 проверяет ответ до первой cookie.</summary>
	public class ByNameOrderer : ITestCaseOrderer
	{
		/// <summary>
		/// Sorting by method name keeps Job01…Job10 in numeric order only while the numbers stay
		/// two-digit. Job04 relies on running before any EnsureCookie call.
		/// </summary>
		public IEnumerable<T> OrderTestCases<T>(IEnumerable<T> testCases) where T : ITestCase => testCases.OrderBy(c => c.TestMethod.Method.Name);
	}

	/// <summary>
	/// Сертификат в CurrentUser/My и токен (папка PFX), стенд бэкенда в процессе теста и программа плагина отдельным процессом.
	/// </summary>
	public class PluginFixture : IAsyncLifetime
	{
		/// <summary>
		/// ProxyKey is both the --ProxyDomains key and the Host sent with the cookie. Cookie is the
		/// value the stand must report as attached.
		/// </summary>
		public const string ProxyKey = "plugin-test", Cookie = "abc123";
		public readonly string Dir = Directory.CreateTempSubdirectory("privero-plugin-").FullName;
		public string FilesFolder => Path.Combine(Dir, "files");
		public string UpdatesFolder => Path.Combine(Dir, "updates");
		public string TokenFolder => Path.Combine(Dir, "token");
		public string PluginTemp => Path.Combine(Dir, "tmp");
		public string PluginDir { get; private set; }
		public X509Certificate2 StoreCert { get; } = MakeCert("ООО Хранилище");
		public X509Certificate2 TokenCert { get; } = MakeCert("ООО Токен");
		public X509Certificate2[] SslCerts { get; private set; } = new X509Certificate2[0];
		public HttpClient Plugin { get; private set; }
		public HttpClient Backend { get; private set; }
		private readonly StringBuilder _log = new StringBuilder();
		private WebApplication _backend;
		private Process _process;

		public string Log { get { lock (_log) return _log.ToString(); } }

		public static string Skid(X509Certificate2 cert) => cert.Extensions.OfType<X509SubjectKeyIdentifierExtension>().Single().SubjectKeyIdentifier;

		/// <summary>Самоподписанный RSA-сертификат 2018 года с ИНН в субъекте и закрытым ключом.</summary>
		private static X509Certificate2 MakeCert(string name)
		{
			var builder = new X500DistinguishedNameBuilder();
			builder.AddCommonName(name);
			builder.AddOrganizationName(name);
			// Job01 expects this value back as meta.inn without the two leading zeros.
			builder.Add("1.2.643.3.131.1.1", "007701234567", UniversalTagNumber.NumericString);
			using var key = RSA.Create(2048);
			var request = new CertificateRequest(builder.Build(), key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
			request.CertificateExtensions.Add(new X509SubjectKeyIdentifierExtension(request.PublicKey, false));
			// The start date is fixed in the past and the end is a year ahead, so the certificate
			// stays valid for the whole run.
			using var cert = request.CreateSelfSigned(new DateTimeOffset(2018, 6, 1, 0, 0, 0, TimeSpan.Zero), DateTimeOffset.Now.AddYears(1));
			// Reloading from PFX gives a copy that outlives the disposed `cert` and `key`.
			// Exportable is needed for the later Export to PFX of TokenCert into token.pfx.
			return X509CertificateLoader.LoadPkcs12(cert.Export(X509ContentType.Pfx), null, X509KeyStorageFlags.Exportable);
		}

		/// <summary>Добавить (add) или убрать по отпечатку сертификаты в хранилище CurrentUser; вернуть, все ли там есть.</summary>
		public static bool Store(StoreName name, bool? add, params X509Certificate2[] certs)
		{
			using var store = new X509Store(name, StoreLocation.CurrentUser);
			store.Open(OpenFlags.ReadWrite);
			foreach (var cert in certs)
			{
				if (add == true)
					store.Add(cert);
				else if (add == false)
					store.RemoveRange(store.Certificates.Find(X509FindType.FindByThumbprint, cert.Thumbprint, false));
			}

			// With add == null nothing changes and only presence is checked. The result is true
			// only if every certificate is found by thumbprint.
			return certs.All(c => store.Certificates.Find(X509FindType.FindByThumbprint, c.Thumbprint, false).Count > 0);
		}

		private static int FreePort()
		{
			// Port 0 lets the OS pick a free port. The listener is stopped so the caller can bind
			// it.
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		public async Task InitializeAsync()
		{
			foreach (var dir in new[] { FilesFolder, UpdatesFolder, TokenFolder, PluginTemp })
				Directory.CreateDirectory(dir);
			File.WriteAllBytes(Path.Combine(TokenFolder, "token.pfx"), TokenCert.Export(X509ContentType.Pfx));
			Store(StoreName.My, true, StoreCert);
			// Root gets public-only copies of both certificates. My gets only the store
			// certificate with its key; the token certificate is reachable only through token.pfx.
			Store(StoreName.Root, true, X509CertificateLoader.LoadCertificate(StoreCert.RawData), X509CertificateLoader.LoadCertificate(TokenCert.RawData));

			string backendUri = $"http://127.0.0.1:{FreePort()}";
			_backend = BackendServer.Program.Build(new[] { "--urls", backendUri, "--FilesFolder", FilesFolder, "--UpdatesFolder", UpdatesFolder, "--Logging:LogLevel:Default", "Warning" });
			await _backend.StartAsync();
			Backend = new HttpClient { BaseAddress = new Uri(backendUri) };

			// Программа плагина той же конфигурации, что и тесты: <корень>/PriveRo.Plugin/bin/<конфигурация>/net10.0
			var testDir = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
			var root = testDir;
			// Walks up to the folder holding Backend.sln. If none exists, root becomes null and
			// the loop throws NullReferenceException.
			while (!File.Exists(Path.Combine(root.FullName, "Backend.sln")))
				root = root.Parent;
			// testDir.Parent.Name is the build configuration and testDir.Name the target
			// framework, so the plugin is taken from the same build as the tests.
			PluginDir = Path.Combine(root.FullName, "PriveRo.Plugin", "bin", testDir.Parent.Name, testDir.Name);
			SslCerts = new[] { X509CertificateLoader.LoadCertificateFromFile(Path.Combine(PluginDir, "Cert", "PriveRoRoot.cer")),
				X509CertificateLoader.LoadPkcs12FromFile(Path.Combine(PluginDir, "Cert", "PriveRoPluginSsl.pfx"), null) };
			// The SSL certificates are removed before the plugin starts, so Job10 finding them
			// shows the plugin put them there.
			RemoveSslCerts();

			int pluginPort = FreePort();
			var start = new ProcessStartInfo("dotnet") { WorkingDirectory = PluginDir, RedirectStandardOutput = true, RedirectStandardError = true };
			foreach (var arg in new[] { "PriveRo.Plugin.dll", "--Urls", $"http://127.0.0.1:{pluginPort}", "--ServersUri:0", backendUri, "--UpdateUri", backendUri,
				$"--ProxyDomains:{ProxyKey}", backendUri, "--TimerInterval", "00:00:01" })
				start.ArgumentList.Add(arg);
			start.Environment["PRIVERO_TOKEN_FOLDER"] = TokenFolder;
			// Path.GetTempPath honours TMPDIR on Unix. Job08 reads the unpacked update from
			// PluginTemp/Plugin.
			start.Environment["TMPDIR"] = PluginTemp;
			start.Environment["ASPNETCORE_ENVIRONMENT"] = "Development";
			_process = new Process { StartInfo = start };
			// Output events arrive on pool threads. The lock keeps the builder consistent with
			// reads through Log.
			DataReceivedEventHandler append = (_, e) => { lock (_log) _log.AppendLine(e.Data); };
			_process.OutputDataReceived += append;
			_process.ErrorDataReceived += append;
			_process.Start();
			_process.BeginOutputReadLine();
			_process.BeginErrorReadLine();
			Plugin = new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{pluginPort}") };
			// The plugin counts as ready once Kestrel logs its address. The first start gets up to
			// 60 s.
			await WaitLog("Now listening on", 60);
		}

		private void RemoveSslCerts()
		{
			// Index 0 is the root .cer and index 1 the SSL .pfx, in the order they are loaded
			// above.
			Store(StoreName.Root, false, SslCerts[0]);
			Store(StoreName.My, false, SslCerts[1]);
		}

		public async Task DisposeAsync()
		{
			// Kill(true) also ends child processes of the plugin.
			_process?.Kill(true);
			_process?.WaitForExit();
			if (_backend != null)
				await _backend.DisposeAsync();
			Store(StoreName.My, false, StoreCert);
			Store(StoreName.Root, false, StoreCert, TokenCert);
			// SslCerts stays empty if InitializeAsync failed before loading them.
			if (SslCerts.Length > 0)
				RemoveSslCerts();
			Directory.Delete(Dir, true);
		}

		public async Task WaitLog(string text, int seconds = 20)
		{
			// Polls every 200 ms. It fails on timeout or as soon as the plugin process has exited,
			// with the full log in the message.
			for (var end = DateTime.Now.AddSeconds(seconds); !Log.Contains(text); await Task.Delay(200))
				Assert.True(DateTime.Now < end && !_process.HasExited, $"Нет строки «{text}» в журнале плагина:\n{Log}");
		}

		public async Task<JsonElement> Received() => JsonDocument.Parse(await Backend.GetStringAsync("/Test/Received")).RootElement;

		/// <summary>Ждать, пока полученное стендом не удовлетворит условию.</summary>
		public async Task<JsonElement> WaitReceived(Func<JsonElement, bool> done)
		{
			JsonElement received;
			// Polls the stand every 200 ms for up to 20 s. The last received JSON goes into the
			// failure message.
			for (var end = DateTime.Now.AddSeconds(20); !done(received = await Received()); await Task.Delay(200))
				Assert.True(DateTime.Now < end, $"Стенд не получил ожидаемого: {received}\n{Log}");
			return received;
		}

		/// <summary>
		/// True only when an attachment with the test cookie names a socket guid that is still in
		/// ConnectedSockets.
		/// </summary>
		public static bool Attached(JsonElement received) => received.GetProperty("AttachedSockets").EnumerateArray().Any(a => a.GetProperty("Cookie").GetString() == Cookie
			&& received.GetProperty("ConnectedSockets").EnumerateArray().Any(s => s.GetString() == a.GetProperty("SocketGuid").GetString()));

		/// <summary>Cookie из браузера по локальному сокету плагина, если сокет плагина ещё не привязан на стенде.</summary>
		public async Task EnsureCookie()
		{
			// The cookie is sent once per plugin process. Later tests reuse the attachment, so
			// calling this again is harmless.
			if (Attached(await Received()))
				return;
			using (var socket = new ClientWebSocket())
			{
				await socket.ConnectAsync(new Uri($"ws://{Plugin.BaseAddress.Authority}/plugin"), default);
				// Host must equal ProxyKey so the plugin maps the cookie to the backend URI given
				// under --ProxyDomains.
				string message = JsonSerializer.Serialize(new { MessageType = "PLUGIN_COOKIE", Data = $".AspNetCore.Identity.Application={Cookie}", Host = ProxyKey });
				await socket.SendAsync(Encoding.UTF8.GetBytes(message), WebSocketMessageType.Text, true, default);
				await socket.CloseAsync(WebSocketCloseStatus.NormalClosure, null, default);
			}

			await WaitReceived(Attached);
		}
	}
}

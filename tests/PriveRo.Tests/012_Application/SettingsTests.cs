using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Extensions.DependencyInjection;
using PriveRo.Utils.Configuration;
using PriveRo.Utils.Configuration.Application;
using PriveRo.Utils.Configuration.ClientSystem;
using Xunit;

namespace PriveRo.Tests.Configuration
{
	/// <summary>Тесты меняют переменные окружения и appsettings.json в папке запуска: идут отдельно от остальных.</summary>
	[CollectionDefinition(Name, DisableParallelization = true)]
	public class ProcessSettingsCollection
	{
		public const string Name = "Process settings";
	}

	[Collection(ProcessSettingsCollection.Name)]
	public class SettingsTests : IDisposable
	{
		private readonly string _clientSystem = Environment.GetEnvironmentVariable(SettingsConfigurator.ClientSystemEnvironmentName);
		private readonly string _hosting = Environment.GetEnvironmentVariable(SettingsConfigurator.HostingEnvironmentName);

		public void Dispose()
		{
			SetEnvironment(_clientSystem, _hosting);
		}

		private static void SetEnvironment(string clientSystem, string hosting)
		{
			Environment.SetEnvironmentVariable(SettingsConfigurator.ClientSystemEnvironmentName, clientSystem);
			Environment.SetEnvironmentVariable(SettingsConfigurator.HostingEnvironmentName, hosting);
		}

		/// <summary>Папка приложения app и рядом Config с исходными файлами.</summary>
		private static string MakeAppFolder(params string[] configFiles)
		{
			string root = Directory.CreateTempSubdirectory().FullName;
			Directory.CreateDirectory(Path.Combine(root, "Config"));
			foreach (string name in configFiles)
				File.WriteAllText(Path.Combine(root, "Config", name), $"{{\"File\":\"{name}\"}}");
			return Directory.CreateDirectory(Path.Combine(root, "app")).FullName;
		}

		[Fact]
		public void ConfigureSettingFiles_DefaultEnvironment_CopiesThreeFiles_AndGivesLocalUrl()
		{
			SetEnvironment(null, null);
			string app = MakeAppFolder("appsettings.json", "appsettings.AR.Development.json", "appsettings.Connection.Plugin.json");

			SettingsConfigurator.ConfigureSettingFiles(app, "Plugin");

			Assert.Equal(("AR", "Development"), (SettingsConfigurator.GetClientSystemName(), SettingsConfigurator.GetEnvironmentName()));
			Assert.Equal("{\"File\":\"appsettings.json\"}", File.ReadAllText(Path.Combine(app, SettingsConfigurator.GlobalSettingsFileName)));
			Assert.Equal("{\"File\":\"appsettings.AR.Development.json\"}", File.ReadAllText(Path.Combine(app, SettingsConfigurator.SpecialSettingsFileName)));
			Assert.Equal("{\"File\":\"appsettings.Connection.Plugin.json\"}", File.ReadAllText(Path.Combine(app, SettingsConfigurator.ConnectionSettingsFileName)));
			Assert.Equal("https://localhost:2011", SettingsConfigurator.GetLocalUrl("Plugin"));
			Assert.False(SettingsConfigurator.IsProduction());
		}

		[Fact]
		public void ConfigureSettingFiles_KeepsSetEnvironment_MissingFileThrows()
		{
			SetEnvironment("SELVOZO", "Staging");
			string app = MakeAppFolder("appsettings.json", "appsettings.AR.Development.json", "appsettings.Connection.Web.json");

			var error = Assert.Throws<Exception>(() => SettingsConfigurator.ConfigureSettingFiles(app, "Web"));

			Assert.Contains("Ошибка инициализации файлов конфигов", error.Message);
			Assert.Contains("appsettings.SELVOZO.Staging.json", error.Message);
			Assert.Equal(("SELVOZO", "Staging"), (SettingsConfigurator.GetClientSystemName(), SettingsConfigurator.GetEnvironmentName()));
		}

		[Theory]
		[InlineData("SELVOZO", "Production", "Api", "https://localhost:4013", true)]
		[InlineData("GALBEREL", "staging", "web", "https://localhost:3002", false)]
		[InlineData("AR", "Development", "Web", "https://localhost:2001", false)]
		public void GetLocalUrl_FromClientSystemAppAndEnvironment(string clientSystem, string hosting, string appName, string expected, bool production)
		{
			SetEnvironment(clientSystem, hosting);

			Assert.Equal(expected, SettingsConfigurator.GetLocalUrl(appName));
			Assert.Equal(production, SettingsConfigurator.IsProduction());
		}

		[Fact]
		public void InstallCert_PutsRootAndSslCertificatesIntoCurrentUserStores()
		{
			string exeDir = SettingsConfigurator.GetCurrentDirectory();
			string settingsPath = Path.Combine(exeDir, "appsettings.json");
			string certDir = Path.Combine(exeDir, "Cert");
			bool certDirExisted = Directory.Exists(certDir);
			byte[] savedSettings = File.Exists(settingsPath) ? File.ReadAllBytes(settingsPath) : null;

			using var caKey = RSA.Create(1024);
			var caRequest = new CertificateRequest("CN=PriveRo Test Root", caKey, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
			caRequest.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
			using var root = caRequest.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));
			using var sslKey = RSA.Create(1024);
			using var ssl = new CertificateRequest("CN=localhost", sslKey, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)
				.Create(root, DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddMonths(1), new byte[] { 7, 7 }).CopyWithPrivateKey(sslKey);
			string rootFile = $"priverotest-{Guid.NewGuid():N}.cer", sslFile = $"priverotest-{Guid.NewGuid():N}.pfx";
			Directory.CreateDirectory(certDir);
			File.WriteAllBytes(Path.Combine(certDir, rootFile), root.RawData);
			File.WriteAllBytes(Path.Combine(certDir, sslFile), ssl.Export(X509ContentType.Pfx));
			File.WriteAllText(settingsPath, $"{{\"SslSettings\":{{\"RootCertName\":\"{rootFile}\",\"SslCertName\":\"{sslFile}\"}}}}");
			try
			{
				CertificateConfigurator.InstallCert("Plugin");

				using var rootStore = new X509Store(StoreName.Root, StoreLocation.CurrentUser);
				rootStore.Open(OpenFlags.ReadOnly);
				Assert.Single(rootStore.Certificates.Find(X509FindType.FindByThumbprint, root.Thumbprint, false));
				using var myStore = new X509Store(StoreName.My, StoreLocation.CurrentUser);
				myStore.Open(OpenFlags.ReadOnly);
				Assert.True(Assert.Single(myStore.Certificates.Find(X509FindType.FindByThumbprint, ssl.Thumbprint, false)).HasPrivateKey);
			}
			finally
			{
				foreach (var (storeName, cert) in new[] { (StoreName.Root, root), (StoreName.My, ssl) })
				{
					using var store = new X509Store(storeName, StoreLocation.CurrentUser);
					store.Open(OpenFlags.ReadWrite);
					store.RemoveRange(store.Certificates.Find(X509FindType.FindByThumbprint, cert.Thumbprint, false));
				}
				File.Delete(Path.Combine(certDir, rootFile));
				File.Delete(Path.Combine(certDir, sslFile));
				if (!certDirExisted)
					Directory.Delete(certDir);
				if (savedSettings != null)
					File.WriteAllBytes(settingsPath, savedSettings);
				else
					File.Delete(settingsPath);
			}
		}

		[Fact]
		public void AddApplicationAndClientSettings_RegisterConfiguredOptions()
		{
			var provider = new ServiceCollection()
				.AddApplicationSettings(o => o.Application = ApplicationType.Web)
				.AddClientSettings(o => o.BrandOptions.BrandName = "PriveRo")
				.BuildServiceProvider();

			Assert.Equal(ApplicationType.Web, provider.GetRequiredService<ApplicationOptions>().Application);
			Assert.Equal("PriveRo", provider.GetRequiredService<ClientSystemOptions>().BrandOptions.BrandName);
			Assert.Same(provider.GetRequiredService<ClientSystemOptions>(), provider.GetRequiredService<ClientSystemOptions>());
			Assert.Equal(ApplicationType.Default, new ServiceCollection().AddApplicationSettings(null).BuildServiceProvider().GetRequiredService<ApplicationOptions>().Application);
		}
	}
}

using System;
using System.IO;
using PriveRo.Utils.Configuration;
using Xunit;

namespace PriveRo.Tests.Configuration
{
	/// <summary>Тесты меняют переменные окружения: идут отдельно от остальных.</summary>
	[CollectionDefinition(Name, DisableParallelization = true)]
	public class ProcessSettingsCollection
	{
		/// <summary>
		/// One constant names both the definition and the [Collection] attribute, so the two cannot
		/// drift apart.
		/// </summary>
		public const string Name = "Process settings";
	}

	[Collection(ProcessSettingsCollection.Name)]
	public class SettingsTests : IDisposable
	{
		/// <summary>
		/// Values are captured at construction and restored in Dispose. A null value removes the
		/// variable again.
		/// </summary>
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
			// Config sits next to the app folder, not inside it.
			return Directory.CreateDirectory(Path.Combine(root, "app")).FullName;
		}

		[Fact]
		public void ConfigureSettingFiles_DefaultEnvironment_CopiesThreeFiles_AndGivesLocalUrl()
		{
			// With both variables unset, the defaults AR and Development are expected.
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
			// Values set by the test stay after the failure. The message names the missing
			// appsettings.SELVOZO.Staging.json.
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
	}
}

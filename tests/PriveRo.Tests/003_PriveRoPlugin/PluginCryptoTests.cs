using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging.Abstractions;
using PriveRo.Cryptography.Services;
using PriveRo.Plugin.Crypto;
using PriveRo.Plugin.Crypto.Model;
using Xunit;

namespace PriveRo.Tests.Plugin
{
	/// <summary>Подпись плагина (PriveRo.Plugin.Crypto) в процессе теста; токен — папка PFX из переменной окружения.</summary>
	[Collection("Plugin")]
	public class PluginCryptoTests
	{
		private readonly PluginFixture _fixture;
		private readonly X509CertificateService _service = new X509CertificateService(NullLogger<X509CertificateService>.Instance);
		private readonly byte[] _data = Encoding.UTF8.GetBytes("Файл для подписи");

		public PluginCryptoTests(PluginFixture fixture)
		{
			_fixture = fixture;
		}

		private string WriteFile()
		{
			string path = Path.Combine(_fixture.Dir, Guid.NewGuid().ToString());
			File.WriteAllBytes(path, _data);
			return path;
		}

		[Fact]
		public async Task SignFile_GivesDetachedSignatureOfTheFileOnly()
		{
			using var stream = new CryptoFacade().SignFile(WriteFile(), PluginFixture.Skid(_fixture.StoreCert));
			using var sign = new MemoryStream();
			await stream.CopyToAsync(sign);

			Assert.True(await _service.VerifySignature(_data, sign.ToArray()));
			Assert.False(await _service.VerifySignature(Encoding.UTF8.GetBytes("Другие данные"), sign.ToArray()));
			Assert.Throws<InvalidOperationException>(() => new CryptoFacade().SignFile(WriteFile(), "00112233"));
		}

		[Fact]
		public async Task Token_SignsWithCertificateFromPfxFolder_NoneWithoutIt()
		{
			var tokenCrypt = new BaseTokenCrypt();
			Assert.Equal(TokenType.None, tokenCrypt.GetTokenType());
			Environment.SetEnvironmentVariable("PRIVERO_TOKEN_FOLDER", _fixture.TokenFolder);
			Environment.SetEnvironmentVariable("PRIVERO_TOKEN_TYPE", "JaCerta2");
			try
			{
				Assert.Equal(TokenType.JaCerta2, tokenCrypt.GetTokenType());
				var tokenCert = Assert.Single(tokenCrypt.GetTokenCertificates());
				Assert.Equal((_fixture.TokenCert.Thumbprint, true), (tokenCert.Certificate.Thumbprint, tokenCert.IsTokenCert));

				byte[] sign = await new PluginCryptoService().SignByToken(_data, PluginFixture.Skid(_fixture.TokenCert));
				Assert.True(await _service.VerifySignature(_data, sign));
				Assert.Throws<InvalidOperationException>(() => tokenCrypt.GetDataSignature(WriteFile(), PluginFixture.Skid(_fixture.StoreCert)));
			}
			finally
			{
				Environment.SetEnvironmentVariable("PRIVERO_TOKEN_FOLDER", null);
				Environment.SetEnvironmentVariable("PRIVERO_TOKEN_TYPE", null);
			}

			Assert.Equal(TokenType.None, tokenCrypt.GetTokenType());
		}
	}
}

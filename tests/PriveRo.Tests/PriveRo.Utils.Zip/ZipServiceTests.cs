using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using PriveRo.Utils.IO;
using PriveRo.Utils.Zip.Microsoft;
using Xunit;

namespace PriveRo.Tests.Zip
{
	public class ZipServiceTests
	{
		/// <summary>
		/// Code-page encodings are unavailable in .NET until this provider is registered.
		/// </summary>
		static ZipServiceTests() => Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

		[Fact]
		public async Task Compress_Decompress_AppendZip_RoundTrip()
		{
			var zip = new ZipService();
			var archive = await zip.Compress(new[] {
				new StreamedFile("document.xml", new MemoryStream(Encoding.UTF8.GetBytes("<a/>"))),
				new StreamedFile("sign.sig", new MemoryStream(new byte[] { 1, 2, 3 })) });
			// Appending a name that already exists replaces that entry. The archive keeps two
			// entries, and sign.sig holds the new content.
			archive = await zip.AppendZip(archive, new StreamedFile("sign.sig", new MemoryStream(new byte[] { 9 })));

			var files = (await zip.Decompress(archive)).ToList();
			Assert.Equal(new[] { "document.xml", "sign.sig" }, files.Select(f => f.Name));
			using var content = new MemoryStream();
			await files[1].ContentStream.CopyToAsync(content);
			Assert.Equal(new byte[] { 9 }, content.ToArray());
		}

		[Fact]
		public async Task CompressDirectory_ThenUnzipFile_RestoresTree()
		{
			string root = Directory.CreateTempSubdirectory().FullName;
			Directory.CreateDirectory(Path.Combine(root, "src", "nested folder"));
			File.WriteAllText(Path.Combine(root, "src", "nested folder", "file 1.txt"), "один");
			File.WriteAllText(Path.Combine(root, "src", "top.txt"), "два");
			// The empty file checks that zero-length entries survive the round trip.
			File.WriteAllText(Path.Combine(root, "src", "empty.txt"), "");

			var zip = new ZipService();
			string zipPath = Path.Combine(root, "a.zip");
			using (var archive = await zip.CompressDirectory(Path.Combine(root, "src")))
			using (var file = File.Create(zipPath))
				await archive.CopyToAsync(file);
			// Архив собран: ни один файл папки не остаётся открытым.
			Assert.DoesNotContain(Directory.GetFiles("/proc/self/fd"), fd => new FileInfo(fd).LinkTarget?.StartsWith(Path.Combine(root, "src")) == true);
			zip.UnzipFile(zipPath, Path.Combine(root, "dst"));

			Assert.Equal("два", File.ReadAllText(Path.Combine(root, "dst", "top.txt")));
			Assert.Equal("один", File.ReadAllText(Path.Combine(root, "dst", "nested folder", "file 1.txt")));
			Assert.True(File.Exists(Path.Combine(root, "dst", "empty.txt")));
			Directory.Delete(root, true);
		}
	}
}

using PriveRo.Utils.IO;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace PriveRo.Utils.Zip
{
	/// <summary>
	/// Сервис упаковки и распаковки zip-архивов
	/// </summary>
	public interface IZipService
	{
		Task<Stream> Compress(StreamedFile file);

		Task<Stream> Compress(IEnumerable<StreamedFile> files);

		Task<IEnumerable<StreamedFile>> Decompress(Stream stream);

		/// <summary>
		/// Returns a new stream; an entry already named like the file has its content replaced.
		/// </summary>
		Task<Stream> AppendZip(Stream zip, StreamedFile file);

		Task<Stream> CompressDirectory(string path);

		void UnzipFile(string source, string destination);
	}
}

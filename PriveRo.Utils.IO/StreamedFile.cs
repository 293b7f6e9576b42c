/*
 * Pairs a name with a content stream it owns and disposes, either opened from disk or supplied,
 * and can copy that stream to a new file.
 */
using System;
using System.IO;
using System.Threading.Tasks;

namespace PriveRo.Utils.IO
{
	public class StreamedFile : IDisposable
	{
		public String Name { get; set; }

		public Stream ContentStream { get; set; }

		public StreamedFile() { }

		public StreamedFile(String name, Stream contentStream)
		{
			Name = name;
			ContentStream = contentStream;
		}

		public StreamedFile(string filePath)
		{
			Name = Path.GetFileName(filePath);
			ContentStream = File.OpenRead(filePath);
		}

		public async Task WriteToFile(string destinationFileName)
		{
			string directory = Path.GetDirectoryName(destinationFileName);
			// Path.GetDirectoryName yields an empty string for a bare file name, so only real
			// parent directories are created.
			if (!string.IsNullOrEmpty(directory))
				Directory.CreateDirectory(directory);
			using (FileStream dest = File.Create(destinationFileName))
			{
				await ContentStream.CopyToAsync(dest);
			}
		}

		public void Dispose()
		{
			// Default-constructed instances have no stream.
			if (ContentStream != null)
				ContentStream.Dispose();
		}
	}
}

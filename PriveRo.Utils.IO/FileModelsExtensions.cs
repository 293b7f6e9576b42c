/*
 * Converts between the stream-backed StreamedFile and the byte-array MemFile by copying through
 * memory.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace PriveRo.Utils.IO
{
	public static class FileModelsExtensions
	{
		[Obsolete]
		public static async Task<MemFile> LoadToMemory(this StreamedFile file)
		{
			using(MemoryStream ms = new MemoryStream())
			{
				// Copies from the stream's current position to its end; the source stream is
				// neither rewound nor disposed.
				await file.ContentStream.CopyToAsync(ms);
				return new MemFile(file.Name, ms.ToArray());
			}
		}

		public static StreamedFile AsStreamedFile(this MemFile file)
		{
			return new StreamedFile(file.FileName, new MemoryStream(file.FileBody));
		}
	}
}

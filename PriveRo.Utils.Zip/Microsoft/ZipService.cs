/*
 * Builds, reads, updates and extracts zip archives, handling files as StreamedFile pairs of a name
 * and a stream. Archives built or updated here are held in a MemoryStream that is rewound before
 * it is returned, so callers read it from the start. The single-file Compress passes its file on
 * to the list version. CompressDirectory opens every file, hands the list to that same routine,
 * then disposes the files. Extraction resolves each entry path against the destination and rejects
 * any path that would land outside it.
 */
using PriveRo.Utils.IO;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System;

namespace PriveRo.Utils.Zip.Microsoft
{
	public class ZipService : IZipService
	{
		public Task<Stream> Compress(StreamedFile file)
		{
			return Compress(new List<StreamedFile> { file });
		}

		public async Task<Stream> Compress(IEnumerable<StreamedFile> files)
		{
			MemoryStream ms = new MemoryStream();
			// Passing leaveOpen true lets disposing the archive write its final data without
			// closing ms; entry names are encoded with code page 866.
			using (ZipArchive zipArchive = new ZipArchive(ms, ZipArchiveMode.Create, true, Encoding.GetEncoding(866)))
				foreach (var doc in files)
				{
					var entry = zipArchive.CreateEntry(doc.Name, CompressionLevel.Fastest);
					using (var entryStream = entry.Open())
					{
						await doc.ContentStream.CopyToAsync(entryStream);
					}
				}
			// The rewind comes after the using block because the archive is complete only once it
			// is disposed.
			ms.Seek(0, SeekOrigin.Begin);
			return ms;
		}

		public Task<IEnumerable<StreamedFile>> Decompress(Stream stream)
		{
			List<StreamedFile> docs = new List<StreamedFile>();
			// The caller's stream stays open; each returned StreamedFile holds the entry's full
			// path and the stream opened for that entry.
			using (ZipArchive zipArchive = new ZipArchive(stream, ZipArchiveMode.Read, true))
				foreach (var entry in zipArchive.Entries)
				{
					var entryStream = entry.Open();
					StreamedFile docWithContent = new StreamedFile(entry.FullName, entryStream);
					docs.Add(docWithContent);
				}
			return Task.FromResult(docs.AsEnumerable());
		}

		public async Task<Stream> AppendZip(Stream zip, StreamedFile file)
		{
			MemoryStream ms = new MemoryStream();
			// Copying starts from the input's current position, so the caller must position it at
			// the start of the archive.
			await zip.CopyToAsync(ms);
			using (ZipArchive zipArchive = new ZipArchive(ms, ZipArchiveMode.Update, true))
			{
				// An exact, case-sensitive match on the full entry path decides whether an entry
				// is replaced or added.
				var entry = zipArchive.Entries.FirstOrDefault(a => a.FullName == file.Name);

				if (entry == null)
					entry = zipArchive.CreateEntry(file.Name);

				using (var entryStream = entry.Open())
				{
					// Truncating first stops the tail of a longer old entry from surviving after
					// the new content.
					entryStream.SetLength(0);
					await file.ContentStream.CopyToAsync(entryStream);
				}
			}
			ms.Seek(0, SeekOrigin.Begin);
			return ms;
		}

		public async Task<Stream> CompressDirectory(string path)
		{
			// Every file under path, in all subfolders, is opened before compressing; the finally
			// disposes them even if Compress throws.
			var files = Directory.GetFiles(path, "*", SearchOption.AllDirectories);
			List<StreamedFile> fs = new List<StreamedFile>();
			foreach (var file in files)
			{
				var name = MakeRelativePath(path, file);
				var stream = File.OpenRead(file);
				fs.Add(new StreamedFile(name, stream));
			}
			try
			{
				return await Compress(fs);
			}
			finally
			{
				fs.ForEach(f => f.Dispose());
			}
		}

		private string MakeRelativePath(string basePath, string innerPath)
		{
			// The trailing separator makes the URI a directory, so "C:\data" and "C:\data\a\b.txt"
			// give "a/b.txt"; unescaping turns %20 back into a space.
			basePath += Path.DirectorySeparatorChar;
			Uri baseUri = new Uri(basePath);
			Uri innerUri = new Uri(innerPath);
			return Uri.UnescapeDataString(baseUri.MakeRelativeUri(innerUri).ToString());
		}

		private static string GetEntryPath(string destination, string entryName)
		{
			string baseDir = Path.GetFullPath(string.IsNullOrEmpty(destination) ? "." : destination);
			string baseTrimmed = baseDir.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
			string basePrefix = baseTrimmed + Path.DirectorySeparatorChar;
			string fullPath = Path.GetFullPath(Path.Combine(basePrefix, entryName));
			// Example: destination "/out" and entry "../x" resolve to "/x", which lacks the
			// "/out/" prefix, so it throws; an entry that resolves to the destination itself is
			// allowed.
			if (!fullPath.StartsWith(basePrefix, StringComparison.OrdinalIgnoreCase)
				&& !string.Equals(fullPath, baseTrimmed, StringComparison.OrdinalIgnoreCase))
				throw new IOException("Extracting zip entry would result in a file outside the specified destination directory: " + entryName);
			return fullPath;
		}

		public void UnzipFile(string source, string destination)
		{
			using (ZipArchive zip = ZipFile.OpenRead(source))
			{
				foreach (ZipArchiveEntry entry in zip.Entries)
				{
					// An empty Name means the full path ends in a separator, so the entry is a
					// directory.
					if (string.IsNullOrEmpty(entry.Name))
					{
						string destfile = GetEntryPath(destination, entry.FullName);
						if (!Directory.Exists(destfile))
						{
							Directory.CreateDirectory(destfile);
						}
					}
					else
					{
						string destfile = GetEntryPath(destination, entry.FullName);
						string destdir = Path.GetDirectoryName(destfile);
						if (!string.IsNullOrEmpty(destdir))
							Directory.CreateDirectory(destdir);
						// Existing files are overwritten, and the parent folder is created first
						// because a file entry may come before its directory entry or have none.
						entry.ExtractToFile(destfile, true);
					}
				}
			}
		}
	}
}

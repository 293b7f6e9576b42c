/*
 * Metadata for a stored file: name, size, hash and creation time under a Guid key assigned in
 * code. The virtual collections are the inverse ends of relationships from abonent logos, person
 * images, package files, signed files, certificates and API sessions. They let EF navigate from
 * one file to each entity that points at it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriveRo.Data.Models.Docflow;
using PriveRo.Data.Models.Identity;

namespace PriveRo.Data.Models.BaseTypes
{
	public class File
	{
		#region Properties

		[Key]
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		public Guid FileGuid { get; set; }

		[Required]
		[MaxLength(300)]
		public string Name { get; set; }

		public long Size { get; set; }

		[Required]
		public string Hash { get; set; }

		public DateTime CreationDate { get; set; }

		public virtual ICollection<Abonent> AsAbonentLogo { get; set; }

		public virtual ICollection<Person> AsPersonImage { get; set; }

		/// <summary>
		/// Pairs this collection with the navigation named File on PackageFile, so EF does not have
		/// to infer which relationship it belongs to.
		/// </summary>
		[InverseProperty("File")]
		public virtual ICollection<PackageFile> AsPackageFile { get; set; }

		public virtual ICollection<SignedFile> AsSignedFile { get; set; }
		public virtual ICollection<Certificate> AsCertificate { get; set; }

		/// <summary>
		/// Как почивший сертификат в сессии отчета через API
		/// </summary>
		public virtual ICollection<DorterioApiSession> AsSessionCertificate { get; set; }

		#endregion

		/// <summary>
		/// Assigns neither FileGuid nor CreationDate. Code that creates a new file should use the
		/// other constructor.
		/// </summary>
		public File()
		{
		}

		/// <summary>
		/// Assigns a new key, since the database does not generate it, and stamps CreationDate with
		/// the current UTC time.
		/// </summary>
		public File(string name, long size, string fileHash)
		{
			FileGuid = Guid.NewGuid();
			CreationDate = DateTime.UtcNow;
			Name = name;
			Size = size;
			Hash = fileHash;
		}
	}
}

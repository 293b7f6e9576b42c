/*
 * Persisted link between a package file and the file holding its signature, with an optional
 * certificate and a UTC creation time. Both constructors assign a fresh key and the current time,
 * since the database does not generate the key.
 */
using PriveRo.Data.Models.Docflow.Templates;
using PriveRo.Data.Models.Identity;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriveRo.Data.Models.BaseTypes;

namespace PriveRo.Data.Models.Docflow
{
    public class SignedFile
    {
        #region ctors

        public SignedFile()
        {
            SignedFileGuid = Guid.NewGuid();
            CreationDate = DateTime.UtcNow;
        }

        /// <summary>
        /// Parameter names differ from the properties: certificateId fills CertificateGuid,
        /// packageFileId fills PackageFileGuid, and signFileGuid fills FileGuid, the signature file
        /// itself.
        /// </summary>
        public SignedFile(Guid? certificateId, Guid packageFileId, Guid signFileGuid)
        {
            SignedFileGuid = Guid.NewGuid();
            CreationDate = DateTime.UtcNow;
            CertificateGuid = certificateId;
            PackageFileGuid = packageFileId;
            FileGuid = signFileGuid;
        }

        #endregion

        #region properties

        [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Guid SignedFileGuid { get; set; }

        /// <summary>
        /// Nullable, so a signature can be stored without a known certificate.
        /// </summary>
        [ForeignKey(nameof(Certificate))]
        public Guid? CertificateGuid { get; set; }

        [ForeignKey(nameof(PackageFile))]
        public Guid PackageFileGuid { get; set; }        

        [ForeignKey(nameof(File))]
        public Guid FileGuid { get; set; }
        public DateTime CreationDate { get; set; }

        #endregion

        #region navigation properties

        public virtual File File { get; set; }
        public virtual PackageFile PackageFile { get; set; }
        public virtual Certificate Certificate { get; set; }

        #endregion
    }
}

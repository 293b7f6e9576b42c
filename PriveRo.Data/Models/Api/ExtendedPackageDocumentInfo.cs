/*
 * Describes one document within a package: its code, whether it is zipped, its content file, its
 * signature files, whether signing is required, a description and an UpdType.
 */
using System.Collections.Generic;
using System.Linq;
using PriveRo.Data.Enums;

using PriveRo.Data.Models.Docflow;
using PriveRo.Utils.IO;

namespace PriveRo.Data.Models.Api
{
    public class ExtendedPackageDocumentInfo
    {
        #region ctors

        public ExtendedPackageDocumentInfo()
        {
        }

        #endregion

        #region properties

        public string DocumentCode { get; set; }

        public bool IsZipped { get; set; }

        public MemFile ContentFile { get; set; }

        /// <summary>
        /// Файл подписи
        /// </summary>
        public MemFile SignFile
        {
            get
            {
                MemFile res = null;

                // A null or empty SignFiles list yields null instead of throwing. Otherwise the
                // first entry is returned, so any further signatures are reachable only through
                // SignFiles.
                if (SignFiles != null && SignFiles.Count > 0)
                {
                    res = SignFiles.First();
                }

                return res;
            }
        }

        public List<MemFile> SignFiles { get; set; }

        public bool IsSignRequired { get; set; }

        public string Description { get; set; }

        public UpdType UpdType { get; set; }

        #endregion
    }
}

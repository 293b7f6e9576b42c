using System;
using System.Collections.Generic;

namespace PriveRo.PlainObject.ViewModel.Document
{
    /// <summary>
    /// SignFileGuid is non-nullable and reads Guid.Empty when unset, unlike FileGuid, which can be
    /// null; ListSignFileGuid holds several signature IDs for packages.
    /// </summary>
    public class PackageFileDto
    {
        /// <summary>
        /// Дата создания
        /// </summary>
        public DateTime? CreationDate { get; set; }

        /// <summary>
        /// Имя пакета
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Id-шник подписи.P7s формате
        /// </summary>
        public Guid SignFileGuid { get; set; }

        /// <summary>
        /// Id-шник файла в XML формата
        /// </summary>
        public Guid? FileGuid { get; set; }

        public ParsingDocument Document { get; set; }

        /// <summary>
        /// Для пакетов
        /// </summary>
        public List<Guid> ListSignFileGuid { get; set; }
    }
}

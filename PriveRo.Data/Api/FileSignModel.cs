using System;

namespace PriveRo.Data.Api
{
    /// <summary>
    /// Модель подписи файла
    /// </summary>
    public class FileSignModel
    {
        /// <summary>
        /// Идентификатор пробразованного файла
        /// </summary>
        public Guid PackageFileGuid { get; set; }

        /// <summary>
        /// Подпись для файла
        /// </summary>
        public string Sign { get; set; }

        /// <summary>
        /// Parameterless constructor kept for serializers that set properties after creation.
        /// </summary>
        public FileSignModel()
        {

        }

        public FileSignModel(Guid packageFileGuid, string sign)
        {
            PackageFileGuid = packageFileGuid;
            // Both values are stored unchecked, so an empty Guid or a null sign passes through.
            Sign = sign;
        }
    }
}

using System;

namespace PriveRo.Data.Api
{
    /// <summary>
    /// Информация о файле для отправки
    /// </summary>
    public class FileModel
    {
        /// <summary>
        /// Идентификатор файла
        /// </summary>
        public Guid FileGuid { get; set; }

        /// <summary>
        /// Содержимое файла
        /// </summary>
        public byte[] Content { get; set; }

        /// <summary>
        /// Parameterless constructor lets serializers create the object and fill the properties
        /// afterwards.
        /// </summary>
        public FileModel()
        {
            
        }

        public FileModel(Guid fileGuid, byte[] content)
        {
            FileGuid = fileGuid;
            // The array reference is stored as given, so later changes to it are visible here.
            Content = content;
        }
    }
}

using System;
using System.Threading.Tasks;
using File = PriveRo.Data.Models.BaseTypes.File;

namespace PriveRo.Data.Repository.Interfaces
{
    /// <summary>
    /// File here is an alias for PriveRo.Data.Models.BaseTypes.File.
    /// </summary>
    public interface IFileRepository
    {
        Task<File> Get(Guid fileGuid);

        /// <summary>
        /// Получить файл по имени файла
        /// </summary>
        /// <param name="fileName">Имя файла</param>
        /// <returns>Объект файла</returns>
        Task<File> Get(string fileName);

        /// <summary>
        /// Returns only the name, not the File object.
        /// </summary>
        Task<string> GetFileName(Guid fileGuid);

        void Add(File file);

        /// <summary>
        /// Renames by guid; Get(string) looks files up by name, so after a rename that lookup finds
        /// the file under its new name.
        /// </summary>
        Task Rename(Guid fileGuid, string newFileName);
    }
}

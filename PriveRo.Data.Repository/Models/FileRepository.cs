/*
 * Looks up, adds and renames stored file records in the Files table through the shared context.
 * Both lookups throw ArgumentNullException when nothing matches, so callers never get null back,
 * and GetFileName inherits that from Get. Add and Rename only change tracked entities, while
 * RenameFile also saves the context at once.
 */
using PriveRo.Data.Models.BaseTypes;
using PriveRo.Utils.Extensions;
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace PriveRo.Data.Repository.Models
{
    public class FileRepository : BaseRepository, Interfaces.IFileRepository
    {
        public FileRepository(PriveRoContext context)
            : base(context)
        {
        }

        public async Task<File> Get(Guid fileGuid)
        {
            // SingleOrDefaultAsync gives null when no row matches, which the check below turns
            // into an exception. It still throws if the identifier appears more than once.
            var file = await _db.Files.SingleOrDefaultAsync(f => f.FileGuid == fileGuid);
            if (file == null)
            {
                throw new ArgumentNullException("fileGuid", $"Не найден файл с идентификатором '{fileGuid}'");
            }
            return file;
        }

        public async Task<string> GetFileName(Guid fileGuid)
        {
            // Throws the same exception as Get when the file is missing.
            var file = await Get(fileGuid);
            return file.Name;
        }

        public async Task<File> Get(string fileName)
        {
            // The name match ignores case because both sides are lowercased, e.g. "Report.XML"
            // finds "report.xml". If several files match, an arbitrary one is returned, since no
            // order is set.
            var file = await _db.Files.FirstOrDefaultAsync(f => f.Name.ToLower() == fileName.ToLower());
            if (file == null)
            {
                throw new ArgumentNullException("fileName", $"Не найден файл с именем '{fileName}'");
            }
            return file;
        }

        public void Add(File file)
        {
            // The file is only tracked; it is saved when the context is next saved.
            _db.Files.Add(file);
        }

        public async Task Rename(Guid fileGuid, string newFileName)
        {
            // SingleAsync throws if the file does not exist; the new name is not saved here.
            var docflowFile = await _db.Files.SingleAsync(file => file.FileGuid == fileGuid);
            docflowFile.Name = newFileName;
        }

        public async Task RenameFile(Guid fileGuid, string newFileName)
        {
            var docflowFile = await _db.Files.SingleAsync(file => file.FileGuid == fileGuid);
            docflowFile.Name = newFileName;
            // Saving here also commits any other pending changes in the same context.
            await _db.SaveChangesAsync();
        }
    }
}

/*
 * Holds an upload of files together with recipient, sender, comment and signing flags, validated
 * by data annotations. CreateImportFileModelFromRequest builds it from a map of form text fields
 * and a map of named streams. It first reads the text fields and parses the sign flag and the
 * linked docflow id. It then reads each stream into memory and appends it through the private
 * AddFile.
 */
using PriveRo.Utils.IO;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Threading.Tasks;
using PriveRo.Data.Attributes;
using PriveRo.Utils.Extensions;

namespace PriveRo.Data.Models.Api.In
{
    public class ImportFileModel
    {
        /// <summary>
        /// Equals 200 × 1024 × 1024 and is passed to the MaxFileSize check on Files.
        /// </summary>
        public const int MaxFileSize = 209715200;

        [MinLength(1, ErrorMessage = "Отсутствуют файлы")]
        [MaxFileSize(MaxFileSize)]
        public List<MemFile> Files { get; set; }

        [Required]
        [MaxLength(43, ErrorMessage = "Максимальная длина идентификатора получателя с префиксом СОС - 43 знака")]
        public string RecipientId { get; set; }

        [MaxLength(43, ErrorMessage = "Максимальная длина идентификатора отправителя с префиксом СОС - 43 знака")]
        public string SenderId { get; set; }

        public Guid? LinkedDocflowId { get; set; }

        public string UnformalDocumentCode { get; set; }

        [MaxLength(2000, ErrorMessage = "Максимальная длина комментария - 2000 знаков")]
        public string Comment { get; set; }

        public SignModel[] Signs { get; set; }

        [Required]
        public bool? IsSignRequired { get; set; }

        public bool SendWithoutSign { get; set; }

        /// <summary>
        /// Creates the list on first use, so Files stays null until a file is added.
        /// </summary>
        private void AddFile(byte[] data, string filename)
        {
            if (this.Files == null)
            {
                this.Files = new List<MemFile>();
            }

            this.Files.Add(new MemFile { FileName = filename, FileBody = data });
        }

        public static async Task<ImportFileModel> CreateImportFileModelFromRequest(IDictionary<string, string> dataCollection, Dictionary<string, Stream> fileCollection)
        {
            var importModel = new ImportFileModel();
            // The indexer throws KeyNotFoundException for a missing key, so RecipientId, Comment,
            // UnformalDocumentCode, IsSignRequired and LinkedDocflowId must all be present; only
            // SenderId goes through TryGetValue and may be absent.
            importModel.RecipientId = dataCollection["RecipientId"];
            importModel.SenderId = dataCollection.TryGetValue("SenderId", out var senderId) ? senderId : null;
            importModel.Comment = dataCollection["Comment"];
            importModel.UnformalDocumentCode = dataCollection["UnformalDocumentCode"];

            var isSignRequiredString = dataCollection["IsSignRequired"];
            bool isSignRequired = false;

            // A null or empty value yields false, and parseable text such as "TRUE" yields its
            // value. Other text, such as "yes", fails the parse and leaves IsSignRequired null.
            if (String.IsNullOrEmpty(isSignRequiredString) || bool.TryParse(isSignRequiredString.ToLower(), out isSignRequired))
            {
                importModel.IsSignRequired = isSignRequired;
            }

            // An empty or malformed id leaves LinkedDocflowId null.
            if (Guid.TryParse(dataCollection["LinkedDocflowId"], out var linkedDocflowId))
            {
                importModel.LinkedDocflowId = linkedDocflowId;
            }

            // Each stream is awaited in turn through GetData, and the dictionary key becomes the
            // file name.
            foreach(var file in fileCollection)
            {
                var fileName = file.Key;
                var fileBody = file.Value;

                importModel.AddFile(await fileBody.GetData(), fileName);
            }

            return importModel;
        }
    }
}

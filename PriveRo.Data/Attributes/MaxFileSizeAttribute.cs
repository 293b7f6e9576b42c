/*
 * Rejects a collection of MemFile objects when any file body is longer than the limit given to the
 * constructor. Values of any other type are not checked and pass.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using PriveRo.Utils.IO;

namespace PriveRo.Data.Attributes
{
    /// <summary>
    /// Проверка на максимальный размер файла
    /// </summary>
    public class MaxFileSizeAttribute : ValidationAttribute
    {
        /// <summary>
        /// Limit compared directly against each FileBody.Length.
        /// </summary>
        private readonly int _maxFileSize;

        /// <summary>
        /// Конструктор класса
        /// </summary>
        /// <param name="maxFileSize">Максимальный размер файла</param>
        public MaxFileSizeAttribute(int maxFileSize)
        {
            _maxFileSize = maxFileSize;
        }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            if (!(value is IEnumerable<MemFile> memFileList))
                return null;
            
            if (memFileList.Any(f => f.FileBody.Length > _maxFileSize))
            {
                // Integer division turns the byte limit into whole megabytes for the message, e.g.
                // 10485760 becomes 10.
                var maxfilesize = _maxFileSize / 1024 / 1024;
                return new ValidationResult(($"Максимальный размер загружаемого файла: {maxfilesize} Мб"));
            }         

            return ValidationResult.Success;
        }
    }
}

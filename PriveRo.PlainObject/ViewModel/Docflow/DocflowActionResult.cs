/*
 * Reports the outcome of one docflow operation: the docflow Guid and name, error messages and any
 * caught exception.
 */
using System;
using System.Collections.Generic;

namespace PriveRo.PlainObject.ViewModel.Docflow
{
    /// <summary>
    /// Результат операции с документооборотом
    /// </summary>
    public class DocflowActionResult
    {
        public Guid DocflowGuid { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Stays null unless a caller assigns a list.
        /// </summary>
        public List<string> Errors { get; set; }
        public Exception Exception { get; set; }
    }
}

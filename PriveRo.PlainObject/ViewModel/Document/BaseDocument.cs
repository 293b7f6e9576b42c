/*
 * Holds a Knd code with its versions; each version computes IsActive.
 */
using System.Collections.Generic;

namespace PriveRo.PlainObject.ViewModel.Document
{
    public class BaseDocument
    {
        public string Knd { get; set; }

        public List<DocumentVersionDto> Versions { get; set; }
    }
}

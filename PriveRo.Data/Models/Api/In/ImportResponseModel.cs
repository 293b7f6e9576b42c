/*
 * Wraps the list of response documents submitted in one import.
 */
using System.Collections.Generic;

namespace PriveRo.Data.Models.Api.In
{
    public class ImportResponseModel
    {
        public List<ResponseDocumentModel> Documents { get; set; }
    }
}

/*
 * Extends DocumentModelBase with an unformal document code whose allowed values are checked by the
 * UnformalCodes attribute.
 */
using PriveRo.Data.Attributes;
using PriveRo.Data.Models.Api;

using System.ComponentModel.DataAnnotations;

namespace PriveRo.Data.Models.Api.In
{
    public class DocumentWithSignsModel : DocumentModelBase
    {
        #region properties
        [UnformalCodes] 
        public string UnformalDocumentCode { get; set; }
        #endregion
    }
}

/*
 * Signature payload with an optional name and a Data string that validation requires to be
 * present.
 */
using System.ComponentModel.DataAnnotations;

namespace PriveRo.Data.Models.Api
{
    public class SignModel
    {
        #region ctors

        public SignModel()
        {
        }

        #endregion

        #region properties

        public string Name { get; set; }

        [Required]
        public string Data { get; set; }

        #endregion
    }
}

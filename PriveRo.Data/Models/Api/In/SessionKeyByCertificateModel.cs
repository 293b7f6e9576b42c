/*
 * Holds a request timestamp and a signature. GetSignData joins a guid, a space and the timestamp
 * formatted as yyyy-MM-dd HH:mm:ss zzz, then base64-encodes the result with Encoding.Default.
 */
using PriveRo.Utils.Extensions;
using System;
using System.ComponentModel.DataAnnotations;
using System.Text;

namespace PriveRo.Data.Models.Api.In
{
    public class SessionKeyByCertificateModel
    {
        [Required]
        public DateTimeOffset RequestDateTime { get; set; }

        [Required]
        public string Sign { get; set; }

        public string GetSignData(Guid guid)
        {
            return $"{guid} {RequestDateTime:yyyy-MM-dd HH:mm:ss zzz}".ToBase64(Encoding.Default);
        }
    }
}

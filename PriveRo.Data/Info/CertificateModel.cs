/*
 * Wraps certificate data as a single string property.
 */
namespace PriveRo.Data.Info
{
    public class CertificateModel
    {
        public string Data { get; set; }
    }
}

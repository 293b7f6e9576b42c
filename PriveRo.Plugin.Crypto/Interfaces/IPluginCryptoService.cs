using System.Threading.Tasks;

namespace PriveRo.Plugin.Crypto.Interfaces
{
    /// <summary>
    /// Подпись данных по запросам сервера
    /// </summary>
    public interface IPluginCryptoService
    {
        /// <summary>
        /// In PluginCryptoService each returns a detached CMS signature made with the certificate
        /// found by SKID.
        /// </summary>
        Task<byte[]> Sign(byte[] data, string skid);

        Task<byte[]> SignGost(byte[] data, string skid);

        Task<byte[]> SignByToken(byte[] data, string skid);
    }
}

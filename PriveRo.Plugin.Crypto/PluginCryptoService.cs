using System;
using System.IO;
using System.Threading.Tasks;
using PriveRo.Plugin.Crypto.Interfaces;

namespace PriveRo.Plugin.Crypto
{
    /// <summary>
    /// Подпись данных по запросам сервера через <see cref="CryptoFacade"/>
    /// </summary>
    public class PluginCryptoService : IPluginCryptoService
    {
        private readonly CryptoFacade _cryptoFacade = new CryptoFacade();

        public Task<byte[]> Sign(byte[] data, string skid)
        {
            return SignData(data, path => _cryptoFacade.SignFile(path, skid));
        }

        /// <summary>
        /// ГОСТ-подпись; вне КриптоПро подписывает собственный ключ сертификата
        /// </summary>
        public Task<byte[]> SignGost(byte[] data, string skid)
        {
            // Takes the same path as Sign: the certificate comes from the personal store by SKID.
            return Sign(data, skid);
        }

        public Task<byte[]> SignByToken(byte[] data, string skid)
        {
            return SignData(data, path => _cryptoFacade.SignFileByToken(path, skid));
        }

        private static async Task<byte[]> SignData(byte[] data, Func<string, Stream> sign)
        {
            // The facade signs by file path, so the data goes to a uniquely named temp file. The
            // finally block deletes it even when signing throws.
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            File.WriteAllBytes(path, data);
            try
            {
                using (var stream = sign(path))
                using (var ms = new MemoryStream())
                {
                    // Copied out before the using block disposes the returned stream.
                    await stream.CopyToAsync(ms);
                    return ms.ToArray();
                }
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}

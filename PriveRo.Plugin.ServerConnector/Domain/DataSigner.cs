namespace PriveRo.Plugin.ServerConnector.Domain
{
    using PriveRo.Plugin.Crypto;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using PriveRo.Plugin.ServerConnector.Clients;
    using PriveRo.Utils.Extensions;
    using System;

    public class DataSigner
    {

        private readonly IUpdateHttpClient _updateHttpClient;
        private BackendHttpClientsContainer _backendHttpClientsContainer;

        public DataSigner(IUpdateHttpClient updateHttpClient, BackendHttpClientsContainer backendHttpClientsContainer)
        {
            _backendHttpClientsContainer = backendHttpClientsContainer;
            _updateHttpClient = updateHttpClient;
        }
        /// <summary>
        /// Signs the server time string as is. The returned object carries both, under data and
        /// sign.
        /// </summary>
        public async Task<object> SignDataForAuth(string skid, bool isTokenCert = false)
        {
            var time = await _updateHttpClient.GetServerTime();
            var signString = SignString(skid, time, isTokenCert);
            return new { data = time, sign = signString };
        }

        /// <summary>
        /// Подписать данные
        /// </summary>
        /// <param name="skid">серийный номер сертификата</param>
        /// <param name="data">данные</param>
        private string SignString(string skid, string data, bool isTokenCert = false)
        {
            //Сохраняем во временную папку файл из буфера
            var tempPath = GetTempPath();
            // Written as UTF-8 without BOM, so the signed bytes are the string's UTF-8 bytes.
            File.WriteAllText(tempPath, data);
            return GetSign(skid, tempPath, isTokenCert);
        }

        /// <summary>
        /// Сгенерировать временный путь для подписи
        /// </summary>
        private static string GetTempPath()
        {
            // A fresh guid name per call, so concurrent signings never share a file.
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        }

        /// <summary>
        /// Получить подпись для файла
        /// </summary>
        /// <param name="skid">серийный номер сертификата</param>
        /// <param name="filePath">путь до файла</param>
        private static string GetSign(string skid, string filePath, bool isTokenCert = false)
        {
            var _cryptoFacade = new CryptoFacade();
            Stream memStream;
            try
            {
                if (isTokenCert)
                {
                    memStream = _cryptoFacade.SignFileByToken(filePath, skid);
                }
                else
                {
                    memStream = _cryptoFacade.SignFile(filePath, skid);
                }
            }
            finally
            {
                // The temp file is removed whether signing succeeds or throws.
                File.Delete(filePath);
            }

            using (memStream)
            {
                // Blocks on the read; the whole signature is returned as base64.
                var result = memStream.GetData().Result.ToBase64();
                return result;
            }
        }

        public string SignBase64String(string skid, string data)
        {
            //Сохраняем во временную папку файл из буфера
            var tempPath = GetTempPath();
            File.WriteAllBytes(tempPath, data.FromBase64());
            return GetSign(skid, tempPath, false);
        }

        public async Task<string> SignFile(string skid, Guid fileGuid)
        {
            var filePath = GetTempPath();
            // Uses the first client that has a session. With several logged-in hosts, the file is
            // fetched from that one only.
            var client = _backendHttpClientsContainer.ClientsList.FirstOrDefault(c => c.Cookie != null);
            if (client == null)
            {
                // Reported as a returned string, not an exception, so callers get it in place of a
                // signature.
                return "Плагин не авторизован";
            }

            var file = await client.GetFile(fileGuid);
            await file.WriteToFile(filePath);
            // GetSign deletes the downloaded temp file.
            return GetSign(skid, filePath);
        }
    }
}

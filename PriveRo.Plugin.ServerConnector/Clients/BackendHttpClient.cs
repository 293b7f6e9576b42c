using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using PriveRo.Data.Api;
using PriveRo.SignService.RemotePlugin.Abstractions;
using PriveRo.Utils.IO;
using Newtonsoft.Json;

namespace PriveRo.Plugin.ServerConnector.Clients
{
    /// <summary>
    /// Client for one backend host. The session is a cookie, set through AttachUser or AddCookie
    /// and held in the handler's CookieContainer, so every request sends it.
    /// </summary>
    public class BackendHttpClient : IBackendHttpClient, IDisposable
    {
        private readonly HttpClient _httpClient;
        private readonly HttpClientHandler _httpClientHandler;
        private readonly CookieContainer _cookieContainer;
        private readonly Uri _baseAddress;

        public string Host { get; }

        /// <summary>
        /// Cookie для выбранного сервера
        /// </summary>
        public string Cookie { get; private set; }

        public BackendHttpClient(string host)
        {
            Host = host.Replace("https://", "");
            Cookie = null;
            // host must be an absolute URI with a scheme, or this throws UriFormatException.
            _baseAddress = new Uri(host);
            _cookieContainer = new CookieContainer();

            _httpClientHandler = new HttpClientHandler { CookieContainer = _cookieContainer };
            _httpClient = new HttpClient(_httpClientHandler) { BaseAddress = _baseAddress };
        }

        /// <summary>
        /// Получить служебные документы для подписи
        /// </summary>
        public async Task<List<SignDocumentModel>> GetServiceDocumentsForSign()
        {
            var files = new List<SignDocumentModel>();
            var requestUri = $"/Documents/GetServiceDocumentsForSign";
            var result = await _httpClient.GetAsync(requestUri).ConfigureAwait(false);
            result.EnsureSuccessStatusCode();
            string resultString = await result.Content.ReadAsStringAsync();
            try
            {
                // A body of "null" deserializes to null rather than throwing.
                files = JsonConvert.DeserializeObject<List<SignDocumentModel>>(resultString);
            }
            catch (JsonException e)
            {
                throw new InvalidOperationException("Сервер вернул некорректный список служебных документов", e);
            }

            return files;
        }

        /// <summary>
        /// Отправить подписи служебных файлов на сервер
        /// </summary>
        public async Task ImportServiceFileSigns(List<FileSignModel> signs)
        {
            var requestUri = $"/Documents/ImportServiceFileSigns";
            var json = JsonConvert.SerializeObject(signs);
            var result = await _httpClient.PostAsync(requestUri, new StringContent(json, Encoding.UTF8, "application/json"));
            result.EnsureSuccessStatusCode();
        }

        public async Task PushSignResult(SignResultEntry signResult)
        {
            var requestUri = $"/Plugin/Signs/Attach";
            var json = JsonConvert.SerializeObject(signResult);
            var result = await _httpClient.PostAsync(requestUri, new StringContent(json, Encoding.UTF8, "application/json"));
            result.EnsureSuccessStatusCode();
        }

        /// <summary>
        /// Получение файла с сервера
        /// </summary>
        /// <param name="fileGuid">Идентификатор файла</param>
        public async Task<StreamedFile> GetFile(Guid fileGuid)
        {
            var requestUri = $"/Files/{fileGuid}";
            var result = await _httpClient.GetAsync(requestUri).ConfigureAwait(false);
            result.EnsureSuccessStatusCode();
            // The response is not disposed here because the returned stream reads from its
            // content. The caller owns the stream.
            var stream = await result.Content.ReadAsStreamAsync();
            return new StreamedFile(fileGuid.ToString(), stream);
        }

        public async Task<bool> AttachUser(Guid socketId, string cookie)
        {
            Cookie = cookie;
            // Default ASP.NET Core Identity cookie name, so the server treats requests as coming
            // from the logged-in user.
            _cookieContainer.Add(_baseAddress, new Cookie(".AspNetCore.Identity.Application", cookie));
            var result = await _httpClient.GetAsync($"/Plugin/Attach/{socketId}");
            result.EnsureSuccessStatusCode();
            string attachmentResult = await result.Content.ReadAsStringAsync();
            // Any body other than "true" or "false" (case-insensitive) leaves success false.
            bool.TryParse(attachmentResult, out bool success);
            return success;
        }

        /// <summary>
        /// Runs synchronously; the returned task is already complete.
        /// </summary>
        public async Task AddCookie(string cookie)
        {
            Cookie = cookie;
            _cookieContainer.Add(_baseAddress, new Cookie(".AspNetCore.Identity.Application", cookie));
        }

        public async Task DetachUser(Guid socketId)
        {
            // The response status is not checked, so a non-success answer does not throw.
            await _httpClient.GetAsync($"/Plugin/Detach/{socketId}");
        }

        public void Dispose()
        {
            // The client first, then the handler it was built on.
            _httpClient.Dispose();
            _httpClientHandler.Dispose();
        }
    }
}

/*
 * Talks to the update server over HttpClient with its own cookie container. It asks which version
 * follows the current one, downloads a plugin package as a stream, and reads the server time as
 * text. Non-success status codes throw from EnsureSuccessStatusCode.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using PriveRo.Utils.IO;
using Newtonsoft.Json;

namespace PriveRo.Plugin.ServerConnector.Clients
{
    public class UpdateHttpClient : IUpdateHttpClient
    {
        private readonly HttpClient        _httpClient;
        private readonly HttpClientHandler _httpClientHandler;
        private readonly CookieContainer   _cookieContainer;
        private readonly Uri               _baseAddress;

        public UpdateHttpClient(BackendHttpClientOptions options)
        {
            _baseAddress       = new Uri(options.UpdateUri);
            _cookieContainer   = new CookieContainer();
            _httpClientHandler = new HttpClientHandler { CookieContainer = _cookieContainer };
            _httpClient        = new HttpClient(_httpClientHandler) { BaseAddress = _baseAddress };
        }

        public async Task<Version> CheckUpdates(Version version)
        {
            using HttpResponseMessage response = await _httpClient.GetAsync($"/Plugin/Updates/{version}");
            response.EnsureSuccessStatusCode();
            string result = await response.Content.ReadAsStringAsync();
            return JsonConvert.DeserializeObject<Version>(result);
        }

        public async Task<StreamedFile> GetPluginPackage(Version version)
        {
            // The response is not disposed here because the returned StreamedFile reads its
            // content stream.
            HttpResponseMessage response = await _httpClient.GetAsync($"/Plugin/{version}");
            response.EnsureSuccessStatusCode();
            Stream result = await response.Content.ReadAsStreamAsync();
            return new StreamedFile($"Plugin.zip", result);
        }

        public async Task<string> GetServerTime()
        {
            HttpResponseMessage response = await _httpClient.GetAsync($"/Plugin/ServerTime");
            response.EnsureSuccessStatusCode();
            // Returned as the raw body text, with no parsing.
            string result = await response.Content.ReadAsStringAsync();
            return result;
        }

        public void Dispose()
        {
            _httpClient.Dispose();
            _httpClientHandler.Dispose();
        }
    }
}

/*
 * Reads HTTP response bodies as JSON with Newtonsoft.Json, turns failed responses into exceptions
 * that carry the body text, and formats requests for logs. Each method reads the content itself,
 * so callers only await the returned task.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace PriveRo.Utils.Extensions
{
    public static class HttpClientExtensions
    {
        public static async Task<T> Deserialize<T>(this HttpResponseMessage response)
        {
            // The whole body is buffered as a string before parsing. An empty body or the JSON
            // literal null gives default(T) instead of throwing.
            string responseAsString = await response.Content.ReadAsStringAsync();
            return JsonConvert.DeserializeObject<T>(responseAsString);
        }

        public static async Task<T> Deserialize<T>(this HttpResponseMessage response, JsonSerializerSettings settings)
        {
            string responseAsString = await response.Content.ReadAsStringAsync();
            return JsonConvert.DeserializeObject<T>(responseAsString, settings);
        }

        public static async Task EnsureSuccess(this HttpResponseMessage response)
        {
            if (response.IsSuccessStatusCode)
            {
                return;
            }
            // A failed response first tries to surface the server's own body text. The
            // InvalidOperationException built here is passed on unchanged.
            try
            {
                var responseString = await response.Content.ReadAsStringAsync();
                throw new InvalidOperationException($"Ошибка при выполнении запроса: {responseString}");
            }
            catch (InvalidOperationException e)
            {
                throw e;
            }
            catch (Exception)
            {
                // This branch runs only when reading the body itself fails. The status check then
                // throws HttpRequestException, so the caller still gets an error, just without the
                // body text.
                response.EnsureSuccessStatusCode();
            }
        }

        public static string GetLogInfo(this HttpRequestMessage request)
        {
            // Authorization values are replaced with *** and only the first value of each header
            // is shown. Content headers live on request.Content, not request.Headers, so they are
            // left out.
            string headers = string.Join("\n", request.Headers.Select(a => $"{a.Key} : {(string.Equals(a.Key, "Authorization", StringComparison.OrdinalIgnoreCase) ? "***" : a.Value.First())}"));
            return $"{request.Method} {request.RequestUri} \n Headers: \n {headers}\n Content: {request.Content} ";
        }
    }
}

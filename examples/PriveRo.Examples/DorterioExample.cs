using System;
using System.Net.Http;
using System.ServiceModel;
using System.Text;
using System.Threading.Tasks;
using PriveRo.Services.Service_References.Dorterio.Authorization;
using PriveRo.Services.Service_References.Dorterio.Crypto;

namespace PriveRo.Examples
{
    /// <summary>
    /// Пример «dorterio &lt;url&gt;»: вход в сервис Dorterio по SMS, затем подпись и её проверка
    /// </summary>
    public static class DorterioExample
    {
        public static async Task<int> RunAsync(string[] args)
        {
            // args[0] is the command name, so the URL is args[1]. A missing URL returns exit code
            // 1.
            if (args.Length < 2)
            {
                Console.WriteLine("usage: PriveRo.Examples dorterio <url>");
                return 1;
            }
            // The trailing slash is trimmed so the service paths below join without a double
            // slash.
            string url = args[1].TrimEnd('/');
            // One guid per run ties together the password request, the SMS mailbox read and the
            // session key request. All three must use it.
            string guid = Guid.NewGuid().ToString();
            // Привязки клиентов по умолчанию требуют https; стенд-ин на этой машине слушает обычный http
            BasicHttpBinding binding = new BasicHttpBinding(url.StartsWith("https:") ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None) { AllowCookies = true };
            // Both clients share one binding, so the security mode chosen from the URL scheme
            // applies to both endpoints.
            AutorizationServiceClient authorization = new AutorizationServiceClient(binding, new EndpointAddress(url + "/api/autorization"));
            CryptoServiceClient crypto = new CryptoServiceClient(binding, new EndpointAddress(url + "/api/crypto"));

            // Вход по SMS: пароль стенд-ин «отправляет» в ящик /sms/{guid}
            await authorization.GetPasswordAsync(new GetPassword { GUID = guid });
            string password;
            using (HttpClient http = new HttpClient())
                password = await http.GetStringAsync(url + "/sms/" + guid);
            string sessionkey = (await authorization.GetSessionkeyBySMSAsync(new GetSessionkeyBySMS { GUID = guid, Password = password }))
                .GetSessionkeyBySMSResponse.Sessionkey;
            Console.WriteLine("session key by SMS: " + sessionkey);

            // Удалённая подпись с ключом сессии и её проверка
            byte[] payload = Encoding.UTF8.GetBytes("PriveRo example document");
            // The session key from the SMS login authorises both the signing and the verification
            // call, and both send the same payload bytes.
            byte[] signature = (await crypto.CreateSignatureAsync(new CreateSignature { Sessionkey = sessionkey, Data = payload }))
                .CreateSignatureResponse.Signature;
            Console.WriteLine("signature: " + signature.Length + " bytes");
            bool valid = (await crypto.VerifySignatureAsync(new VerifySignature { Sessionkey = sessionkey, Data = payload, Signature = signature }))
                .VerifySignatureResponse.Result;
            Console.WriteLine("signature valid: " + valid);

            await authorization.CloseAsync();
            await crypto.CloseAsync();
            return 0;
        }
    }
}

// Стенд-ин аппаратного токена (Rutoken, JaCarta): устройство здесь не воссоздаётся.
// Токен "подключен", если переменная окружения PRIVERO_TOKEN_FOLDER указывает на папку с PFX-файлами
// (сертификаты с ключами, пароль пустой); тип токена - PRIVERO_TOKEN_TYPE (Rutoken2 или JaCerta2, по умолчанию Rutoken2).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

namespace PriveRo.Plugin.Token
{
    public class TokenDevice
    {
        public string Provider { get; private set; }

        public List<X509Certificate2> Certificates { get; private set; }

        /// <summary>
        /// Подключенный токен или null
        /// </summary>
        public static TokenDevice Connected()
        {
            var folder = Environment.GetEnvironmentVariable("PRIVERO_TOKEN_FOLDER");
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
                return null;
            var files = Directory.GetFiles(folder, "*.pfx");
            if (files.Length == 0)
                return null;
            return new TokenDevice
            {
                Provider = Environment.GetEnvironmentVariable("PRIVERO_TOKEN_TYPE") ?? "Rutoken2",
                Certificates = files.Select(f => X509CertificateLoader.LoadPkcs12FromFile(f, null, X509KeyStorageFlags.Exportable)).ToList()
            };
        }
    }
}

using PriveRo.Data.Models;
using System;

namespace PriveRo.Data.Api
{
    /// <summary>
    /// Модель добавления документа в пакет
    /// </summary>
    public class SignDocumentModel
    {
        /// <summary>
        /// Идентификатор учетной записи, от имени которой выполняется распечатка или отправка документа ( токен или сертификат привязанный к пользователю )
        /// </summary>
        public string Skid { get; set; }

        /// <summary>
        /// Идентификатор провайдера
        /// </summary>
        public CryptoProviderOptions? ProviderId { get; set; }

        /// <summary>
        /// Файл
        /// </summary>
        public FileModel PackageFile { get; set; }

        /// <summary>
        /// Parameterless constructor for serializers that fill properties afterwards.
        /// </summary>
        public SignDocumentModel()
        {

        }

        public SignDocumentModel(string skid,
                                 Guid fileGuid,
                                 byte[] content,
                                 CryptoProviderOptions? providerId)
        {
            this.ProviderId = providerId;
            this.Skid = skid;
            // fileGuid and content are wrapped into a new FileModel. A null providerId leaves the
            // provider unspecified.
            this.PackageFile = new FileModel(fileGuid, content);
        }
    }
}

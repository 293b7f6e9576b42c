#region

using System;

#endregion

namespace PriveRo.Data.Models.Identity;

/// <summary>
/// Returned after pass-through authentication. LicenseValidTo is nullable, so callers must handle a
/// missing license end date.
/// </summary>
public class PassThroughAuthentificationResultModel
{
    /// <summary>
    /// Cгенерированный jwt токен.
    /// </summary>
    public string Token { get; set; } = null!;

    /// <summary>
    /// Внешний идентификатор пользователя.
    /// </summary>
    public string ExternalUserId { get; set; } = null!;

    /// <summary>
    /// Идентификатор пользователя владельца сертификата.
    /// </summary>
    public Guid UserId { get; set; }

    /// <summary>
    /// Идентификатор абонента.
    /// </summary>
    public Guid AbonentGuid { get; set; }

    /// <summary>
    /// Дата окончания действия лицензии.
    /// </summary>
    public DateTime? LicenseValidTo { get; set; }
}

namespace PriveRo.Data.Models.Identity;

/// <summary>
/// Data carried through pass-through authentication: the external user id, the invitation token and
/// the redirect target.
/// </summary>
public class PassThroughAuthenticationContext
{
    /// <summary>
    /// Идентификатор пользователя в ЭДО.
    /// </summary>
    public string ExternalUserId { get; set; } = null!;
    /// <summary>
    /// Пригласительный токен.
    /// </summary>
    public string Token { get; set; } = null!;
    
    /// <summary>
    /// Ccылка, по которой необходимо перенаправить пользователя для смены состояния регистрации.
    /// </summary>
    public string RedirectUrl { get; set; } = null!;
}

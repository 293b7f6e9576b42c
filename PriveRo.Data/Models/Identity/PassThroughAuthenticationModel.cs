using Microsoft.AspNetCore.Mvc;

namespace PriveRo.Data.Models.Identity
{
    /// <summary>
    /// Bound from the query string keys etp_user_id, token and redirect_url. Renaming a property
    /// does not change which key it binds to.
    /// </summary>
    public class PassThroughAuthenticationModel
    {
        /// <summary>
        /// Внешнний идентификатор пользователя.
        /// </summary>
        [FromQuery(Name = "etp_user_id")]
        public string ExternalUserId { get; set; } = null!;

        /// <summary>
        /// Jwt токен.
        /// </summary>
        [FromQuery(Name = "token")]
        public string Token { get; set; } = null!;

        /// <summary>
        /// Урл для перекрестной аутентификации.
        /// </summary>
        [FromQuery(Name = "redirect_url")]
        public string RedirectUrl { get; set; } = null!;
    }
}

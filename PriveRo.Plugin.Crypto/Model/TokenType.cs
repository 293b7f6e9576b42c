namespace PriveRo.Plugin.Crypto.Model
{
    /// <summary>
    /// Тип подключенного токена
    /// </summary>
    public enum TokenType
    {
        /// <summary>
        /// Member names must match the device Provider string exactly, because GetTokenType parses
        /// it.
        /// </summary>
        None = 0,
        Rutoken2 = 17,
        JaCerta2 = 18
    }
}

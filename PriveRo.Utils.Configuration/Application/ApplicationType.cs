namespace PriveRo.Utils.Configuration.Application
{
    /// <summary>
    /// Перечислитель типы используемые в QueueClient
    /// </summary>
    public enum ApplicationType
    {
        /// <summary>
        /// По умолчанию\тип не определён
        /// </summary>
        Default = 0,

        /// <summary>
        /// Api приложение
        /// </summary>
        Api,

        /// <summary>
        /// Web приложение
        /// </summary>
        Web
    }
}

namespace PriveRo.Data.Api.Out
{
    /// <summary>
    /// Результат добавления доверенностей
    /// </summary>
    public class PoaAddingResult
    {
        /// <summary>
        /// Составной номер доверенности, однозначно идентифицирующий её:
        /// [Серия]Номер[Дата]_[Представитель]
        /// Пример: СпециальнаяСЕ999999999ДатаВыдачи16_0000000000
        /// </summary>
        public string PoaNumber { get; set; }

        /// <summary>
        /// Признак успешного выполнения
        /// </summary>
        public bool Success { get; set; }

        /// <summary>
        /// Сообщение об ошибке
        /// </summary>
        public string ErrorMessage { get; set; }
    }
}

namespace PriveRo.Data.Api.In
{
    /// <summary>
    /// Краткая информация о доверенности
    /// </summary>
    public class PoaShortInfoModel
    {
        /// <summary>
        /// Составной номер доверенности, однозначно идентифицирующий её
        /// [Серия]Номер[Дата]_[Представитель]
        /// Пример: СпециальнаяСЕ999999999ДатаВыдачи16_0000000000
        /// </summary>
        public string PoaNumber { get; set; }

        /// <summary>
        /// ИНН доверителя
        /// </summary>
        public string PrincipalInn { get; set; }
    }
}

namespace PriveRo.Data.Models.Enums
{
    public enum PoaTransactionStatus
    {
        /// <summary>
        /// Prepare is numbered four, after Failure, even though it comes before Pending in
        /// practice.
        /// </summary>
        Pending = 1, // Ожидает
        Success, // Успех
        Failure, // Ошибка
        Prepare // Подготовка
    }
}

namespace PriveRo.Data.Models.Billing
{
    /// <summary>
    /// Статус покупки
    /// 1 - Ожидает подтверждения
    /// 2 - Активируется
    /// 3 - Активирован
    /// 4 - Удален
    /// 5 - Платеж получен
    /// 6 - Отменен
    /// </summary>
    public enum PurchaseStatusOption
    {
        /// <summary>
        /// The values run from one to six, in the order the summary lists them.
        /// </summary>
        Pending = 1,
        Activation,
        ActivationComplete,
        Deleted,
        PaymentReceived,
        Canceled
    }
}

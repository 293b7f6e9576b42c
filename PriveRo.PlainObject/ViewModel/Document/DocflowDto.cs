namespace PriveRo.PlainObject.ViewModel.Document
{
    /// <summary>
    /// Both parties are identified only by global ID strings, and nulls are not checked here.
    /// </summary>
    public class DocflowDto
    {
        /// <summary>
        /// true - это исходящий документ
        /// </summary>
        public bool IsOutbound { get; set; }

        /// <summary>
        /// Идентификатор получателя в системе
        /// </summary>
        public string RecipientGlobalId { get; set; }

        /// <summary>
        /// Идентификатор отправителя в системе
        /// </summary>
        public string InitiatorGlobalId { get; set; }
    }
}

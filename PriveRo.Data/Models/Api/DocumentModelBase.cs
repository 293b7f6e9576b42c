namespace PriveRo.Data.Models.Api
{
    /// <summary>
    /// Базовая модель документа.
    /// </summary>
    public class DocumentModelBase
    {
    }
}

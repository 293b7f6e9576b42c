namespace PriveRo.PlainObject.ViewModel.Document
{
    /// <summary>
    /// Контейнер для конструктора
    /// </summary>
    public class ConstructingDocument : BaseDocument
    {

    }
}

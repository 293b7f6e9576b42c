namespace PriveRo.PlainObject.ViewModel.Document
{
    /// <summary>
    /// Контейнер для парсинга: выдается с сервера
    /// </summary>
    public class ParsingDocument : BaseDocument
    {

    }
}

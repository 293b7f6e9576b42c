using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace PriveRo.Data.Api.In
{
  /// <summary>
  /// Модель запроса сведений об абонентах и подразделениях
  /// </summary>
  public class RequestAddressBookModel
  {
    /// <summary>
    /// Дата, с которой нужно начать выборку организаций и подразделений.
    /// Опциональные ограничения: отсутствует или начиная с 1999-12-31T00:00:00 UTC.
    /// Если указанная дата раньше, то запрос обрабатывается так, как будто параметр не задан
    /// </summary>
    public string begin { get; set; }

    /// <summary>
    /// Список абонентов, сведения по которым нужно включить в ответ
    /// </summary>
    [Required]
    public List<System.Guid> abonentGuids { get; set; }
  }
}

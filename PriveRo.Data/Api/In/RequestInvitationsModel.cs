using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace PriveRo.Data.Api.In
{
  /// <summary>
  /// Модель запроса об изменениях и входящих запросах на получение изменений в адресной книге
  /// </summary>
  public class RequestInvitationsModel
  {
    /// <summary>
    /// Дата, с которой нужно выбрать изменения и входящие запросы. Если не указан, выборка начинается с даты подключения организации-оператора к Диадок
    /// </summary>
    public string begin { get; set; }

    /// <summary>
    /// Список идентификаторов запросов на получение изменений, которые были получены ранее
    /// </summary>
    [Required]
    public List<string> receivedIds { get; set; }
  }
}

using PriveRo.Data.Attributes;
using PriveRo.Data.Models.Enums;

namespace PriveRo.Data.Api.In
{
  /// <summary>
  /// Модель ответа на запрос о включении в адресную книгу
  /// </summary>
  public class InvitationAnswerModel
  {
    /// <summary>
    /// Идентификатор запроса
    /// </summary>
    public int InvitationId { get; set; }

    /// <summary>
    /// Ответ: true - принятие запроса, false - отклонение запроса
    /// </summary>
    [ValidEnumValue]
    public InvitationAnswerOption Accept { get; set; }
  }
}

using System.Collections.Generic;

namespace PriveRo.Data.Api.In
{
  /// <summary>
  /// Модель ответов на вопросы о включении в адресную книгу
  /// </summary>
  public class InvitationAnswerListModel
  {
    /// <summary>
    /// Ответы на вопросы о включении в адресную книгу
    /// </summary>
    public List<InvitationAnswerModel> answers { get; set; }
  }
}

using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.RegularExpressions;
using PriveRo.Data.Attributes;

namespace PriveRo.Data.Api.In
{
  /// <summary>
  /// Модель запроса на включение в адресную книгу
  /// </summary>
  public class InvitationInviteMembersModel : IValidatableObject
  {
    /// <summary>
    /// GlobalID участника-получателя запроса
    /// </summary>
    public string GlobalId { get; set; }

    /// <summary>
    /// ИНН участника-получателя запроса
    /// </summary>
    [Inn]
    public string Inn { get; set; }

    /// <summary>
    /// КПП участника-получателя запроса
    /// </summary>
    [Kpp]
    public string Kpp { get; set; }

    /// <summary>
    /// Текст приглашения
    /// </summary>
    public string Message { get; set; }

    /// <summary>
    /// Either GlobalId alone, or INN with a KPP only for a 10-character INN. Other INN lengths get
    /// no KPP check here.
    /// </summary>
    public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
    {
      var hasGlobalId = !string.IsNullOrWhiteSpace(GlobalId);
      var hasInn = !string.IsNullOrWhiteSpace(Inn);
      var hasKpp = !string.IsNullOrWhiteSpace(Kpp);

      // Если заполнен GlobalId проверяем что ИНН и КПП отсутствуют
      if (hasGlobalId)
      {
        // Any INN or KPP next to a GlobalId is an error, even if they are valid.
        if (hasInn || hasKpp)
        {
          yield return new ValidationResult($"Указан {nameof(GlobalId)}. {nameof(Inn)} и {nameof(Kpp)} должны отсутствовать.", new[] { nameof(GlobalId) });
        }

        // На этом проверка заканчивается
        yield break;
      }

      // Проверяем что заполнен ИНН
      if (!hasInn)
      {
        yield return new ValidationResult("Отсутствует ИНН или GlobalId.", new[] { nameof(Inn) });
      }
      // ИНН юр. лица (10 симв)
      else if (Inn.Length == Constants.UL_INN_LENGTH)
      {
        // КПП должен быть заполнен
        if (!hasKpp)
        {
          yield return new ValidationResult("Отсутствует КПП для юридического лица.", new[] { nameof(Kpp) });
        }
        // Проверяем формат КПП
        else if (!Regex.IsMatch(Kpp, @"^([0-9]{1}[1-9]{1}|[1-9]{1}[0-9]{1})([0-9]{2})([0-9A-Z]{2})([0-9]{3})$"))
        {
          yield return new ValidationResult("Указанный КПП имеет неверный формат.", new[] { nameof(Kpp) });
        }
      }
      // ИНН индивидуального предпринимателя (12 симв)
      else if (Inn.Length == Constants.IP_INN_LENGTH && hasKpp)
      {
        yield return new ValidationResult("КПП для индивидуального предпринимателя должен отсутствовать.", new[] { nameof(Kpp) });
      }
    }
  }
}

using System;
using System.ComponentModel.DataAnnotations;

namespace PriveRo.Data.Api.In
{
  /// <summary>
  /// Модель запроса адресной книги
  /// </summary>
  public class RequestContractoIdModel
  {
    /// <summary>
    /// ИНН участника-получателя запроса
    /// </summary>
    [Required]
    public string Inn { get; set; }

    /// <summary>
    /// КПП участника-получателя запроса
    /// </summary>
    public string Kpp { get; set; }

    /// <summary>
    /// Продавец услуг Диадок, к которому подключен получатель запроса
    /// </summary>
    public Guid? producrGuid { get; set; }
  }
}

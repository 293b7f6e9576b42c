using System;
using System.ComponentModel.DataAnnotations;
using PriveRo.Data.Attributes;

namespace PriveRo.Data.Api.In
{
  /// <summary>
  /// Модель данных для установки статуса "Прочитан"
  /// </summary>
  public class MarkAsReadModel
  {
    /// <summary>
    /// Идентификаторы ревизий пакетов, для которых устанавливается статус "Прочитан"
    /// </summary>
    [Required]
    public Guid[] PackageGuids { get; set; }
  }
}

using PriveRo.Data.Models;
using System.Collections.Generic;

namespace PriveRo.Data.Api.In
{
  /// <summary>
  /// Модель ответа на запрос об изменениях и входящих запросах на получение изменений в адресной книге
  /// </summary>
  public class ResponseInvitationsModel
  {
    /// <summary>
    /// Сообщение об ошибке, в случае падения метода
    /// </summary>
    public string ErrorMessage { get; set; }

    /// <summary>
    /// Общее количество записей адресной книги
    /// </summary>
    public int TotalCount { get; set; }

    /// <summary>
    /// Список записей адресной книги
    /// </summary>
    public List<AddressBookRecord> Records { get; set; }

    /// <summary>
    /// Идентификатор абонента, которому отправлен запрос об адресной книге
    /// </summary>
    public string ReceiverId { get; set; }

    /// <summary>
    /// Конструктор класса
    /// </summary>
    public ResponseInvitationsModel()
    {
    }

    /// <summary>
    /// Конструктор класса
    /// </summary>
    /// <param name="receiverId">Идентификатор абонента, которому отправлен запрос об адресной книге</param>
    /// <param name="totalCount">Общее количество записей адресной книги</param>
    /// <param name="records">Список записей адресной книги</param>
    public ResponseInvitationsModel(string receiverId, 
                                    int totalCount, 
                                    List<AddressBookRecord> records)
    {
      // ErrorMessage is left null by this constructor and by the two-argument one.
      this.ReceiverId = receiverId;
      this.TotalCount = totalCount;
      // TotalCount is taken as given and is not compared with Records.Count, so it can be a full
      // total while Records holds one page.
      this.Records = records;
    }

    /// <summary>
    /// Конструктор класса
    /// </summary>
    /// <param name="totalCount">Общее количество записей адресной книги</param>
    /// <param name="records">Список записей адресной книги</param>
    public ResponseInvitationsModel(int totalCount, 
                                    List<AddressBookRecord> records)
    {
        // This overload leaves ReceiverId null. Use the three-argument one when the receiver must
        // be reported.
        this.TotalCount = totalCount;
      this.Records = records;
    }
  }
}

using System.Collections.Generic;

namespace PriveRo.Data.Api
{
    /// <summary>
    /// Модель со списком результатов
    /// </summary>
    /// <typeparam name="T">Тип данных в списке</typeparam>
    public class ListResultModel<T>
    {
        /// <summary>
        /// Общее кол-во данных
        /// </summary>
        public int TotalCount { get; set; }
        /// <summary>
        /// Данные
        /// </summary>
        public List<T> Data { get; set; }
        
        /// <summary>
        /// Глоабальные id данных. Модель к которой был выполнен запрос.
        /// </summary>
        public List<string> GlobalIds { get; set; }

        /// <summary>
        /// Возможность менять ФИО
        /// </summary>
        public bool IsFioChangeGranted { get; set; }
        
        /// <summary>
        /// Конструктор класса
        /// </summary>
        public ListResultModel()
        {
            // Starting with an empty list means Data is not null after this constructor, and
            // TotalCount stays 0.
            Data = new List<T>();
        }

        /// <summary>
        /// Конструктор класса
        /// </summary>
        public ListResultModel(int totalCount, List<T> data)
        {
            TotalCount = totalCount;
            // TotalCount need not equal data.Count. For example, it is 100 for a page of 20 items.
            Data = data;
        }

        /// <summary>
        /// Конструктор класса
        /// </summary>
        public ListResultModel(int totalCount, List<T> data, List<string> globalIds)
        {
            TotalCount = totalCount;
            Data = data;
            // Only this overload sets GlobalIds. The others leave it null.
            GlobalIds = globalIds;
        }

        /// <summary>
        /// Конструктор для списка <see cref="PersonClient"/>
        /// с признаком доступности операции редактирования ФИО
        /// </summary>
        public ListResultModel(int totalCount, List<T> data, bool result)
        {
            TotalCount = totalCount;
            Data = data;
            // Only this overload sets IsFioChangeGranted. All the others leave it false.
            IsFioChangeGranted = result;
        }

        /// <summary>
        /// Конструктор класса
        /// </summary>
        public ListResultModel(List<T> data)
        {
            // TotalCount equals data.Count here, which suits an unpaged list. A null list throws
            // NullReferenceException.
            TotalCount = data.Count;
            Data = data;
        }
    }
}

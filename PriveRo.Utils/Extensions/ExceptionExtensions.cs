using System;
using System.Collections.Generic;

namespace PriveRo.Utils.Extensions
{
    public static class ExceptionExtensions
    {
        /// <summary>
        /// Метод расширения для Exception. Восстанавливает всю цепочку описания ошибки: для исключения и каждого InnerException выводятся сообщение, данные и стек вызовов.
        /// </summary>
        /// <param name="e">Исключение.</param>
        /// <returns>Строка с описанием ошибки.</returns>
        public static string GetExceptionDescription(this Exception e)
        {
            // Each exception in the chain is framed by the same separator line, so several
            // descriptions in one log stay apart.
            string exceptionString = @"***************************************************" + Environment.NewLine;
            // Walks from the outer exception inwards and stops at the first null InnerException.
            // Only the first inner exception of an AggregateException is followed.
            for (Exception ex = e; ex != null; ex = ex.InnerException)
            {
                List<string> dataStrings = new List<string>();
                // Data entries go one per line. With no entries, an empty "Data:" line is still
                // written.
                if (ex.Data != null)
                {
                    foreach (var key in ex.Data.Keys)
                    {
                        dataStrings.Add($"{key}: {ex.Data[key]}");
                    }
                }
                exceptionString += $"Message:{ex.Message}{Environment.NewLine}" +
                                   $"Data:{string.Join(Environment.NewLine, dataStrings)}{Environment.NewLine}" +
                                   $"StackTrace:{ex.StackTrace}{Environment.NewLine}";
            }
            exceptionString += @"***************************************************" + Environment.NewLine;
            return exceptionString;
        }
    }
}

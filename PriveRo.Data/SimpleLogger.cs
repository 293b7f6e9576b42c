/*
 * Logger that appends each formatted message as one line to a fixed text file, and creates the
 * file when an instance is built if it is absent.
 */
using System;
using System.IO;
using Microsoft.Extensions.Logging;

namespace PriveRo.Data
{
    public class SimpleLogger : ILogger
    {
        private string filePath = "C:\\sqlLog.txt";

        private string lockObject = "lock";

        public SimpleLogger(string categoryName)
        {
            _categoryName = categoryName;
            // File.Create returns an open stream, so it is disposed at once to release the file
            // for the appends in Log.
            if (!File.Exists(filePath))
                File.Create(filePath).Dispose();
        }

        private readonly string _categoryName;

        public bool IsEnabled(LogLevel logLevel)
        {
            return true;
        }

        /// <summary>
        /// Only the formatter's text reaches the file; the level, event id and category are not
        /// written.
        /// </summary>
        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception,
            Func<TState, Exception, string> formatter)
        {
            lock (lockObject)
            {
                File.AppendAllLines(filePath,
                    new[]
                    {
                        formatter(state, exception)
                    });
            }
        }

        public IDisposable BeginScope<TState>(TState state)
        {
            return null;
        }
    }
}

/*
 * Creates a new SimpleLogger for each requested category; the provider holds nothing, so Dispose
 * has no work.
 */
using Microsoft.Extensions.Logging;

namespace PriveRo.Data
{
    public class SimpleLoggerProvider : ILoggerProvider
    {
        public ILogger CreateLogger(string categoryName)
        {
            return new SimpleLogger(categoryName);
        }

        public void Dispose()
        {
        }
    }
}

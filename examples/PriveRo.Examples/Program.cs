using System;
using System.Threading.Tasks;

namespace PriveRo.Examples
{
    /// <summary>
    /// Пример использования библиотек: первый аргумент выбирает часть
    /// </summary>
    public static class Program
    {
        public static async Task<int> Main(string[] args)
        {
            switch (args.Length > 0 ? args[0] : null)
            {
                case "dorterio":
                    return await DorterioExample.RunAsync(args);
                case "data":
                    return await DataExample.RunAsync(args);
                default:
                    Console.WriteLine("usage: PriveRo.Examples dorterio <url> | data <connection string>");
                    return 1;
            }
        }
    }
}

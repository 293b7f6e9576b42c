namespace PriveRo.Utils.Expression
{
    /// <summary>
    /// Подстановка аргументов в шаблон строки выражения
    /// </summary>
    public static class StringFormatExtension
    {
        /// <summary>
        /// Заменить в шаблоне метки @0, @1, ... значениями аргументов
        /// </summary>
        /// <param name="template">Шаблон, например "@0 @1"</param>
        /// <param name="args">Аргументы</param>
        public static string Format(this string template, params object[] args)
        {
            // Goes from the highest index down so "@10" is replaced before "@1" can eat its
            // prefix. With 11 arguments, the ascending order would turn "@10" into value 1
            // followed by "0".
            for (var i = args.Length - 1; i >= 0; i--)
            {
                // A null argument removes the marker, because Replace with a null value deletes
                // the match.
                template = template.Replace("@" + i, args[i]?.ToString());
            }

            return template;
        }
    }
}

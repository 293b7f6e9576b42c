/*
 * Kinds of imported response, numbered explicitly from 1 to 4.
 */
using PriveRo.Utils.IO;

namespace PriveRo.Data.Api.In
{
    public enum ResponseImportType
    {
        IOP = 1,
        UvedUtoch = 2,
        Anulment = 3,
        AnswerDoc = 4
    }
}

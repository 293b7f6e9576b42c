/*
 * Converts between streams, byte arrays, strings and XML documents in memory. GetData copies
 * whatever remains of a stream and then rewinds it. AsString relies on that order: DefineEncoding
 * first reads the stream through Ude's CharsetDetector and seeks back to the start, then GetData
 * copies the bytes and they are decoded. The XDocument overloads write in code page 1251 with
 * indentation, while the XmlDocument overload leaves the encoding choice to Save.
 */
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using Ude;

namespace PriveRo.Utils.Extensions
{
    /// <summary>
    /// Методы расширений для потоков.
    /// </summary>
    public static class StreamExtensions
    {
        /// <summary>
        /// Метод расширения для потоков. Преобразует поток в массив байтов.
        /// </summary>
        /// <param name="input">Исходный поток.</param>
        /// <returns>Данные из потока в виде массива байтов.</returns>
        public static async Task<byte[]> GetData(this Stream input)
        {
            using (var ms = new MemoryStream())
            {
                // The copy starts at the stream's current position, not at 0. Afterwards a
                // seekable stream is set to 0, not to where it was, so the same stream can be read
                // again.
                await input.CopyToAsync(ms);
                if (input.CanSeek) input.Position = 0;
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Метод расширения для массива байтов. Преобразует массив байтов в поток.
        /// </summary>
        /// <param name="bytes">Массив байтов.</param>
        /// <returns><see cref="Stream"/>.</returns>
        public static Stream AsStream(this byte[] bytes)
        {
            return new MemoryStream(bytes);
        }

        public static Stream AsStream(this XDocument xDocument)
        {
            // The caller owns the returned MemoryStream. XmlWriter.Create does not close its
            // output by default, so the stream stays usable after the writer is disposed.
            var stream = new MemoryStream();
            var settings = new XmlWriterSettings
            {
                Encoding = Encoding.GetEncoding(1251),
                OmitXmlDeclaration = false,
                Indent = true
            };
            using (XmlWriter writer = XmlWriter.Create(stream, settings))
            {
                xDocument.WriteTo(writer);
            }
            // The using block has already disposed the writer, which flushes all XML into the
            // stream. Rewinding lets callers read from the first byte.
            stream.Seek(0, SeekOrigin.Begin);

            return stream;
        }

        public static async Task<byte[]> AsByteArray(this XDocument xDocument)
        {
            // This produces the same bytes as AsStream, including the code page 1251 declaration
            // and the indentation.
            return await xDocument.AsStream().GetData();
        }

        public static Stream AsStream(this XmlDocument xmlDocument)
        {
            var stream = new MemoryStream();
            xmlDocument.Save(stream);
            stream.Seek(0, SeekOrigin.Begin);

            return stream;
        }

        public static Encoding DefineEncoding(this Stream stream)
        {
            Encoding encoding = Encoding.GetEncoding(1251);
            var cdet = new CharsetDetector();
            // Feed reads the stream forward. A position still at 0 afterwards means no bytes were
            // read, so empty input is rejected before any seek. The stream must support Seek.
            cdet.Feed(stream);
            cdet.DataEnd();
            if (stream.Position == 0) throw new InvalidOperationException("Передан пустой файл.");
            stream.Seek(0, SeekOrigin.Begin);
            // When the detector finds no charset, or reports x-mac-cyrillic, the code page 1251
            // default is kept.
            if (cdet.Charset != null && cdet.Charset != "x-mac-cyrillic")
                encoding = Encoding.GetEncoding(cdet.Charset);
            return encoding;
        }
        
        public static async Task<string> AsString(this Stream stream)
        {
            // This call must come first: it leaves the stream at 0, so GetData copies the whole
            // content.
            Encoding encoding = stream.DefineEncoding();
            byte[] data = await stream.GetData();
            return encoding.GetString(data);
        }
    }
}

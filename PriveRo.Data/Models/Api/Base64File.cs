/*
 * A file transfer model that holds a name and content as text. The byte-array constructor converts
 * the bytes with the ToBase64 extension, while the string constructor stores content unchanged.
 */
using PriveRo.Utils.Extensions;
using PriveRo.Utils.IO;
namespace PriveRo.Data.Models.Api
{
    public class Base64File
    {
        public string Name { get; set; }

        public string Content { get; set; }

        public Base64File()
        {
        }

        public Base64File(string name, string content)
        {
            Name = name;
            Content = content;
        }

        public Base64File(string name, byte[] content)
        {
            Name = name;
            Content = content.ToBase64();
        }
    }
}

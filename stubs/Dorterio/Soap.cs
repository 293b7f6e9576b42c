// Stand-in for the outside Dorterio SOAP service: SOAP 1.1 envelopes in and out (namespace "tns", as the 007 clients use).
namespace PriveRo.Stubs.Dorterio
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Xml.Linq;
    using Microsoft.AspNetCore.Http;

    /// <summary>
    /// Отказ операции: уходит клиенту как SOAP Fault
    /// </summary>
    public class SoapFault : Exception
    {
        public SoapFault(string message) : base(message)
        {
        }
    }

    public static class Soap
    {
        public static readonly XNamespace Envelope = "http://schemas.xmlsoap.org/soap/envelope/";
        public static readonly XNamespace Tns = "tns";

        /// <summary>
        /// Читает конверт, вызывает операцию по имени элемента тела и пишет ответ {Op}Response или Fault
        /// </summary>
        public static async Task Handle(HttpContext context, Func<string, XElement, object> operation)
        {
            XDocument request = await XDocument.LoadAsync(context.Request.Body, LoadOptions.None, context.RequestAborted);
            XElement call = request.Root?.Element(Envelope + "Body")?.Elements().FirstOrDefault();
            XElement answer;
            try
            {
                if (call == null || call.Name.Namespace != Tns)
                    throw new SoapFault("No operation in the SOAP body");
                answer = new XElement(Tns + (call.Name.LocalName + "Response"), operation(call.Name.LocalName, call));
            }
            catch (SoapFault fault)
            {
                context.Response.StatusCode = StatusCodes.Status500InternalServerError;
                answer = new XElement(Envelope + "Fault",
                    new XElement("faultcode", "s:Client"),
                    new XElement("faultstring", fault.Message));
            }
            XElement envelope = new XElement(Envelope + "Envelope",
                new XAttribute(XNamespace.Xmlns + "s", Envelope.NamespaceName),
                new XElement(Envelope + "Body", answer));
            context.Response.ContentType = "text/xml; charset=utf-8";
            await context.Response.WriteAsync(envelope.ToString(SaveOptions.DisableFormatting));
        }

        public static string Text(XElement call, string name)
        {
            return (string)call.Element(Tns + name);
        }

        public static byte[] Bytes(XElement call, string name)
        {
            string text = Text(call, name);
            if (string.IsNullOrEmpty(text))
                throw new SoapFault(name + " is missing");
            return Convert.FromBase64String(text);
        }

        /// <summary>
        /// Элемент ответа: байты в base64, логические значения строчными буквами
        /// </summary>
        public static XElement Item(string name, object value)
        {
            return new XElement(Tns + name, value is byte[] bytes ? Convert.ToBase64String(bytes) : value);
        }
    }
}

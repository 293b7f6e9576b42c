/*
 * XML helpers for XmlDocument, XmlNode and XElement: loading from bytes or files with no
 * XmlResolver, removing namespace and schema-location attributes, working out encodings,
 * XmlSerializer round trips, and small edits to nodes and attributes. The file-loading path runs
 * GetXmlReaderFromFilePath or GetStreamFromFilePath, then CutXmlns(byte[]), which parses with
 * FromByteArray, strips attributes by text editing in CutXmlns(string) and CutXmlHeader, reparses
 * through InnerXml, and writes back with ToByteArray using the declared encoding or code page
 * 1251. All methods are static and share no state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Threading.Tasks;
using PriveRo.Utils.Extensions;

namespace PriveRo.Utils.Xml
{
    /// <summary>
    /// Методы расширения для XML.
    /// </summary>
    public static class XmlExtensions
    {
        /// <summary>
        /// Вставляет дочерний элемент первым в узел.
        /// </summary>
        /// <param name="node">Родительский узел.</param>
        /// <param name="child">Вставляемый элемент.</param>
        public static void InsertFirst(this XmlNode node, XmlNode child)
        {
            // A null parent is ignored. For a node with no children, FirstChild is null and
            // InsertBefore appends, so child ends up first either way.
            if (node == null) return;
            node = node.InsertBefore(child, node.FirstChild);
        }


        /// <summary>
        /// path is XPath relative to node. InnerText joins the text of all descendants, and a
        /// missing node or match gives null.
        /// </summary>
        public static string GetNodeValue(XmlNode node, string path)
        {
            if (node == null)
                return null;
            node = node.SelectSingleNode(path);
            if (node == null)
                return null;
            return node.InnerText;
        }

        /// <summary>
        /// Поиск тегa в xml документе по имени.
        /// </summary>
        /// <param name="doc">xml документ</param>
        /// <param name="tagName">имя тега для поиска</param>
        /// <returns>XmlNode</returns>
        public static XmlNode FindNodeByTagName(XmlDocument doc, string tagName)
        {
            // GetElementsByTagName searches the whole document at any depth and returns matches in
            // document order, so this is the first such element.
            XmlNodeList nodes = doc.GetElementsByTagName(tagName);
            if (nodes.Count > 0)
                return nodes[0];
            return null;
        }

        /// <summary>
        /// Получить значение атрибута.
        /// </summary>
        /// <param name="node">XmlNode</param>
        /// <param name="path">xPath указывающий на дочернюю ноду с атрибутом.</param>
        /// <param name="attrName">Имя атрибута.</param>
        /// <returns>Значение аттрибута</returns>
        public static string GetAttrValue(XmlNode node, string path, string attrName)
        {
            if (node == null)
                return null;
            // An empty path means the attribute is read from node itself rather than from a
            // descendant.
            if (!string.IsNullOrEmpty(path))
                node = node.SelectSingleNode(path);
            if (node == null)
                return null;
            if (node.Attributes == null)
                return null;
            XmlAttribute attr = node.Attributes[attrName];
            if (attr == null)
                return null;
            return attr.Value;
        }

        /// <summary>
        /// Получить значение атрибута по имени тега
        /// </summary>
        /// <param name="doc">XmlDocument</param>
        /// <param name="tagName">Имя тега</param>
        /// <param name="attrName">Имя атрибута</param>
        /// <returns>Значение атрибута</returns>
        public static string GetAttrValueByTagName(XmlDocument doc, string tagName, string attrName)
        {
            if (doc == null)
                return null;
            // The lookup is by qualified name over the whole document, and the first element found
            // is used. Elements always have an Attributes collection, so the index below works.
            if (doc.GetElementsByTagName(tagName).Count <= 0)
                return null;
            XmlNode node = doc.GetElementsByTagName(tagName)[0];
            if (node == null)
                return null;
            XmlAttribute attr = node.Attributes[attrName];
            if (attr == null)
                return null;
            return attr.Value;
        }

        /// <summary>
        /// Получить значение тега по его имени.
        /// </summary>
        /// <param name="doc">XmlDocument</param>
        /// <param name="tagName">Имя тега</param>
        /// <returns>Значение тега</returns>
        public static string GetNodeValueByTagName(XmlDocument doc, string tagName)
        {
            if (doc == null)
                return null;
            if (doc.GetElementsByTagName(tagName).Count <= 0)
                return null;
            XmlNode node = doc.GetElementsByTagName(tagName)[0];
            if (node == null)
                return null;
            return node.InnerText;
        }

        /// <summary>
        /// Вытащить массив байтов из документа.
        /// </summary>
        /// <param name="doc">Исходный документ.</param>
        /// <returns>Тело документа.</returns>
        public static byte[] ToByteArray(this XmlDocument doc)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // The encoding comes from the document's XML declaration, or code page 1251 when
                // there is none. Indent reformats whitespace, so output bytes can differ from the
                // loaded ones. The document must have at least one child, because
                // GetXmlEncodingString reads FirstChild.
                XmlWriterSettings settings = new XmlWriterSettings { Indent = true, Encoding = GetXmlEncodingString(doc, Encoding.GetEncoding(1251)) };
                using (XmlWriter writer = XmlWriter.Create(ms, settings))
                {
                    doc.Save(writer);
                }
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Метод возвращает корневой элемент Xml документа.
        /// </summary>
        /// <param name="document">Xml-документ.</param>
        /// <returns>Корневой элемент документа</returns>
        public static XmlNode GetRoot(this XmlDocument document)
        {
            // This checks any child node, not the root element. A document holding only a
            // declaration or comments passes the check and returns null.
            if (document.ChildNodes.Count < 1) throw new Exception("Не удалось обнаружить корневой элемент.");
            return document.DocumentElement;
        }

        public static byte[] CutXmlns(byte[] body)
        {
            // The document is parsed before stripping, so malformed input fails here. Assigning
            // InnerXml reparses the edited text, and ToByteArray re-encodes it using the
            // declaration that is still present.
            XmlDocument document = FromByteArray(body);
            document.InnerXml = CutXmlns(document.InnerXml);
            return ToByteArray(document);
        }

        public static string CutXmlns(string body)
        {
            // Matching is plain substring search. "xmlns" therefore also removes prefixed
            // declarations such as xmlns:xsi, which are gone before the xsi: attributes are
            // handled. A marker inside text content or another value is cut the same way.
            CutXmlHeader(ref body, "xmlns");
            CutXmlHeader(ref body, "xsi:schemaLocation");
            CutXmlHeader(ref body, "xsi:noNamespaceSchemaLocation");
            return body;
        }

        private static string CutXmlHeader(ref string body, string markerName)
        {
            while (body.Contains(markerName))
            {
                // Example: <a xmlns="u" b="1"/> gives xmlnsIndex 3, opening quote 9, closing quote
                // 11, so secondPare is 12. That position is a space, so it becomes 13 and the
                // result is <a b="1"/>. The closing quote must match the opening quote character.
                int xmlnsIndex = body.IndexOf(markerName);
                int firstPare = body.IndexOfAny(new[] { '"', '\'' }, xmlnsIndex);
                int secondPare = body.IndexOf(body[firstPare], firstPare + 1) + 1;
                if (body[secondPare] == ' ') secondPare++;
                // The loop runs until no occurrence of the marker remains. body is updated through
                // ref, so the returned value is the same string.
                body = body.Substring(0, xmlnsIndex) + body.Substring(secondPare);
            }
            return body;
        }

        /// <summary>
        /// Получение XmlReader из строки с файлом.
        /// </summary>
        /// <param name="filePath">Путь к файлу</param>
        /// <returns>XmlReader.</returns>
        public static XmlReader GetXmlReaderFromFilePath(string filePath)
        {
            // The whole file is loaded into memory and stripped of namespace attributes before the
            // reader sees it.
            byte[] body = File.ReadAllBytes(filePath);
            body = CutXmlns(body);
            return GetXmlReaderFromFileBody(body);
        }

        public static Stream GetStreamFromFilePath(string filePath)
        {
            byte[] body = File.ReadAllBytes(filePath);
            body = CutXmlns(body);
            return new MemoryStream(body);
        }

        public static async Task<byte[]> GetBytesFromStream(Stream stream)
        {
            // The buffer is sized from Length, so the stream must report its length. Reading
            // starts at the current position, and with throwOnEndOfStream false a short stream
            // leaves the trailing bytes as zero instead of throwing.
            var bytes = new byte[stream.Length];
            await stream.ReadAtLeastAsync(bytes, bytes.Length, false);
            return bytes;
        }

        /// <summary>
        /// Вернуть XmlReader из массива байтов
        /// </summary>
        /// <param name="fileBody">Тело файла</param>
        /// <returns>XlmReader</returns>
        public static XmlReader GetXmlReaderFromFileBody(byte[] fileBody)
        {
            MemoryStream ms = new MemoryStream();
            ms.Write(fileBody, 0, fileBody.Length);
            ms.Position = 0;
            // CloseInput ties the MemoryStream to the reader: disposing the reader closes the
            // stream, so the caller must dispose the reader.
            return XmlReader.Create(ms, new XmlReaderSettings { CloseInput = true });
        }

        public static XmlDocument FromByteArray(byte[] fileBody)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                ms.Write(fileBody, 0, fileBody.Length);
                ms.Position = 0;
                XmlDocument xDoc = new XmlDocument();
                // With no resolver, Load does not fetch external DTDs or entities the document
                // refers to.
                xDoc.XmlResolver = null;
                xDoc.Load(ms);
                return xDoc;
            }
        }

        public static Encoding GetFileBodyEncoding(byte[] fileBody)
        {
            // The bytes are decoded as UTF-8 only to search the text for the declared encoding.
            return GetFileStringEncoding(Encoding.UTF8.GetString(fileBody));
        }

        public static Encoding GetFileStringEncoding(string s)
        {
            // The text is lowercased and only the exact form encoding="windows-1251" with double
            // quotes is recognised. Single quotes, extra spaces or any other name give UTF-8.
            return s.ToLower().Contains("encoding=\"windows-1251\"") ? Encoding.GetEncoding(1251) : Encoding.UTF8;
        }

        public static Encoding GetXmlEncodingString(XmlDocument doc, Encoding defaultEncoding)
        {
            // Only a declaration that is the first child counts. A missing declaration or an empty
            // encoding attribute falls through to defaultEncoding.
            if (doc.FirstChild.NodeType == XmlNodeType.XmlDeclaration)
            {
                string encoding = ((XmlDeclaration)doc.FirstChild).Encoding;
                if (!string.IsNullOrEmpty(encoding))
                {
                    Encoding enc = Encoding.GetEncoding(encoding);
                    if (enc != null)
                        return enc;
                }
            }

            if (defaultEncoding == null)
                throw new Exception("Не удалось определить кодировку документа.");
            return defaultEncoding;
        }

        /// <summary>
        /// Проверяет на содержание XML.
        /// </summary>
        /// <param name="b">Проверяемый массив байтов.</param>
        /// <returns>True, если массив содержит корректный XML.</returns>
        public static bool IsXml(byte[] b)
        {
            string s = Encoding.UTF8.GetString(b);
            string s1 = Encoding.ASCII.GetString(b).TrimStart('?');

            // The prefix check is a quick filter. The full parse below decides, and any parse
            // error gives false.
            if (s.ToLower().StartsWith("<?xml version") || s1.ToLower().StartsWith("<?xml version"))
            {
                try
                {
                    FromByteArray(b);
                    return true;
                }
                catch
                {
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Удаление поддерева по заданному узлу.
        /// </summary>
        /// <param name="node">Элемент</param>
        /// <param name="nodeName">Имя удаляемого поддерева.</param>
        public static void KillChildNode(XmlNode node, string nodeName)
        {
            // Only direct children are checked, and only the first one with a matching Name is
            // removed. Returning at once also stops the loop from enumerating the collection it
            // just changed.
            if (!node.HasChildNodes) return;
            foreach (XmlNode subnode in node.ChildNodes)
                if (subnode.Name == nodeName)
                {
                    node.RemoveChild(subnode);
                    return;
                }
        }

        /// <summary>
        /// Создает XML-объект (XmlDocument) из массива байтов.
        /// </summary>
        /// <param name="fileBody">Массив байтов.</param>
        /// <returns>XmlDocument.</returns>
        public static XmlDocument GetXml(byte[] fileBody)
        {
            // Unlike FromByteArray, the MemoryStream wraps fileBody directly instead of copying it
            // first.
            using (MemoryStream ms = new MemoryStream(fileBody))
            {
                XmlDocument document = new XmlDocument();
                document.XmlResolver = null;
                document.Load(ms);
                return document;
            }
        }

        /// <summary>
        /// Десериализация XML-объекта в соответствующий тип.
        /// </summary>
        /// <param name="b">Массив байтов с xml.</param>
        /// <param name="tp">Тип сериализации.</param>
        /// <returns>Сериализуемый объект.</returns>
        public static object Deserialize(byte[] b, Type tp)
        {
            // Null or empty input gives null instead of an exception. A new XmlSerializer is
            // created for tp on each call.
            if (b == null || b.Length == 0) return null;
            XmlSerializer xs = new XmlSerializer(tp);
            using (MemoryStream mStream = new MemoryStream(b))
            using (XmlReader rdr = XmlReader.Create(mStream))
            {
                return xs.Deserialize(rdr);
            }
        }

        /// <summary>
        /// Сериализация объекта в XML.
        /// </summary>
        /// <param name="o">Сериализуемый объект.</param>
        /// <param name="extraTypes">Дополнительные типы сериализации (для сложноструктурированных объектов).</param>
        /// <returns>Массив байтов с xml объекта.</returns>
        public static byte[] Serialize(object o, Type[] extraTypes = null)
        {
            // extraTypes lets the serializer handle derived types in polymorphic members. The
            // object is written straight into the MemoryStream, and the bytes are taken before it
            // is disposed.
            XmlSerializer ser = extraTypes == null ? new XmlSerializer(o.GetType()) : new XmlSerializer(o.GetType(), extraTypes);
            using (MemoryStream s = new MemoryStream())
            {
                using (XmlReader.Create(s))
                {
                    ser.Serialize(s, o);
                    return s.ToArray();
                }

            }
        }

        /// <summary>
        /// Создает необходимый элемент XML.
        /// </summary>
        /// <param name="parentNode">Родительский элемент.</param>
        /// <param name="nodeName">Имя создаваемого элемента.</param>
        /// <returns>Созданный элемент XML.</returns>
        public static XmlNode CreateElement(XmlNode parentNode, string nodeName)
        {
            // Passing a null value creates an empty element with no text node.
            return CreateElement(parentNode, nodeName, null);
        }

        /// <summary>
        /// Создает необходимый элемент XML.
        /// </summary>
        /// <param name="parentNode">Родительский элемент.</param>
        /// <param name="nodeName">Имя создаваемого элемента.</param>
        /// <param name="nodeValue">Значение создаваемого элемента.</param>
        /// <returns>Созданный элемент XML.</returns>
        public static XmlNode CreateElement(XmlNode parentNode, string nodeName, string nodeValue)
        {
            // OwnerDocument is null when parentNode is itself the XmlDocument, so the cast
            // supplies the document that creates the element.
            XmlDocument document = parentNode.OwnerDocument;
            if (document == null)
                document = parentNode as XmlDocument;
            XmlNode node = parentNode.AppendChild(document.CreateElement(nodeName));
            if (nodeValue != null)
                node.InnerText = nodeValue;
            return node;
        }

        /// <summary>
        /// Установить значение атрибута.
        /// </summary>
        /// <param name="node">XmlNode</param>
        /// <param name="attrName">Имя атрибута</param>
        /// <param name="attrValue">Значение атрибута</param>
        public static void SetAttr(XmlNode node, string attrName, string attrValue)
        {
            if (node == null) return;
            // An existing attribute keeps its place and only gets a new value; otherwise one is
            // appended. node must be an element that belongs to a document, because the new
            // attribute comes from OwnerDocument.
            if (node.Attributes[attrName] != null)
                node.Attributes[attrName].Value = attrValue;
            else
                node.Attributes.Append(node.OwnerDocument.CreateAttribute(attrName)).Value = attrValue;
        }

        public static void SetElement(XmlNode node, string elementValue)
        {
            if (node == null) return;
            node.InnerText = elementValue;
        }

        public static void Remove(XmlNode node, string path)
        {
            // Only the first XPath match is removed, and it is removed from its own parent, which
            // may sit deeper than node.
            node = node.SelectSingleNode(path);
            if (node == null) return;
            node.ParentNode.RemoveChild(node);
        }

        public static void RemoveNodes(XmlNode node, string path)
        {
            // path is compared to each direct child's Name, not used as XPath. ToArray takes a
            // snapshot first, so removing children does not disturb the loop, and every matching
            // child is removed.
            foreach (XmlNode element in node.ChildNodes.Cast<XmlNode>().ToArray())
            {
                if (element.Name == path) node.RemoveChild(element);
            }
        }

        public static XmlDocument GetXml(string filePath)
        {
            XmlDocument xDoc = new XmlDocument();
            xDoc.XmlResolver = null;
            // The file is opened read-only and closed as soon as Load returns.
            using (FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                xDoc.Load(stream);
            }
            return xDoc;
        }

        public static void RemoveAttr(XmlNode node, string p)
        {
            // A missing attribute is ignored. node must have an Attributes collection, as elements
            // do.
            XmlAttribute attribute = node.Attributes[p];
            if (attribute != null) node.Attributes.Remove(attribute);
        }

        public static void CreateAttribute(this XmlDocument doc, XmlNode node, string attributeName, string attributeValue)
        {
            // The attribute is created by doc, so doc must be the node's owner document. Append
            // replaces any attribute of the same name already on the node.
            XmlAttribute attr = doc.CreateAttribute(attributeName);
            attr.Value = attributeValue;
            node.Attributes.Append(attr);
        }

        /// <summary>
        /// Добавить элемент, если его значение не равно null. В случае, если значение элемента равно null, то ничего не происходит.
        /// </summary>
        /// <param name="xElement">Родительский элемент.</param>
        /// <param name="name">Имя добавляемого элемента.</param>
        /// <param name="content">Значение добавляемого элеммента.</param>
        public static void AddIfNotNull(this XElement xElement, XName name, object content)
        {
            // content can be any value XElement accepts, such as a string, number or nested
            // XElement. Null adds nothing.
            if (content != null)
                xElement.Add(new XElement(name, content));
        }

        /// <summary>
        /// Устанавливает значение элемента XML, если он существует
        /// </summary>
        /// <param name="xElement">Родительский элемент.</param>
        /// <param name="name">Имя добавляемого элемента.</param>
        /// <param name="content">Значение добавляемого элеммента.</param>
        public static void SetRequiredElement(this XElement xElement, XName name, string content)
        {
            // The child element must already exist, since only its Value is replaced. Null content
            // throws instead of clearing the value.
            if (content != null)
                xElement.Element(name).Value = content;
            else
                throw new ArgumentException($"Отсутсвует значение: {name}");
        }

        /// <summary>
        /// Добавить дочерний элемент с указанным именем.
        /// </summary>
        /// <param name="xElement">Родительский</param>
        /// <param name="name">Имя нового элемента</param>
        /// <param name="content">Значение нового элемента</param>
        /// <param name="isRequired">Обязательность значения</param>
        /// <param name="isAttributeNeed">Необходимость добавления атрибута</param>
        /// <param name="attributeName">Имя атрибута</param>
        /// <param name="attributeValue">Значение атрибута</param>
        public static void AddElement(this XElement xElement, XName name, string content, bool isRequired = true, bool isAttributeNeed = false, string attributeName = null, string attributeValue = null)
        {
            // Null content is skipped, or rejected when isRequired, which is the default. An empty
            // string still adds an empty element.
            if (content != null)
            {
                var element = new XElement(name, content);
                if (isAttributeNeed)
                {
                    // AddAttribute is called with its defaults, so an empty or null attributeValue
                    // is left out without an error.
                    AddAttribute(element, attributeName, attributeValue);
                }
                xElement.Add(element);
            }
            else
            {
                if(isRequired)
                throw new ArgumentException(string.Format("Отсутсвует значение: {0}", name));
            }
        }

        public static XElement AddChildElement(this XElement xElement, XName name)
        {
            XElement element = new XElement(name);
            xElement.Add(element);
            return element;
        }

        public static XElement AddAttribute(this XElement xElement, string name, string value, bool addIfNull = false, bool required = false)
        {
            // For null or empty values, addIfNull takes precedence and writes an empty attribute.
            // Otherwise required throws, and if neither flag is set nothing is added. The element
            // is returned so calls can be chained.
            if (value.IsEmpty())
            {
                if (addIfNull) xElement.Add(new XAttribute(name, value ?? string.Empty));
                else if (required) throw new ArgumentException($"Отсутсвует значение: {name}");
            }
            else
            {
                xElement.Add(new XAttribute(name, value));
            }
            return xElement;
        }

        public static string GetElementValue(this XElement xElement, XName name)
        {
            // Returns null when no child has that name. Value joins all descendant text.
            return xElement.Element(name)?.Value;
        }

        public static XmlDocument ToXmlDocument(this XDocument xDocument)
        {
            var xmlDocument = new XmlDocument();
            // The XDocument is fed through a reader into a new XmlDocument, so later edits to one
            // do not affect the other.
            using (var xmlReader = xDocument.CreateReader())
            {
                xmlDocument.Load(xmlReader);
            }
            return xmlDocument;
        }

        public static void CreateAttribute(this XmlNode node, string name, string value)
        {
            // Append replaces an existing attribute with the same name. node must belong to a
            // document through OwnerDocument.
            node.Attributes.Append(node.OwnerDocument.CreateAttribute(name)).Value = value;
        }
    }
}

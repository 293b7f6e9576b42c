using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using PriveRo.Utils.Extensions;
using PriveRo.Utils.Xml;
using Xunit;

namespace PriveRo.Tests.Utils
{
	public class ExtensionsTests
	{
		/// <summary>
		/// Code page 1251 used below needs this provider registered first.
		/// </summary>
		static ExtensionsTests() => Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

		[Fact]
		public void Base64_SkidHexAndBase64_RoundTrip()
		{
			const string hex = "0A1B2C3D4E5F60718293A4B5C6D7E8F901234567";
			string base64 = hex.GetBase64String();
			Assert.Equal(hex, base64.GetByteStringFromBase64String());
			// A string that is not hex comes back as is. Text that is not base64 gives "N/A".
			Assert.Equal("short", "short".GetBase64String());
			Assert.Equal("N/A", "не base64".GetByteStringFromBase64String());
			Assert.Equal("тест", "тест".ToBase64(Encoding.UTF8).FromBase64(Encoding.UTF8));
		}

		[Fact]
		public async Task Stream_AsString_DetectsCyrillicCharset()
		{
			const string text = "Счёт-фактура на поставку товаров, договор поставки и акт сверки взаиморасчётов";
			// The bytes are in code page 1251 with no BOM, so AsString must detect the charset
			// from the bytes alone.
			Stream stream = Encoding.GetEncoding(1251).GetBytes(text).AsStream();
			Assert.Equal(text, await stream.AsString());
			// An empty stream throws instead of returning an empty string.
			await Assert.ThrowsAsync<System.InvalidOperationException>(() => new MemoryStream().AsString());
		}

		[Theory]
		[InlineData("42", 42)]
		[InlineData("x", -1)]
		public void String_ParseInt_FallsBackToDefault(string value, int expected)
		{
			Assert.Equal(expected, value.ParseInt(-1));
			Assert.Null("  ".GetNotEmptyString());
		}

		[Fact]
		public void String_RemoveWordsFromStart_TakesSeparatorLiterally()
		{
			Assert.Equal("b|c", "a|b|c".RemoveWordsFromStart(1, "|"));
			// "|" and "^" are regex metacharacters. The results show the separator is matched
			// literally.
			Assert.Equal("c", "a^b^c".RemoveWordsFromStart(2, "^"));
		}

		[Fact]
		public void Xml_And_Json_Helpers()
		{
			byte[] xml = Encoding.UTF8.GetBytes("<?xml version=\"1.0\"?><Файл xmlns=\"urn:x\"><Документ Номер=\"7\"/></Файл>");
			Assert.True(XmlExtensions.IsXml(xml));
			Assert.False(XmlExtensions.IsXml(Encoding.UTF8.GetBytes("<?xml version=\"1.0\"?><broken>")));
			Assert.DoesNotContain("xmlns", XmlExtensions.CutXmlns("<Файл xmlns=\"urn:x\"><A/></Файл>"));
			Assert.Equal("7", XmlExtensions.GetAttrValueByTagName(XmlExtensions.GetXml(xml), "Документ", "Номер"));

			var json = JObject.Parse("{\"a\":{\"b\":[{\"c\":12}]}}");
			Assert.Equal("12", json.GetValueByPath("a.b[0].c"));
			// A missing path gives an empty string, not null.
			Assert.Equal("", json.GetValueByPath("a.z"));
		}

		[Fact]
		public void Json_GetOrMakeJProperty_ReturnsExistingLeaf()
		{
			var json = JObject.Parse("{\"a\":{\"n\":5,\"l\":[1],\"z\":null}}");
			Assert.Equal(5, (int)json.GetOrMakeJProperty("a.n").Value);
			Assert.Equal(JTokenType.Array, json.GetOrMakeJProperty("a.l").Value.Type);
			Assert.Equal(JTokenType.Null, json.GetOrMakeJProperty("a.z").Value.Type);
			// Missing intermediate objects on the path are created.
			json.GetOrMakeJProperty("a.b.c").Value = "x";
			Assert.Equal("x", json.GetValueByPath("a.b.c"));
		}

		[Fact]
		public void Xml_Root_Xsi_And_NullAttribute()
		{
			XmlDocument doc = XmlExtensions.GetXml(Encoding.UTF8.GetBytes("<?xml version=\"1.0\"?><!--c--><R/>"));
			Assert.Equal("R", doc.GetRoot().Name);
			// A comment after the root is skipped as well.
			Assert.Equal("R", XmlExtensions.GetXml(Encoding.UTF8.GetBytes("<R/><!--c-->")).GetRoot().Name);

			byte[] xsi = Encoding.UTF8.GetBytes("<?xml version=\"1.0\"?><R xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:schemaLocation=\"urn:x r.xsd\"><A/></R>");
			Assert.Equal("R", XmlExtensions.GetXml(XmlExtensions.CutXmlns(xsi)).GetRoot().Name);

			// With addIfNull a null value yields an attribute with an empty value.
			Assert.Equal("", new XElement("E").AddAttribute("n", null, addIfNull: true).Attribute("n").Value);
		}
	}
}

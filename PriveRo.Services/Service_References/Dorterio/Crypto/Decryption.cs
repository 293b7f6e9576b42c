using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Xml.Serialization;

namespace PriveRo.Services.Service_References.Dorterio.Crypto
{
    [GeneratedCode("dotnet-svcutil", "0.3.0.0")]
    [DebuggerStepThrough]
    [XmlType(Namespace = "tns")]
    public class Decryption
    {
        private string sessionkeyField;

        private byte[] encryptedDataField;

        [XmlElement(IsNullable = true, Order = 0)]
        public string Sessionkey
        {
            get
            {
                return this.sessionkeyField;
            }
            set
            {
                this.sessionkeyField = value;
            }
        }

        [XmlElement(DataType = "base64Binary", Order = 1)]
        public byte[] EncryptedData
        {
            get
            {
                return this.encryptedDataField;
            }
            set
            {
                this.encryptedDataField = value;
            }
        }
    }
}

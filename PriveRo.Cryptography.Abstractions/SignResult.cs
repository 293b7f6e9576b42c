/*
 * Pairs signed bytes with a Skid string. Both are settable, and the parameterless constructor
 * leaves both null.
 */
namespace PriveRo.Cryptography.Abstractions {
    public class SignResult {
        public byte[] SignedData { get; set; }

        public string Skid { get; set; }

        public SignResult() { }

        public SignResult(byte[] signedData, string skid) {
            this.SignedData = signedData;
            this.Skid = skid;
        }
    }
}

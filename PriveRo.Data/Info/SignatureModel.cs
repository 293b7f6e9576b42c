/*
 * Carries signed data, its signature, a token, a type and an external user id as plain strings,
 * with no validation attributes.
 */
using System;

namespace PriveRo.Data.Info
{
    public class SignatureModel
    {
        public string Data { get; set; }
        public string Sign { get; set; }
        public string ExternalUserId { get; set; }
        public string Token { get; set; }
        public string Type { get; set; }        
    }
}

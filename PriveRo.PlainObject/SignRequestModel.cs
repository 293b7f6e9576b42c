/*
 * Carries raw bytes, their package file Guid and a Skid value for signing.
 */
using System;

namespace PriveRo.PlainObject
{
    public class SignRequestModel
    {
        public Byte[] Data { get; set; }

        public Guid PackageFileGuid { get; set; }

        public string Skid { get; set; }
        public SignRequestModel()
        {
        }
    }
}

/*
 * Defines the counterparty types a list can be filtered by. Because of the attributes, JSON
 * carries the short string codes, not the numbers.
 */
using PriveRo.Data.Models.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace PriveRo.PlainObject.Models
{
    /// <summary>
    /// With StringEnumConverter, the EnumMember values are read and written, so Person travels as
    /// "fl". Values are 1, 2, 3, then 5 and 6.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ContragentTypesFilterEnum
    {
        [EnumMember(Value ="ul")]
        Juridical = 1,

        [EnumMember(Value = "ip")]
        IndividualEntrepreneur,

        [EnumMember(Value = "fl")]
        Person,

        [EnumMember(Value = "foreign")]
        Foreign = 5,

        [EnumMember(Value = "ne_uch")]
        NeUch = 6,
    }
}

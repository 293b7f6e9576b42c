#region

using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriveRo.Data.Models.Enums;

#endregion

namespace PriveRo.Data.Models.Identity;

/// <summary>
/// Тип документа, удостоверяющего личность.
/// </summary>
public class PassportType
{
    /// <summary>
    /// The key is the enum value itself, supplied by code rather than generated. Name is required,
    /// up to 150 characters.
    /// </summary>
    [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
    public PassportTypeOption PassportTypeId { get; set; }

    [Required, MaxLength(150)]
    public string Name { get; set; }

    public PassportType() { }

    public PassportType(PassportTypeOption passportTypeId, string name)
    {
        PassportTypeId = passportTypeId;
        Name = name;
    }
}

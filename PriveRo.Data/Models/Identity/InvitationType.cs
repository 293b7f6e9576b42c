#region

using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriveRo.Data.Models.Enums;

#endregion

namespace PriveRo.Data.Models.Identity;

/// <summary>
/// Тип приглашения.
/// </summary>
public class InvitationType
{
    /// <summary>
    /// The key is the enum value itself, supplied by code rather than generated. Name is required,
    /// up to 150 characters.
    /// </summary>
    [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
    public InvitationTypeOption TypeId { get; set; }

    [Required, MaxLength(150)]
    public string Name { get; set; }

    public InvitationType() { }

    public InvitationType(InvitationTypeOption typeId, string name)
    {
        TypeId = typeId;
        Name = name;
    }
}

#region

using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriveRo.Data.Models.Enums;

#endregion

namespace PriveRo.Data.Models.Identity;

/// <summary>
/// Состояние приглашения.
/// </summary>
public class InvitationState
{
    /// <summary>
    /// The key is the enum value itself, supplied by code rather than generated. Name is required,
    /// up to 150 characters.
    /// </summary>
    [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
    public InvitationStateOption StateId { get; set; }

    [Required, MaxLength(150)]
    public string Name { get; set; }

    public InvitationState() { }

    public InvitationState(InvitationStateOption stateId, string name)
    {
        StateId = stateId;
        Name = name;
    }
}

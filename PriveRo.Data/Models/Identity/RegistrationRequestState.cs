#region

using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriveRo.Data.Models.Enums;

#endregion

namespace PriveRo.Data.Models.Identity;

/// <summary>
/// Состояние заявления на регистрацию.
/// </summary>
public class RegistrationRequestState
{
    /// <summary>
    /// The key is the enum value itself, supplied by code rather than generated. Name is required
    /// and may hold up to 150 characters.
    /// </summary>
    [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
    public RegistrationRequestStateOption StateId { get; set; }

    [Required, MaxLength(150)]
    public string Name { get; set; }

    public RegistrationRequestState() { }

    public RegistrationRequestState(RegistrationRequestStateOption stateId, string name)
    {
        StateId = stateId;
        Name = name;
    }
}

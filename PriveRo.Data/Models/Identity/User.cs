/*
 * Trackable entity for a login account belonging to a person. It stores the user name, the
 * password hash, the email and delivery flags. Invitations and participant links are reached
 * through its navigation collections. The full constructor generates the key, while the
 * parameterless one leaves it for the caller or the loader.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriveRo.Data.Models.BaseTypes;
using PriveRo.Data.Track;

#endregion

namespace PriveRo.Data.Models.Identity;

public class User : ITrackableDbEntity
{
    public DateTime? CreationDate { get; set; }

    public DateTime? ModificationDate { get; set; }

    [Key]
    [DatabaseGenerated(DatabaseGeneratedOption.None)]
    public Guid UserGuid { get; set; }

    [ForeignKey(nameof(PriveRo.Data.Models.BaseTypes.Person))]
    public Guid PersonGuid { get; set; }

    /// <summary>
    /// The type is nullable, but Required still rejects null during validation. The same applies to
    /// Email.
    /// </summary>
    [Required, MaxLength(100)]
    public string? UserName { get; set; }

    /// <summary>
    /// Limited to 256 characters. The null! initialiser only silences the nullable warning, so the
    /// caller must assign a value.
    /// </summary>
    [Required, MaxLength(256)]
    public string PasswordHash { get; set; } = null!;

    [Required, EmailAddress, MaxLength(120)]
    public string? Email { get; set; }

    public string? TempPassword { get; set; }

    public bool IsNewHash { get; set; }

    public bool SendByEmail { get; set; }

    public virtual Person Person { get; set; }

    public virtual ICollection<Invitation>? Invitations { get; set; }

    public virtual ICollection<Participant>? AsParticipant { get; set; }

    public User() { }

    /// <summary>
    /// Generates UserGuid. TempPassword, IsNewHash and SendByEmail are left at their defaults.
    /// </summary>
    public User(Guid personGuid, string? userName, string passwordHash, string? email)
    {
        UserGuid = Guid.NewGuid();
        PersonGuid = personGuid;
        UserName = userName;
        PasswordHash = passwordHash;
        Email = email;
    }
}

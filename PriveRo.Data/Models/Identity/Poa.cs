/*
 * Entity for a power of attorney between a principal and a representative. Both are identified by
 * an INN of 10 to 12 characters. The record holds a status, a validity period, an optional
 * rejection reason and the empowerment text. The parameterless constructor generates the key. A
 * power of attorney links back to at most one ParticipantPoa.
 */
#region

using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriveRo.Data.Models.Enums;

#endregion

namespace PriveRo.Data.Models.Identity;

public class Poa
{
    [Key]
    [DatabaseGenerated(DatabaseGeneratedOption.None)]
    public Guid PoaGuid { get; set; }

    public string? PoaNumber { get; set; }

    public DateTime CreationDate { get; set; }

    [Required, MaxLength(12), MinLength(10)]
    public string PrincipalInn { get; set; }

    [Required, MaxLength(12), MinLength(10)]
    public string RepresentativeInn { get; set; }

    public string? RejectionReason { get; set; }

    public PoaStatus PoaStatus { get; set; }

    /// <summary>
    /// There is no check in this class that StartDate comes before EndDate.
    /// </summary>
    public DateTime StartDate { get; set; }

    public DateTime EndDate { get; set; }

    public string? Empowerment { get; set; }

    public virtual ParticipantPoa? ParticipantPoa { get; set; }

    public Poa() => PoaGuid = Guid.NewGuid();
}

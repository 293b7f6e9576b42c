/*
 * Join entity linking a participant to a power of attorney, with both keys supplied by the
 * application. IsMain flags the main power of attorney. Unlike ParticipantCertificate, the flag
 * has no explicit initialiser and so starts false.
 */
#region

using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using PriveRo.Data.Track;

#endregion

namespace PriveRo.Data.Models.Identity;

public class ParticipantPoa : ITrackableDbEntity
{
    public DateTime? CreationDate { get; set; }

    public DateTime? ModificationDate { get; set; }

    [ForeignKey(nameof(Participant))]
    [DatabaseGenerated(DatabaseGeneratedOption.None)]
    public Guid ParticipantGuid { get; set; }

    [ForeignKey(nameof(Poa))]
    [DatabaseGenerated(DatabaseGeneratedOption.None)]
    public Guid PoaGuid { get; set; }

    [Description("Главная доверенность")]
    public bool IsMain { get; set; }

    public virtual Participant Participant { get; set; }

    public virtual Poa Poa { get; set; }
}

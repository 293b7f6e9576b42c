/*
 * Entity holding notification settings for one participant. It has separate active flags and
 * last-sent dates for document and certificate notifications. Cooldown starts at 0. Both
 * constructors generate the key, and the second one also binds the participant.
 */
#region

using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

#endregion

namespace PriveRo.Data.Models.Identity;

public class ParticipantNotification
{
    [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
    public Guid ParticipantNotificationGuid { get; set; }

    [ForeignKey(nameof(Participant))]
    public Guid ParticipantGuid { get; set; }

    public int Cooldown { get; set; } = 0;

    public DateTime? LastDocNotificationDate { get; set; }

    public DateTime? LastCertNotificationDate { get; set; }

    public bool ActiveCert { get; set; }

    public bool ActiveDoc { get; set; }

    public virtual Participant Participant { get; set; }

    /// <summary>
    /// Leaves ParticipantGuid unset, so the caller must assign it before saving.
    /// </summary>
    public ParticipantNotification() => ParticipantNotificationGuid = Guid.NewGuid();

    public ParticipantNotification(Guid participantGuid)
    {
        ParticipantNotificationGuid = Guid.NewGuid();
        ParticipantGuid = participantGuid;
    }
}

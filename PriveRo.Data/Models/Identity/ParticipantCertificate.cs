/*
 * Join entity linking a participant to a certificate, with both keys supplied by the application.
 * IsMain marks the participant's main certificate and defaults to false. Nothing in this class
 * limits how many rows for one participant have IsMain set.
 */
#region

using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using PriveRo.Data.Track;

#endregion

namespace PriveRo.Data.Models.Identity;

public class ParticipantCertificate : ITrackableDbEntity
{
    public DateTime? CreationDate { get; set; }

    public DateTime? ModificationDate { get; set; }
    
    [ForeignKey(nameof(Participant))]
    [DatabaseGenerated(DatabaseGeneratedOption.None)]
    public Guid ParticipantGuid { get; set; }

    [ForeignKey(nameof(Certificate))]
    [DatabaseGenerated(DatabaseGeneratedOption.None)]
    public Guid CertificateGuid { get; set; }

    [Description("Основной сертификат")]
    public bool IsMain { get; set; } = false;

    public virtual Participant Participant { get; set; }

    public virtual Certificate Certificate { get; set; }
}

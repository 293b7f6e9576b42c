/*
 * Trackable entity for a participant's registration request within a docflow member. It can
 * reference an uploaded file and a certificate, and it carries a state, a type and an optional
 * message. The key is supplied through the constructor rather than generated. An invitation may
 * point to a request through its own RegistrationRequestGuid, and that invitation is reached here
 * through Invite.
 */
#region

using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriveRo.Data.Track;
using PriveRo.Data.Models.BaseTypes;
using PriveRo.Data.Models.Enums;

#endregion

namespace PriveRo.Data.Models.Identity;

public class RegistrationRequest : ITrackableDbEntity
{
    public DateTime? CreationDate { get; set; }

    public DateTime? ModificationDate { get; set; }

    [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
    public Guid RegistrationRequestGuid { get; set; }

    [ForeignKey(nameof(State))]
    public RegistrationRequestStateOption StateId { get; set; }

    [ForeignKey(nameof(Participant))]
    public Guid ParticipantGuid { get; set; }

    [ForeignKey(nameof(DocflowMember))]
    public Guid DocflowMemberGuid { get; set; }

    [ForeignKey(nameof(File))]
    public Guid? FileGuid { get; set; }

    /// <summary>
    /// nameof on the fully qualified type yields "Certificate". That matches the navigation
    /// property's name, so the foreign key binds to it.
    /// </summary>
    [ForeignKey(nameof(PriveRo.Data.Models.Identity.Certificate))]
    public Guid? CertificateGuid { get; set; }

    public string? Message { get; set; }

    public RegistrationRequestTypeOption Type { get; set; }

    public virtual RegistrationRequestState State { get; set; }

    public virtual PriveRo.Data.Models.Identity.Participant Participant { get; set; }

    public virtual PriveRo.Data.Models.BaseTypes.File? File { get; set; }

    public virtual PriveRo.Data.Models.Identity.Certificate? Certificate { get; set; }

    public virtual PriveRo.Data.Models.Identity.DocflowMember DocflowMember { get; set; }

    /// <summary>
    /// Pairs with Invitation.RegistrationRequest. The foreign key is
    /// Invitation.RegistrationRequestGuid, and no key is stored on this side.
    /// </summary>
    [InverseProperty(nameof(Identity.Invitation.RegistrationRequest))]
    public virtual PriveRo.Data.Models.Identity.Invitation? Invite { get; set; }

    public RegistrationRequest() { }

    /// <summary>
    /// The caller must pass the request's key. Message is not set here and stays null.
    /// </summary>
    public RegistrationRequest(Guid requestGuid, RegistrationRequestStateOption stateId, Guid participantGuid,
        Guid? fileGuid, Guid? certificateGuid, Guid docflowMember, RegistrationRequestTypeOption type)
    {
        RegistrationRequestGuid = requestGuid;
        StateId = stateId;
        ParticipantGuid = participantGuid;
        FileGuid = fileGuid;
        CertificateGuid = certificateGuid;
        DocflowMemberGuid = docflowMember;
        Type = type;
    }
}

/*
 * Entity describing a person acting within a docflow member under a role. It can carry a post, a
 * primary department, a user account and dates for the start, the end and deletion. Besides the
 * single optional Department, it links to many departments through DepartmentParticipant rows. It
 * also links to certificates and powers of attorney through join rows, each of which has an IsMain
 * flag. Both constructors assign a fresh ParticipantGuid, because the database does not generate
 * it.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriveRo.Data.Track;
using PriveRo.Data.Models.Departments;
using PriveRo.Data.Models.Docflow;
using PriveRo.Data.Models.InternalDocflow;
using PriveRo.Data.Models.BaseTypes;
using Person = PriveRo.Data.Models.BaseTypes.Person;

#endregion

namespace PriveRo.Data.Models.Identity;

public class Participant : ITrackableDbEntity
{
    #region Properties

    public DateTime? CreationDate { get; set; }

    public DateTime? ModificationDate { get; set; }

    [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
    public Guid ParticipantGuid { get; set; }

    /// <summary>
    /// Foreign key to the DocflowMember navigation. The name differs from the navigation, so the
    /// attribute is what ties the two together.
    /// </summary>
    [ForeignKey(nameof(DocflowMember))]
    public Guid MemberGuid { get; set; }

    [ForeignKey(nameof(Role))]
    public Guid RoleGuid { get; set; }

    [ForeignKey(nameof(Post))]
    public Guid? PostGuid { get; set; }

    /// <summary>
    /// Optional direct department. This is separate from the Departments collection, which is kept
    /// through DepartmentParticipant join rows.
    /// </summary>
    [ForeignKey(nameof(Department))]
    public Guid? DepartmentGuid { get; set; }

    [ForeignKey(nameof(Person))]
    public Guid PersonGuid { get; set; }

    [ForeignKey(nameof(User))]
    public Guid? UserGuid { get; set; }

    public DateTime? DateStart { get; set; }

    public DateTime? DateOff { get; set; }

    public DateTime? DeletedDate { get; set; }
    
    public DateTime? BitrixRequestDate { get; set; }

    /// <summary>
    /// Starts false for every new instance.
    /// </summary>
    public bool IsAwaitingPoa { get; set; } = false;

    #endregion

    #region Navigation
    
    public virtual ICollection<DepartmentParticipant>? Departments { get; set; }

    public virtual Role Role { get; set; }

    public virtual DocflowMember DocflowMember { get; set; }

    public virtual Post? Post { get; set; }

    public virtual Department? Department { get; set; }

    public virtual Person Person { get; set; }

    public virtual User? User { get; set; }

    /// <summary>
    /// InverseProperty pairs this with ParticipantNotification.Participant. The ParticipantGuid
    /// foreign key lives on the notification side.
    /// </summary>
    [InverseProperty(nameof(ParticipantNotification.Participant))]
    public virtual ParticipantNotification ParticipantNotification { get; set; } = null!;

    /// <summary>
    /// Все Encryptor в конверте.
    /// </summary>
    public virtual ICollection<Package> AsEncryptor { get; set; }

    public virtual ICollection<InternalDocflowRole>? InternalDocflowRoles { get; set; }

    public virtual ICollection<InternalDocflowStep>? InternalDocflowSteps { get; set; }

    public virtual ICollection<InternalDocflowStage>? InternalDocflowStages { get; set; }
    
    public virtual ICollection<RegistrationRequest>? RegistrationRequests { get; set; }

    public virtual ICollection<ParticipantCertificate> Certificates { get; set; }

    public virtual ICollection<ParticipantPoa>? ParticipantPoa { get; set; }

    #endregion

    #region Constructors

    /// <summary>
    /// Only the key is assigned. The person, member and role keys stay at their defaults until the
    /// caller sets them.
    /// </summary>
    public Participant() => ParticipantGuid = Guid.NewGuid();

    /// <summary>
    /// Person, member and role are required. User, post and department are optional and default to
    /// null.
    /// </summary>
    public Participant(Guid personGuid, Guid memberGuid, Guid roleGuid,
        Guid? userGuid = null, Guid? postGuid = null, Guid? departmentGuid = null)
    {
        ParticipantGuid = Guid.NewGuid();
        PersonGuid = personGuid;
        MemberGuid = memberGuid;
        PostGuid = postGuid;
        DepartmentGuid = departmentGuid;
        RoleGuid = roleGuid;
        UserGuid = userGuid;
    }

    #endregion
}

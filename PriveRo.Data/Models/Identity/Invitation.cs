/*
 * Entity holding an invitation that one docflow member sends to an organisation identified by INN
 * and, optionally, KPP. An invitation may later be tied to a recipient member and to a
 * registration request through optional foreign keys. State and type are enum values that double
 * as foreign keys to their lookup tables. All three parameterised constructors chain to the
 * parameterless one, so InitiatorView starts true. Each of them also assigns a fresh key, the New
 * state and a UTC creation time.
 */
#region

using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriveRo.Data.Models.Enums;

#endregion

namespace PriveRo.Data.Models.Identity;

public class Invitation
{
    #region Properties

    /// <summary>
    /// The database does not generate this key. Every parameterised constructor assigns
    /// Guid.NewGuid(), while the parameterless constructor leaves it for the caller or the loader
    /// to set.
    /// </summary>
    [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
    [Description("Идентификатор приглашения")]
    public Guid InvitationGuid { get; set; }

    [ForeignKey("Initiator"), Description("Идентификатор инициатора приглашения")]
    public Guid InitiatorGuid { get; set; }

    [ForeignKey("Recipient"), Description("Идентификатор получателя приглашения")]
    public Guid? RecipientGuid { get; set; }

    [ForeignKey("RegistrationRequest"), Description("Идентификатор заявления")]
    public Guid? RegistrationRequestGuid { get; set; }

    /// <summary>
    /// DefaultValue is only metadata and does not set the property. The constructors assign New
    /// explicitly.
    /// </summary>
    [Required]
    [ForeignKey("State"), Description("Состояние")]
    [DefaultValue(InvitationStateOption.New)]
    public InvitationStateOption StateId { get; set; }

    [Required]
    [ForeignKey("Type"), Description("Тип")]
    public InvitationTypeOption TypeId { get; set; }

    [Description("Токен")]
    public string? Token { get; set; }

    [EmailAddress, MaxLength(150)]
    public string? Email { get; set; }

    [Required, MaxLength(255)]
    public string ShortName { get; set; }

    /// <summary>
    /// Allowed lengths are 10 to 12 characters. When Kpp is present it must be exactly 9
    /// characters.
    /// </summary>
    [Required, MinLength(10), MaxLength(12)]
    public string Inn { get; set; }

    [MinLength(9), MaxLength(9)]
    public string? Kpp { get; set; }

    [MaxLength(50)]
    public string? Surname { get; set; }

    [MaxLength(50)]
    public string? Name { get; set; }

    [MaxLength(50)]
    public string? Patronymic { get; set; }

    [MaxLength(20)]
    public string? Phone { get; set; }

    /// <summary>
    /// Unlike the trackable entities, this date is non-nullable. The parameterised constructors
    /// fill it with DateTime.UtcNow.
    /// </summary>
    public DateTime CreationDate { get; set; }

    public string? Message { get; set; }

    /// <summary>
    /// Set to true by the parameterless constructor, which every other constructor runs first
    /// through this().
    /// </summary>
    public bool InitiatorView { get; set; }

    #endregion

    #region Navigation

    public virtual DocflowMember? Initiator { get; set; }

    public virtual DocflowMember? Recipient { get; set; }

    public virtual RegistrationRequest? RegistrationRequest { get; set; }

    public virtual InvitationState State { get; set; } = null!;

    public virtual InvitationType Type { get; set; } = null!;

    #endregion

    #region Constructors

    public Invitation() { InitiatorView = true; }

    /// <summary>
    /// Builds an invitation without an email or message and fixes the type to EdiAbonent. ShortName
    /// is Required, so a null shortName fails validation.
    /// </summary>
    public Invitation(Guid initiatorGuid, string inn, string? kpp, string? shortName) : this()
    {
        InvitationGuid = Guid.NewGuid();
        InitiatorGuid = initiatorGuid;
        Inn = inn;
        Kpp = kpp;
        ShortName = shortName;
        StateId = InvitationStateOption.New;
        CreationDate = DateTime.UtcNow;
        TypeId = InvitationTypeOption.EdiAbonent;
    }

    /// <summary>
    /// Here the caller chooses the type and supplies an email and a message. Kpp is a non-nullable
    /// parameter in this overload.
    /// </summary>
    public Invitation(Guid initiatorGuid, InvitationTypeOption typeId, string email, string? message, string inn, string kpp, string? shortName) : this()
    {
        InvitationGuid = Guid.NewGuid();
        InitiatorGuid = initiatorGuid;
        Email = email;
        Message = message;
        Inn = inn;
        Kpp = kpp;
        ShortName = shortName;
        StateId = InvitationStateOption.New;
        CreationDate = DateTime.UtcNow;
        TypeId = typeId;
    }

    /// <summary>
    /// Same as the previous overload, but it also records the contact person's name parts and phone
    /// number.
    /// </summary>
    public Invitation(Guid initiatorGuid, InvitationTypeOption typeId, string email, string? message, string inn, string kpp, string? shortName, string? name,
        string? surname, string? patronymic, string? phone) : this()
    {
        InvitationGuid = Guid.NewGuid();
        InitiatorGuid = initiatorGuid;
        Email = email;
        Message = message;
        Inn = inn;
        Kpp = kpp;
        ShortName = shortName;
        StateId = InvitationStateOption.New;
        CreationDate = DateTime.UtcNow;
        TypeId = typeId;
        Name = name;
        Surname = surname;
        Patronymic = patronymic;
        Phone = phone;
    }

    #endregion
}

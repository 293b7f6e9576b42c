/*
 * Trackable entity holding identity-document details. Its key is supplied by the application. The
 * country is referenced by an integer foreign key through the Citizenship navigation. The passport
 * type is an enum that doubles as a foreign key to the PassportType lookup. Series and number are
 * required. Issue date, issuer, department code and birthplace are optional.
 */
#region

using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriveRo.Data.Models.BaseTypes;
using PriveRo.Data.Models.Enums;
using PriveRo.Data.Track;

#endregion

namespace PriveRo.Data.Models.Identity;

public class Passport : ITrackableDbEntity
{
    public DateTime? CreationDate { get; set; }

    public DateTime? ModificationDate { get; set; }
    
    [Key]
    [DatabaseGenerated(DatabaseGeneratedOption.None)]
    public Guid PassportGuid { get; set; }

    /// <summary>
    /// The property name differs from its navigation, Citizenship, so the ForeignKey attribute is
    /// what ties the two together.
    /// </summary>
    [ForeignKey(nameof(Citizenship))]
    public int CountryId { get; set; }

    [ForeignKey(nameof(PassportType))]
    public PassportTypeOption PassportTypeId { get; set; }

    /// <summary>
    /// Required, with at most 26 characters. Number allows at most 25 characters.
    /// </summary>
    [Required, MaxLength(26)]
    public string Series { get; set; }

    [Required, MaxLength(25)]
    public string Number { get; set; }

    public DateTime? Date { get; set; }

    [MaxLength(255)]
    public string? Issuer { get; set; }

    [MaxLength(25)]
    public string? DepartmentCode { get; set; }

    [MaxLength(255)]
    [Description("Место рождения")]
    public string? BirthPlace { get; set; }

    public virtual Country Citizenship { get; set; }

    public virtual PassportType PassportType { get; set; }
}

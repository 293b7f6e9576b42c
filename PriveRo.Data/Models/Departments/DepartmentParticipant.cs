/*
 * Join entity linking a participant to a department through their two GUIDs. Creation and
 * modification timestamps come from the trackable interface. Neither key is generated by the
 * database, so callers must set both before the row is saved.
 */
#region

using System;
using System.ComponentModel.DataAnnotations.Schema;
using PriveRo.Data.Track;
using PriveRo.Data.Models.Identity;

#endregion

namespace PriveRo.Data.Models.Departments;

public class DepartmentParticipant : ITrackableDbEntity
{
    public DateTime? CreationDate { get; set; }

    public DateTime? ModificationDate { get; set; }
    
    [ForeignKey(nameof(Participant))]
    [DatabaseGenerated(DatabaseGeneratedOption.None)]
    public Guid ParticipantGuid { get; set; }

    [ForeignKey(nameof(Department))]
    [DatabaseGenerated(DatabaseGeneratedOption.None)]
    public Guid DepartmentGuid { get; set; }

    public virtual Identity.Participant Participant { get; set; }

    public virtual Identity.Department Department { get; set; }
}

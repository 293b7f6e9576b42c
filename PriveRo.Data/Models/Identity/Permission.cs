/*
 * Join entity granting a right to a role. Together, the role GUID and the RightOption enum
 * identify a permission. Both values are supplied by the application.
 */
#region

using System;
using System.ComponentModel.DataAnnotations.Schema;
using PriveRo.Data.Models.Enums;
using PriveRo.Data.Track;

#endregion

namespace PriveRo.Data.Models.Identity;

public class Permission : ITrackableDbEntity
{
    public DateTime? CreationDate { get; set; }

    public DateTime? ModificationDate { get; set; }

    /// <summary>
    /// Column Order 0 and 1 fix the order of the two key columns, role first and right second.
    /// </summary>
    [Column(Order = 0)]
    [ForeignKey(nameof(Role))]
    [DatabaseGenerated(DatabaseGeneratedOption.None)]
    public Guid RoleGuid { get; set; }

    [Column(Order = 1)]
    [ForeignKey(nameof(Right))]
    [DatabaseGenerated(DatabaseGeneratedOption.None)]
    public RightOption RightId { get; set; }

    public virtual Role Role { get; set; }

    public virtual Right Right { get; set; }

    /// <summary>
    /// Leaves both keys at their defaults for the caller or the loader to fill.
    /// </summary>
    public Permission() { }

    public Permission(Guid roleGuid, RightOption rightId)
    {
        RoleGuid = roleGuid;
        RightId = rightId;
    }
}

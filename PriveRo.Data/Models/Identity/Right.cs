/*
 * Lookup entity naming each right. The key is the RightOption enum value, not a generated number.
 * Roles lists the Permission rows that grant this right.
 */
#region

using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriveRo.Data.Models.Enums;

#endregion

namespace PriveRo.Data.Models.Identity;

public class Right
{
    [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
    public RightOption RightId { get; set; }

    [Required, MaxLength(150)]
    public string Name { get; set; }

    /// <summary>
    /// Holds Permission join rows, not Role objects, despite its name.
    /// </summary>
    public virtual ICollection<Permission> Roles { get; set; }

    public Right() { }

    public Right(RightOption rightId, string name)
    {
        RightId = rightId;
        Name = name;
    }
}

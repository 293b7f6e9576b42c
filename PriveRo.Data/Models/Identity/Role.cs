#region

using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriveRo.Data.Models.Enums;

#endregion

namespace PriveRo.Data.Models.Identity;

/// <summary>
/// Роль участника абонента.
/// </summary>
public class Role
{
    /// <summary>
    /// The key is not database-generated and there is no constructor, so the caller must set
    /// RoleGuid.
    /// </summary>
    [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
    public Guid RoleGuid { get; set; }

    /// <summary>
    /// Abonent.Roles refers to this property as its foreign key.
    /// </summary>
    public Guid AbonentGuid { get; set; }

    [Required, MaxLength(150)]
    public string Name { get; set; }

    public RoleOption Type { get; set; }

    public virtual ICollection<Permission> Rights { get; set; }
}

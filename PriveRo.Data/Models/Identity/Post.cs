#region

using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

#endregion

namespace PriveRo.Data.Models.Identity;

/// <summary>
/// Должность участника.
/// </summary>
public class Post
{
    [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
    public Guid PostGuid { get; set; }

    [Required, MaxLength(Constants.MAX_POST_LENGTH)]
    public string Name { get; set; }

    /// <summary>
    /// Leaves PostGuid as Guid.Empty. Only the name constructor generates a key.
    /// </summary>
    public Post() { }

    public Post(string name)
    {
        PostGuid = Guid.NewGuid();
        Name = name;
    }
}

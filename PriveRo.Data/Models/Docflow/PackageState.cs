/*
 * Lookup entity for package states. The key is the PackageStateOption value itself and is not
 * generated by the database; each row has a required name of up to 40 characters and the packages
 * in that state.
 */
using PriveRo.Data.Models.Docflow;
using PriveRo.Data.Models.Enums;

using System.Collections.Generic;

using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriveRo.Data.Models.Docflow
{
    /// <summary>
    /// Состояние первички
    /// </summary>
    public class PackageState
    {
        /// <summary>
        /// Уникальный идентификатор состояния
        /// </summary>
        [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
        public PackageStateOption StateId { get; set; }

        /// <summary>
        /// Наименование состояния
        /// </summary>
        [Required, MaxLength(40)]
        public string Name { get; set; }

        public virtual ICollection<Package> Packages { get; set; }

        public PackageState()
        {
        }

        /// <summary>
        /// Builds a row that pairs one enum value with its name.
        /// </summary>
        public PackageState(PackageStateOption stateId, string name)
        {
            StateId = stateId;
            Name = name;
        }
    }
}

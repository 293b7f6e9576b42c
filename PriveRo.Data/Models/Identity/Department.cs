using System;
using System.Collections.Generic;
using PriveRo.Data.Track;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriveRo.Data.Models.Identity
{
	/// <summary>
	/// Отдел абонента
	/// </summary>
	public class Department : ITrackableDbEntity
	{
		#region .ctor

		/// <summary>
		/// Инициализирует новый экземпляр класса Department.
		/// </summary>
		/// <param name="organizationGuid">Идентификатор абонента, которому принадлежит отдел.</param>
		/// <param name="name">Имя отдела.</param>
		/// <param name="docflowMemberGuid">Участник СЭД, связанный с этим отделом.</param>
		public Department(Guid organizationGuid, string name, Guid docflowMemberGuid)
		{
			// The key is not database-generated, so a new Guid is assigned here. The parameterless
			// constructor leaves DepartmentGuid empty. PrevDepartmentGuid, IsHead and both dates
			// keep their defaults.
			DepartmentGuid = Guid.NewGuid();
			DocflowMemberGuid = docflowMemberGuid;
			// AbonentGuid is nullable. This constructor always fills it, while the parameterless
			// one leaves it null.
			AbonentGuid = organizationGuid;
			// ShortName is also Required but is not set here, so it must be assigned before saving
			// or validation fails.
			Name = name;
		}

		/// <summary>
		/// Инициализирует новый экземпляр класса Department.
		/// </summary> 
		public Department()
		{
		}

		#endregion

        #region Properties (PUBLIC)

        #region Props

        /// <summary>
        /// Уникальный идентификатор отдела.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        [Key]
        public Guid DepartmentGuid { get; set; }

        /// <summary>
        /// Идентификатор организации (обонента), которой принадлежит отдел.
        /// </summary>
        [ForeignKey("Abonent")]
        public Guid? AbonentGuid { get; set; }

        /// <summary>
        /// Идентификатор участника СЭД, представляющего этот отдел.
        /// </summary>
        [ForeignKey("DocflowMember")]
        public Guid DocflowMemberGuid { get; set; }

        /// <summary>
        /// Идентификатор предыдущего поделения.
        /// </summary>
        [ForeignKey("PreviousDepartment")]
        public Guid? PrevDepartmentGuid { get; set; }

        /// <summary>
        /// Наименование отдела или филиала.
        /// </summary>
        [Required, MaxLength(130)]
        public string Name { get; set; }

        /// <summary>
        /// Сокращенное наименование.
        /// </summary>
        [Required, MaxLength(130)]
        public string ShortName { get; set; }

        /// <summary>
        /// Признак является ли отдел головным в рамках организации абонента.
        /// </summary>
        public bool IsHead { get; set; }

        #endregion

        #region Navigation properties

        /// <summary>
        /// Ссылка на сущность Abonent.
        /// </summary>
        public virtual Abonent Abonent { get; set; }

        /// <summary>
        /// Ссылка на сущность DocflowMember.
        /// </summary>
        public virtual DocflowMember DocflowMember { get; set; }

        /// <summary>
        /// Ссылка на предыдущее подразделение.
        /// </summary>
        public virtual Department PreviousDepartment { get; set; }

        /// <summary>
        /// Ссылка на сущность ChildDepartment.
        /// </summary>
        public virtual ICollection<Department> ChildDepartments { get; set; }

        #endregion

        #endregion

        /// <summary>
        /// Дата создания.
        /// </summary>
        public DateTime? CreationDate { get; set; }

        /// <summary>
        /// Дата изменения.
        /// </summary>
        public DateTime? ModificationDate { get; set; }
    }
}

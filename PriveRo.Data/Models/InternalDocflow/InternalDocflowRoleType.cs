/*
 * Lookup entity that names each role type. It is keyed by the enum value itself rather than a
 * generated number, and it exposes the roles that use it as a collection.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriveRo.Data.Models.Enums.InternalDocflow;

namespace PriveRo.Data.Models.InternalDocflow
{
	public class InternalDocflowRoleType
	{
		[Key]
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		public EdiRoleTypeOption RoleTypeId { get; set; }
		public string Name { get; set; }

		public ICollection<InternalDocflowRole> InternalDocflowRoles { get; set; }
		
		public InternalDocflowRoleType()
		{
		}

		public InternalDocflowRoleType(EdiRoleTypeOption roleTypeId, string name)
		{
			RoleTypeId = roleTypeId;
			Name = name;
		}
	}
}

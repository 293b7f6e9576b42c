/*
 * Read model mapped by name to the ContragentView database object. It lists a contractor with its
 * owner, optional source member, tax identifiers, names, source kind, contractor type and creation
 * date.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriveRo.Data.Models.Enums;

namespace PriveRo.Data.Models.Docflow
{
	[Table("ContragentView")]
	public class ContragentView
	{
		/// <summary>
		/// EF tells rows apart by this key, so it has to be unique across the rows of the view.
		/// </summary>
		[Key]
		public Guid ContractorGuid { get; set; }
		public Guid OwnerGuid { get; set; }
		public Guid? SourceMemberGuid { get; set; }
		public string Inn { get; set; }
		public string Kpp { get; set; }
		public string ShortName { get; set; }
		public string OperatorName { get; set; }
		public string GlobalId { get; set; }
		public EditorContractorSourceOption SourceType { get; set; }
		public EntityTypeOption ContractorType { get; set; }
		public DateTime CreationDate { get; set; }
	}
}

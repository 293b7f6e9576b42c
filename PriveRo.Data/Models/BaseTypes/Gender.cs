using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriveRo.Data.Models.Enums;

namespace PriveRo.Data.Models.BaseTypes
{
	/// <summary>
	/// Пол.
	/// </summary>
	public class Gender
	{
		/// <summary>
		/// The key is the enum value itself, so rows must match the GenderOption values.
		/// </summary>
		[Key]
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		public GenderOption GenderId { get; set; }

		[Required]
		[MaxLength(100)]
		public string Name { get; set; }

		public Gender()
		{
		}

		public Gender(GenderOption genderId, string name)
		{
			GenderId = genderId;
			Name = name;
		}
	}
}

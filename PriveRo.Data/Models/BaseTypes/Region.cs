using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriveRo.Data.Models.BaseTypes
{
	/// <summary>
	/// Регион (субъект РФ).
	/// </summary>
	public class Region
	{
		/// <summary>
		/// The id is supplied by the caller, not generated. Code and Okato are limited to 2
		/// characters and are optional.
		/// </summary>
		[Key]
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		public int RegionId { get; set; }

		[Required]
		[MaxLength(255)]
		public string Name { get; set; }

		[MaxLength(2)]
		public string Code { get; set; }

		[MaxLength(2)]
		public string Okato { get; set; }

		public Region()
		{
		}

		public Region(int regionId, string name, string code, string okato)
		{
			RegionId = regionId;
			Name = name;
			Code = code;
			Okato = okato;
		}
	}
}

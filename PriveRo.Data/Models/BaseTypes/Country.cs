/*
 * Country reference row whose numeric key is supplied in code rather than generated, with short
 * and full names and two- and three-letter codes.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriveRo.Data.Models.BaseTypes
{
	public class Country
	{
		[Key]
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		public int CountryId { get; set; }

		[Required]
		[MaxLength(255)]
		public string ShortName { get; set; }

		[MaxLength(255)]
		public string FullName { get; set; }

		[MaxLength(2)]
		public string LetterCode2 { get; set; }

		[MaxLength(3)]
		public string LetterCode3 { get; set; }

		/// <summary>
		/// Computed from CountryId and not stored; it is padded to at least three digits, so 4
		/// becomes "004" and 643 stays "643".
		/// </summary>
		[NotMapped]
		public string DigitCode
		{
			get { return CountryId.ToString("D3"); }
		}
	}
}

/*
 * Carries tobacco marking code strings paired with one docflow identifier.
 */
using System;

namespace PriveRo.Data.Api.In
{
	public class TobaccoModel
	{
		public string[] TobaccoMarkingCode { get; set; }
		public Guid DocflowGuid { get; set; }
	}
}

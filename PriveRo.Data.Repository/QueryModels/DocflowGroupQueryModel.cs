/*
 * Holds a Docflow and a DocflowGroup together as one query result.
 */
using PriveRo.Data.Models.Docflow;

namespace PriveRo.Data.Repository.QueryModels
{
	public class DocflowGroupQueryModel
	{
		public Docflow Docflow { get; set; }
		public DocflowGroup Group { get; set; }
	}
}

/*
 * Pairs an array of participant identifiers with an array of docflow identifiers.
 */
using System;

namespace PriveRo.Data.Models.InternalDocflow
{
	public class DocflowWatchersModel
	{
		public Guid[] ParticipantGuids { get; set; }
		public Guid[] DocflowGuids { get; set; }
	}
}

/*
 * Fetches ResponsibleParticipant rows for one owner and one contractor from the shared context.
 */
using PriveRo.Data.Models.Identity;
using PriveRo.Data.Repository.Interfaces;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PriveRo.Data.Repository.Models
{
	public class ResponsibleRepository : BaseRepository, IResponsibleRepository, IBaseRepository
	{
		public ResponsibleRepository(PriveRoContext context) : base(context)
		{
		}

		public async Task<List<ResponsibleParticipant>> GetAllResponsible(Guid ownerGuid, Guid sourceMemberGuid)
		{
			// sourceMemberGuid is compared with ContractorGuid. An empty list comes back when
			// nothing matches.
			var responsibleParticipants = await _db.ResponsibleParticipants
												   .Where(r => r.ContractorGuid == sourceMemberGuid
														   && r.OwnerGuid == ownerGuid)
												   .ToListAsync();
			return responsibleParticipants;
		}
	}
}

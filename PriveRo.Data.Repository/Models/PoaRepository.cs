/*
 * Queries Poa records in the shared _db context by number, principal INN, representative INN, guid
 * or linked participant. AddAsync, Add and Remove only stage changes that take effect on the next
 * save.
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
	public class PoaRepository: BaseRepository, IPoaRepository
	{
		public PoaRepository(PriveRoContext context) : base(context) { }

		public async Task<Poa> GetPoaByNumberAndPrincipalInn(string poaNumber, string principalInn)
		{
			// SingleOrDefaultAsync returns null when nothing matches and throws if more than one
			// Poa shares this number and principal INN, so that pair is expected to be unique.
			return await _db.Poa.SingleOrDefaultAsync(x => (x.PoaNumber == poaNumber && x.PrincipalInn == principalInn));
		}

		public async Task<List<Poa>> GetPoaListByRepresentativeInn(string inn)
		{
			return await _db.Poa.Where(x => x.RepresentativeInn == inn).ToListAsync();
		}

		public async Task<Poa> Get(Guid poaGuid)
		{
			return await _db.Poa.SingleOrDefaultAsync(x => x.PoaGuid == poaGuid);
		}

		public async Task<Poa> Get(string poaNumber)
		{
			// Matches on number alone, so it throws if two principals hold a Poa with the same
			// number.
			return await _db.Poa.SingleOrDefaultAsync(x => x.PoaNumber == poaNumber);
		}

		public async Task<Poa> GetByParticipantGuid(Guid participantGuid)
		{
			// Only a participant link marked IsMain counts here. The overload below drops that
			// condition and matches on the Poa number instead.
			var poa = await _db.Poa
							   .Include(x => x.ParticipantPoa)
							   .Where(x => x.ParticipantPoa.ParticipantGuid == participantGuid && x.ParticipantPoa.IsMain == true)
							   .FirstOrDefaultAsync();

			return poa;
		}

		public async Task<Poa> GetByParticipantGuid(Guid participantGuid, string poaNumber)
		{
			var poa = await _db.Poa
							   .Include(x => x.ParticipantPoa)
							   .Where(x => x.ParticipantPoa.ParticipantGuid == participantGuid && x.PoaNumber == poaNumber)
							   .FirstOrDefaultAsync();

			return poa;
		}

		public async Task<bool> CheckPoaExistence(string PoaNumber)
		{
			// Checks the number across all principals, unlike GetPoaByNumberAndPrincipalInn.
			return await _db.Poa.AnyAsync(x => x.PoaNumber == PoaNumber);
		}

		public async Task AddAsync(Poa poa)
		{
			await _db.Poa.AddAsync(poa);
		}

		public void Add(Poa poa)
		{
			_db.Poa.Add(poa);
		}

		public void Remove(Poa poa)
		{
			_db.Poa.Remove(poa);
		}
	}
}

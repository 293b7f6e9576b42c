/*
 * Writes a person's birth date and passport details onto the tracked Person entity, creating the
 * passport first when the person has none. The changes are only staged in the context.
 */
using PriveRo.Data.Info;
using PriveRo.Data.Models.BaseTypes;
using PriveRo.Data.Models.Identity;
using PriveRo.Data.Repository.Interfaces;
using PriveRo.Data.Repository.Models;
using PriveRo.Utils.Extensions;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;

namespace PriveRo.Data.Repository.Models
{
	public class RequisitesRepository : BaseRepository, IRequisitesRepository
	{
		public RequisitesRepository(PriveRoContext context) : base(context)
		{

		}

		/// <summary>
		/// Добавляет анкету, если для персоны её нет и обновляет, если есть.
		/// </summary>
		public async Task AddOrUpdatePassportInfo(PersonalInfoModel personalInfo, PassportInfoModel passportInfo, Guid personGuid)
		{
			// SingleAsync throws if no person has this guid. Passport is loaded so the null check
			// below can tell whether one already exists.
			Person person = await _db.Persons
									 .Include(p => p.Passport)
									 .SingleAsync(p => p.PersonGuid == personGuid);
			if (person.Passport == null)
			{
				// The new passport gets its own guid and is attached through the navigation, so it
				// is added together with the person's other changes.
				person.Passport = new Passport
				{
					PassportGuid = Guid.NewGuid()
				};
			}

			// Birth date lives on Person, while the remaining fields go to Passport, with the
			// country taken from Citizenship.
			person.BirthDate = personalInfo.BirthDate;
			person.Passport.BirthPlace = passportInfo.BirthPlace;
			person.Passport.CountryId = passportInfo.Citizenship.CountryId;
			person.Passport.Date = passportInfo.Date;
			person.Passport.DepartmentCode = passportInfo.DepartmentCode;
			person.Passport.Issuer = passportInfo.Issuer;
			person.Passport.Number = passportInfo.Number;
			person.Passport.Series = passportInfo.Series;
			person.Passport.PassportTypeId = passportInfo.PassportType;
		}
	}
}

/*
 * Reads Person rows through the shared _db context by SNILS, by user email and login, or by a set
 * of guids. Add and the Remove overloads only mark entities in the context for the next save.
 */
using PriveRo.Data.Models.BaseTypes;
using PriveRo.Data.Repository.Interfaces;
using PriveRo.Data.Repository.Models;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PriveRo.Data.Repository.Models
{
	public class PersonRepository : BaseRepository, IPersonRepository
	{
		public PersonRepository(PriveRoContext context) : base(context)
		{

		}

		public async Task<Person> Get(string snils)
		{
			// Both the stored Snils and the argument are reduced to digits before comparing:
			// splitting on each non-digit and joining the pieces turns "123-456 789" into
			// "123456789", so formatting differences don't block a match. {{0}} becomes {0}, which
			// FromSqlRaw binds as a parameter.
			var sql = $@"SELECT 
                            *
                         FROM
                            ""{nameof(Person)}s"" AS ""p""
                         WHERE
                                CONCAT(VARIADIC regexp_split_to_array(p.""{nameof(Person.Snils)}"", '[^0-9]')) = CONCAT(VARIADIC regexp_split_to_array({{0}}, '[^0-9]'))";

			var person = await _db.Persons
								  .FromSqlRaw(sql, snils)
								  .FirstOrDefaultAsync();

			return person;
		}

		public async Task<Person> GetByUserName(string email, string login)
		{
			// Email and user name must both match, compared case-insensitively by upper-casing
			// each side.
			return await _db.Persons
							.FirstOrDefaultAsync(p => p.User.Email.ToUpper() == email.ToUpper()
													&& p.User.UserName.ToUpper() == login.ToUpper());
		}

		public async Task<List<Person>> GetPersons(List<Guid> guids)
		{
			var persons = await _db.Persons
								   .Include(p => p.Certificates)
								   .Where(p => guids.Any(id => id == p.PersonGuid))
								   .ToListAsync();

			return persons;
		}

		public void Add(Person person)
		{
			_db.Persons.Add(person);
		}

		public void Remove(Person person)
		{
			_db.Persons.Remove(person);
		}

		public void Remove(Person[] persons)
		{
			// An empty array skips RemoveRange.
			if (persons.Any())
			{
				_db.Persons.RemoveRange(persons);
			}
		}
	}
}

/*
 * Reads and stages changes to roles, their permissions and the participants assigned to them, all
 * through the context held by the base class. The query methods run against the database right
 * away, while CreateRole, AddRight, RemoveRight, Remove and AssignRole only change what the
 * context tracks. Those changes reach the database when the caller saves the context. Several
 * queries find roles or abonents whose rights break the expected pattern for administrator and
 * empty roles.
 */
using PriveRo.Data.Models;
using PriveRo.Data.Models.Enums;
using PriveRo.Data.Models.Identity;
using PriveRo.Data.Repository.Interfaces;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PriveRo.Data.Repository.Models
{
    public class RoleRepository : BaseRepository, IRoleRepository
    {
        public RoleRepository(PriveRoContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Returns true when at least one role of this abonent has exactly this name.
        /// </summary>
        public async Task<bool> IsRoleExist(Guid abonentGuid, string roleName)
        {
            return 
                await _db.Roles
                    .AnyAsync(r => r.AbonentGuid == abonentGuid && r.Name == roleName);
        }

        /// <summary>
        /// Returns null when no role matches, and throws if the abonent has two roles with the same
        /// name. Rights are not loaded here, unlike in Get(Guid).
        /// </summary>
        public async Task<Role> Get(Guid abonentGuid, string roleName)
        {
            return
                await _db.Roles
                    .SingleOrDefaultAsync(r => r.AbonentGuid == abonentGuid && r.Name == roleName);
        }

        /// <summary>
        /// Throws when no role has this guid, so callers must pass an existing one.
        /// </summary>
        public async Task<Role> Get(Guid roleGuid)
        {
            return
                await _db.Roles
                    .Include(r => r.Rights)
                    .SingleAsync(r => r.RoleGuid == roleGuid);
        }

        /// <summary>
        /// The role gets a fresh guid, and each entry in rights becomes one Permission. Each
        /// Permission is linked through the Role navigation, so it needs no RoleGuid. An empty list
        /// yields a role with no permissions.
        /// </summary>
        public Role CreateRole(Guid abonentGuid, string roleName, List<RightOption> rights)
        {
            var roleGuid = Guid.NewGuid();

            var role = new Role()
            {
                RoleGuid = roleGuid,
                AbonentGuid = abonentGuid,
                Name = roleName
            };
            _db.Roles.Add(role);

            foreach (var right in rights)
            {
                var permission = new Permission()
                {
                    RightId = right,
                    Role = role
                };
                _db.Permissions.Add(permission);
            }

            return role;
        }

        public async Task<List<RightOption>> GetAllRights()
        {
            return
                await _db.Rights.Select(r => r.RightId).ToListAsync();
        }

        /// <summary>
        /// For example, if the Rights table holds 5 rows, a role named ADMINISTRATOR_ROLE with
        /// UserManagement and only 3 rights is returned, and with all 5 it is not. Any role with
        /// UserManagement and another name is returned.
        /// </summary>
        public async Task<List<Role>> GetNotNormalizedAdminRoles()
        {
            var rightsCount = (await GetAllRights()).Count;

            return
                await _db.Roles
                    .Where(r =>
                        r.Rights.Any(rg => rg.RightId == RightOption.UserManagement)
                        &&
                        (r.Name != Constants.ADMINISTRATOR_ROLE || r.Rights.Count < rightsCount))
                    .ToListAsync();
        }

        /// <summary>
        /// Every role with no rights is returned, except one named EMPTY_ROLE.
        /// </summary>
        public async Task<List<Role>> GetNotNormalizedEmptyRoles()
        {
            return
               await _db.Roles
                    .Where(r => r.Name != Constants.EMPTY_ROLE && r.Rights.Count == 0)
                    .ToListAsync();
        }

        /// <summary>
        /// All over an empty collection is true, so an abonent with no roles, or only rightless
        /// roles, is included.
        /// </summary>
        public async Task<List<Guid>> GetAbonentsWithoutAdminRight()
        {
            return
               await _db.Abonents
                    .Where(a => a.Roles.All(r => r.Rights.All(rg => rg.RightId != RightOption.UserManagement)))
                    .Select(a => a.AbonentGuid)
                    .Distinct()
                    .ToListAsync();
        }

        /// <summary>
        /// An abonent with no roles passes All and is returned too.
        /// </summary>
        public async Task<List<Guid>> GetAbonentsWithoutEmptyRole()
        {
            return
               await _db.Abonents
                    .Where(a => a.Roles.All(r => r.Rights.Count > 0))
                    .Select(a => a.AbonentGuid)
                    .ToListAsync();
        }

        public async Task<List<RightOption>> GetRights(Guid roleGuid)
        {
            return
                await _db.Permissions
                    .Where(p => p.RoleGuid == roleGuid)
                    .Select(p => p.RightId)
                    .ToListAsync();
        }

        /// <summary>
        /// Adds the permission by key without checking whether the role already has this right.
        /// </summary>
        public void AddRight(Guid roleGuid, RightOption right)
        {
            var permission = new Permission()
            {
                RoleGuid = roleGuid,
                RightId = right
            };
            _db.Permissions.Add(permission);
        }

        /// <summary>
        /// Runs a synchronous query, and does nothing when the role lacks the right.
        /// </summary>
        public void RemoveRight(Guid roleGuid, RightOption right)
        {
            var permission = 
                _db.Permissions
                    .FirstOrDefault(p => p.RoleGuid == roleGuid && p.RightId == right);

            if (permission != null)
            {
                _db.Permissions.Remove(permission);
            }
        }

        /// <summary>
        /// Participants with a DeletedDate set are left out.
        /// </summary>
        public async Task<List<Participant>> GetParticipantsInRole(Guid roleGuid)
        {
            return
                await _db.Participants
                   .Where(p => p.RoleGuid == roleGuid && p.DeletedDate == null)
                   .ToListAsync();
        }

        public void Remove(Role role)
        {
            _db.Roles.Remove(role);
        }

        /// <summary>
        /// Only the guids of the passed participants are used, and the database rows are loaded and
        /// tracked. Soft-deleted ones are skipped, and each remaining one gets the role's guid in
        /// memory until the context is saved.
        /// </summary>
        public async Task AssignRole(IList<Participant> participants, Role role)
        {
            var guids = participants.Select(p => p.ParticipantGuid);
            await _db.Participants
                .Where(p => guids.Contains(p.ParticipantGuid) && p.DeletedDate == null)
                .ForEachAsync(p => p.RoleGuid = role.RoleGuid);
        }
    }
}

/*
 * Reads and stages changes to departments and to the link rows that tie departments to
 * participants and to docflows, all through the EF Core context `_db` inherited from the base
 * repository. Query methods filter by GUID keys and eager-load selected navigation properties. Add
 * and Remove methods only mark entities in the context's change tracker, so they reach the
 * database when that context's changes are saved.
 */
using System;
using System.Collections.Generic;
using Microsoft.EntityFrameworkCore;
using System.Linq;
using System.Threading.Tasks;
using PriveRo.Data.Models.Identity;
using PriveRo.Data.Repository.Interfaces;
using PriveRo.Data.Models.Departments;

namespace PriveRo.Data.Repository.Models
{
    public class DepartmentRepository : BaseRepository, IDepartmentRepository
    {
        public DepartmentRepository(PriveRoContext context) : base(context)
        {
        }

        /// <summary>
        /// Returns every department of the member, with parent and child departments loaded; an
        /// empty list when the member has none.
        /// </summary>
        public async Task<IEnumerable<Department>> GetDepartments(Guid docflowMemberGuid)
        {
            return await _db.Departments
                .Include(d => d.PreviousDepartment)
                .Include(d => d.ChildDepartments)
                .Where(d => d.DocflowMemberGuid == docflowMemberGuid)
                .ToListAsync();
        }

        /// <summary>
        /// Picks a department flagged as head, or null if none exists; with several heads and no
        /// ordering, which one comes back is not fixed.
        /// </summary>
        public async Task<Department> GetMainDepartment(Guid docflowMemberGuid)
        {
            return await _db.Departments.Include(d => d.PreviousDepartment)
                .Include(d => d.ChildDepartments)
                .Where(d => d.DocflowMemberGuid == docflowMemberGuid && d.IsHead == true)
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// Both keys must match, so a department GUID belonging to another member yields null
        /// rather than that department.
        /// </summary>
        public async Task<Department> GetDepartment(Guid departmentGuid, Guid docflowMemberGuid)
        {
            return await _db.Departments
                .Include(d => d.PreviousDepartment)
                .Include(d => d.ChildDepartments)
                .Where(d => d.DocflowMemberGuid == docflowMemberGuid && d.DepartmentGuid == departmentGuid).FirstOrDefaultAsync();
        }

        /// <summary>
        /// Only marks the entity as deleted; the row stays until the context is saved.
        /// </summary>
        public void RemoveDepartment(Department department)
        {
            _db.Departments.Remove(department);
        }

        public void AddDepartment(Department department)
        {
            _db.Departments.Add(department);
        }

        public void RemoveDocflowDepartment(DocflowDepartment department)
        {
            _db.DocflowDepartments.Remove(department);
        }

        public void AddDocflowDepartment(DocflowDepartment department)
        {
            _db.DocflowDepartments.Add(department);
        }


        public void RemoveParticipantDepartment(DepartmentParticipant department)
        {
            _db.DepartmentParticipants.Remove(department);
        }

        /// <summary>
        /// Stages a new link between a department and a participant.
        /// </summary>
        public void AddPartiipantDepartment(DepartmentParticipant department)
        {
            _db.DepartmentParticipants.Add(department);
        }

 
        public async Task<DepartmentParticipant> GetDepartmentParticipant(Guid departmentGuid, Guid participantGuid)
        {
            return await _db.DepartmentParticipants.Include(d => d.Department)
                .Where(d => d.ParticipantGuid == participantGuid && d.DepartmentGuid == departmentGuid)
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// Unlike the single-link lookup, this loads the Participant navigation, not the
        /// Department.
        /// </summary>
        public async Task<IEnumerable<DepartmentParticipant>> GetAllDepartmentParticipant(Guid participantGuid)
        {
            return await _db.DepartmentParticipants.Include(dp => dp.Participant)
                .Where(d => d.ParticipantGuid == participantGuid).ToListAsync();
        }

        /// <summary>
        /// No Include here, so navigation properties stay unloaded unless the context already
        /// tracks those entities.
        /// </summary>
        public async Task<IEnumerable<DepartmentParticipant>> GetParticipantsByDepartment(Guid departmentGuid)
        {
            return await _db.DepartmentParticipants.Where(d => d.DepartmentGuid == departmentGuid).ToListAsync();
        }


        public async Task<IEnumerable<DocflowDepartment>> GetDocflowsByDepartment(Guid departmentGuid)
        {
            return await _db.DocflowDepartments.Where(d => d.DepartmentGuid == departmentGuid).ToListAsync();
        }

        public async Task<IEnumerable<DocflowDepartment>> GetAllDocflowDepartment(Guid docfowGuid)
        {
            return await _db.DocflowDepartments.Include(d => d.Department)
                .Where(d => d.DocflowGuid == docfowGuid).ToListAsync();
        }

        /// <summary>
        /// Returns null when the department is not linked to the docflow.
        /// </summary>
        public async Task<DocflowDepartment> GetDocflowDepartment(Guid departmentGuid, Guid docflowGuid)
        {
            return await _db.DocflowDepartments.Include(d => d.Department)
                .Where(d => d.DocflowGuid == docflowGuid && d.DepartmentGuid == departmentGuid).FirstOrDefaultAsync();
        }
    }
}

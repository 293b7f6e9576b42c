/*
 * Declares access to a docflow member's departments and to the two link entities that tie a
 * department to docflows and to participants. Lookups return a member's departments, its main
 * department, or links found from either side. Add and remove calls are synchronous and take the
 * entity itself.
 */
using PriveRo.Data.Models.Departments;
using PriveRo.Data.Models.Identity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PriveRo.Data.Repository.Interfaces
{
    public interface IDepartmentRepository
    {
        Task<IEnumerable<Department>> GetDepartments(Guid docflowMemberGuid);

        Task<Department> GetMainDepartment(Guid docflowMemberGuid);

        /// <summary>
        /// Needs the owning member's GUID as well as the department GUID.
        /// </summary>
        Task<Department> GetDepartment(Guid departmentGuid, Guid docflowMemberGuid);

        void RemoveDepartment(Department department);

        void AddDepartment(Department department);

        void RemoveDocflowDepartment(DocflowDepartment department);

        void AddDocflowDepartment(DocflowDepartment department);

        void RemoveParticipantDepartment(DepartmentParticipant department);

        void AddPartiipantDepartment(DepartmentParticipant department);
        Task<DepartmentParticipant> GetDepartmentParticipant(Guid departmentGuid, Guid participantGuid);

        Task<IEnumerable<DepartmentParticipant>> GetParticipantsByDepartment(Guid departmentGuid);
        Task<IEnumerable<DocflowDepartment>> GetDocflowsByDepartment(Guid departmentGuid);

        /// <summary>
        /// Looks up links from the other side: every department link for one participant, and
        /// below, for one docflow.
        /// </summary>
        Task<IEnumerable<DepartmentParticipant>> GetAllDepartmentParticipant(Guid participantGuid);
        Task<IEnumerable<DocflowDepartment>> GetAllDocflowDepartment(Guid docfowGuid);

        Task<DocflowDepartment> GetDocflowDepartment(Guid departmentGuid, Guid docflowGuid);
    }
}

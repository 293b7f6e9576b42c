/*
 * Declares synchronous storage of records that mark a docflow member as invalid for a given
 * InvalidDocflowMemberType, with lookup and removal of single records or of several at once.
 */
using PriveRo.Data.Models;
using System.Collections.Generic;

namespace PriveRo.Data.Repository.Interfaces
{
    public interface IInvalidDocflowMemberRepository
    {
        InvalidDocflowMember Get(System.Guid memberGuid, InvalidDocflowMemberType invalidDocflowMemberType);

        /// <summary>
        /// Uses the same member and type pair as Get, but returns an array instead of a single
        /// record.
        /// </summary>
        InvalidDocflowMember[] GetAll(System.Guid memberGuid, InvalidDocflowMemberType invalidDocflowMemberType);

        /// <summary>
        /// Вернуть идентификаторы организаций неверного типа двсоборота
        /// </summary>
        /// <returns>Список идентификаторов участников</returns>
        List<System.Guid> GetGuidList(InvalidDocflowMemberType invalidDocflowMemberType);

        /// <summary>
        /// Вернуть идентификаторы организаций неверного типа двсоборота
        /// </summary>
        /// <returns>Список идентификаторов участников</returns>
        List<InvalidDocflowMember> GetList(InvalidDocflowMemberType invalidDocflowMemberType);

        void Add(InvalidDocflowMember invalidDocflowMember);

        /// <summary>
        /// Builds the record from a member GUID, a type and an error message instead of taking a
        /// ready entity.
        /// </summary>
        void Add(System.Guid docflowMemberGuid, InvalidDocflowMemberType invalidDocflowMemberType, string errorMessage);

        void Remove(InvalidDocflowMember invalidDocflowMember);

        void RemoveRange(InvalidDocflowMember[] invalidDocflowMembers);
    }
}

using System;
using PriveRo.Data.Enums;
using PriveRo.Data.Models;
using Microsoft.AspNetCore.Authorization;

namespace PriveRo.Data
{
    /// <summary>
    ///     Класс, представляющий устройство, отправившее запрос к системе
    /// </summary>
    public class SessionContext : IAuthorizationRequirement
    {
        /// <summary>
        /// A context with no session stays unauthorized, and AuthorizationType keeps its default
        /// value.
        /// </summary>
        public SessionContext()
        {
            Authorized = false;
        }

        /// <summary>
        /// A member session wins over an office one: if both are set, the context is Product and
        /// OfficeGuid stays empty. If neither is set, the constructor throws, so a context built
        /// from a session is always authorized.
        /// </summary>
        public SessionContext(DorterioApiSession session)
        {
            if (session.MemberGuid.HasValue)
            {
                AuthorizationType = AuthorizationType.Product;
                DoclfowMemberGuid = session.MemberGuid.Value;
                // session.DocflowMember must be loaded whenever MemberGuid is set, because it is
                // read here without a null check.
                AbonentGuid = session.DocflowMember.AbonentGuid;
                GlobalId = session.DocflowMember.GlobalId;
            }
            else if (session.OfficeGuid.HasValue)
            {
                AuthorizationType = AuthorizationType.Office;
                OfficeGuid = session.OfficeGuid.Value;
            }
            else
            {
                throw new InvalidOperationException("Отсутствуют данные авторизации");
            }
            Authorized = true;
            SessionGuid = session.SessionGuid;

            SessionEndDate = session.EndDate;

            CertificateGuid = session.CertificateGuid;
            ParticipantGuid = session.ParticipantGuid;
        }

        /// <summary>
        ///     Авторизовано ли устройство
        ///     true - если авторизация не требуется, или если авторизация успешно пройдена
        ///     иначе - false
        /// </summary>
        public bool Authorized { get; set; }

        /// <summary>
        ///     GUID сессии
        /// </summary>
        public Guid SessionGuid { get; set; }

        /// <summary>
        ///     Дата окончания сессии
        /// </summary>
        public DateTime SessionEndDate { get; set; }

        /// <summary>
        ///     идентификатор записи справочника абонента
        /// </summary>
        public Guid AbonentGuid { get; set; }

        /// <summary>
        ///     идентификатор абонента в контуре ДО
        /// </summary>
        public Guid DoclfowMemberGuid { get; set; }

        /// <summary>
        ///     идентификатор абонента в контуре ДО
        /// </summary>
        public string GlobalId { get; set; }

        /// <summary>
        ///     идентификатор организации
        /// </summary>
        public Guid OfficeGuid { get; private set; }

        /// <summary>
        /// Copied from the session for both authorization types and may stay null.
        /// </summary>
        public Guid? CertificateGuid { get; set; }
        public Guid? ParticipantGuid { get; set; }

        public AuthorizationType AuthorizationType { get; private set; }

        /// <summary>
        ///     Проверяет, авторизовано ли устройство. Если нет - выбрасывает исключение
        /// </summary>
        /// <exception cref="UnauthorizedAccessException">Если устройство не авторизовано</exception>
        [Obsolete(
            "Нет необходимости вызывать данный метод, так как все контролеры покрыты атрибутом [Authorize]")]
        public void EnsureAuthorized()
        {
            if (!Authorized)
                throw new UnauthorizedAccessException("Сессия не найдена");

            // An end date equal to the current time counts as expired. The comparison uses UTC, so
            // SessionEndDate is expected to be in UTC.
            if (SessionEndDate <= DateTime.UtcNow)
                throw new UnauthorizedAccessException("Сессия истекла");
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using PriveRo.Data.Helpers;
using PriveRo.Data.Models.Enums;
using PriveRo.Data.Models.Identity;

namespace PriveRo.Data
{
    /// <summary>
    ///     Класс, представляющий авторизованного пользователя
    /// </summary>
    public class UserContext
    {
        /// <summary>
        /// Anonymous context. Participants stays null, so call EnsureAuthorized before any
        /// participant check.
        /// </summary>
        public UserContext()
        {
            Authorized = false;
        }

        /// <summary>
        ///     Конструктор
        /// </summary>
        /// <param name="user">Авторизованный пользователь</param>
        public UserContext(User user, Guid operatorGuid)
        {
            // Needs user.Person and each participant's DocflowMember loaded. Participants is a
            // list copy taken here.
            Authorized = true;
            UserGuid = user.UserGuid;
            Login = user.UserName;
            Email = user.Email;
            Name = user.Person.Name;
            Surname = user.Person.Surname;
            Patronymic = user.Person.Patronymic;
            Participants = user.AsParticipant.ToList();
            PersonGuid = user.PersonGuid;
            DocflowMembers = user.AsParticipant.Select(p => p.DocflowMember).ToList();
            // Computed once from the snapshot and never recalculated.
            IsAwaitingPoa = Participants.HasOneOfAwaitingPoa();
        }

        #region Свойства

        /// <summary>
        ///     Если пользователь аутентифицирован, то true, иначе false
        /// </summary>
        public bool Authorized { get; set; }

        /// <summary>
        ///     GUID пользователя
        /// </summary>
        public Guid UserGuid { get; set; }

        /// <summary>
        ///     GUID персональных данных пользователя
        /// </summary>
        public Guid PersonGuid { get; set; }

        /// <summary>
        ///     Логин пользователя
        /// </summary>
        public string Login { get; set; }

        /// <summary>
        ///     Адрес электронной почты
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        ///     Фамилия
        /// </summary>
        public string Surname { get; set; }

        /// <summary>
        ///     Имя
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        ///     Отчество
        /// </summary>
        public string Patronymic { get; set; }

        /// <summary>
        ///     Текущий токен плагина
        /// </summary>
        public string PluginToken { get; set; }

        /// <summary>
        ///     Кука, под которой пользователь был аутентифицирован
        /// </summary>
        public string Cookie { get; set; }

        /// <summary>
        /// Участники документооборота пользователя
        /// </summary>
        public List<DocflowMember> DocflowMembers { get; set; }

        /// <summary>
        /// Участники организации
        /// </summary>
        public List<Participant> Participants { get; set; }

        /// <summary>
        /// Является ли (Право подписи ожидает отзыва)?
        /// </summary>
        public bool IsAwaitingPoa { get; }

        #endregion Свойства

        /// <summary>
        ///     Проверяет, авторизован ли пользователь. Если нет - выбрасывает ошибку
        /// </summary>
        /// <exception cref="UnauthorizedAccessException">Если пользователь не авторизован</exception>
        public virtual UserContext EnsureAuthorized()
        {
            if (!Authorized)
                throw new UnauthorizedAccessException("Пользователь не авторизован");

            return this;
        }

        /// <summary>
        ///     Проверяет, одобрен ли пользователь (это делается администратором)
        /// </summary>
        /// <param name="abonentGuid">GUID абонента записи справочника абонентов</param>
        /// <exception cref="UnauthorizedAccessException">Если пользователь не одобрен</exception>
        public UserContext EnsureApproved(Guid abonentGuid)
        {
            if (!IsApproved(abonentGuid))
                throw new UnauthorizedAccessException("Пользователь не одобрен в данной организации");

            return this;
        }

        /// <summary>
        /// Проверить, одобрен ли пользователь (это делается администратором)
        /// </summary>
        /// <param name="abonentGuid">GUID абонента записи справочника абонентов</param>
        public bool IsApproved(Guid abonentGuid)
        {
            // Single throws when the user has no participant, or more than one, for this abonent.
            var member = Participants.Single(a => a.DocflowMember.AbonentGuid == abonentGuid);

            // True when any participant of the organization, not only this user, holds
            // UserManagement.
            var memberIsAdmin = member.DocflowMember.Participants.Any(
                a => a.Role.Rights.Any(b => b.RightId == RightOption.UserManagement));

            // Approved once DateStart is set, or while the organization has no administrator to
            // approve anyone.
            return member.DateStart != null || !memberIsAdmin;
        }

        /// <summary>
        ///     Проверяет, заблокирован ли пользователь в выбранной организации.
        /// </summary>
        /// <param name="abonentGuid">GUID абонента записи справочника абонентов</param>
        /// <exception cref="UnauthorizedAccessException">Если пользователь заблокирован</exception>
        public virtual UserContext EnsureNotBlocked(Guid abonentGuid)
        {
            // Single throws InvalidOperationException for a missing abonent before the blocking
            // check runs.
            var participant = Participants.Single(a => a.DocflowMember.AbonentGuid == abonentGuid);

            if (participant.DateOff != null)
                throw new UnauthorizedAccessException("Пользователь заблокирован в данной организации");

            return this;
        }

        /// <summary>
        ///     Проверяет, заблокирован ли пользователь в выбранной организации.
        /// </summary>
        /// <param name="docflowMemberGuid">GUID абонента записи справочника ДО абонентов</param>
        /// <exception cref="UnauthorizedAccessException">Если пользователь заблокирован</exception>
        public virtual UserContext EnsureNotBlockedDocflowMember(Guid docflowMemberGuid)
        {
            // Passes only if some participant of this member has no DateOff. An unknown member
            // guid also throws.
            if (Participants.Any(p => !p.DateOff.HasValue && p.MemberGuid == docflowMemberGuid) == false)
                throw new UnauthorizedAccessException("Пользователь заблокирован в данной организации");

            return this;
        }

        public UserContext EnsureNotBlocked(string globalId)
        {
            // GlobalId is compared ignoring case under the current culture.
            if (Participants.Any(p => !p.DateOff.HasValue && string.Equals(p.DocflowMember.GlobalId, globalId, StringComparison.CurrentCultureIgnoreCase)) == false)
                throw new UnauthorizedAccessException("Пользователь заблокирован в данной организации");

            return this;
        }

        /// <summary>
        ///     Проверяет, есть ли у пользователя участие во всех перечисленных организациях
        ///     Если в каком-то случае - нет, выбрасывает исключение
        /// </summary>
        /// <param name="memberGuid">GUID снимка записи справочника</param>
        /// <exception cref="ArgumentException">Если пользователь не является участником хотя бы одной организации</exception>
        public void EnsureHasParticipant(Guid memberGuid)
        {
            if (!IsParticipant(memberGuid))
                throw new ArgumentException(string.Format("Пользователь не является участником организации {0}",
                    memberGuid));
        }

        public void EnsureHasParticipantByAbonentGuid(Guid abonentGuid)
        {
            // Throws ArgumentException, not UnauthorizedAccessException, so handlers for the
            // latter do not catch it.
            if (Participants.All(a => a.DocflowMember.AbonentGuid != abonentGuid))
                throw new ArgumentException(string.Format("Пользователь не является участником данной организации {0}",
                    abonentGuid));
        }

        /// <summary>
        /// Является ли пользователь участником документооборота
        /// </summary>
        /// <param name="memberGuid">GUID снимка записи справочника</param>
        public virtual bool IsParticipant(Guid memberGuid)
        {
            return Participants.Any(a => a.MemberGuid == memberGuid);
        }

        /// <summary>
        ///     Проверяет, является ли выбранный абонент моим абонентом
        /// </summary>
        /// <param name="inn">ИНН абонента организации</param>
        /// <param name="kpp">КПП абонента организации</param>
        public bool IsMyAbonent(string inn, string kpp)
        {
            // Only participants without DateOff count. Inn and Kpp compare exactly, and a null kpp
            // matches only a null Kpp.
            return Participants.Any(
                p =>
                    !p.DateOff.HasValue && p.DocflowMember.Abonent.Inn == inn &&
                    (p.DocflowMember.Abonent.Kpp == kpp || (kpp == null && p.DocflowMember.Abonent.Kpp == null)));
        }

        /// <summary>
        ///     Проверяет, есть ли у текущего пользователя право в выбранной организации
        ///     Если нет - выбрасывает исключение
        /// </summary>
        /// <param name="right">Право</param>
        /// <exception cref="UnauthorizedAccessException">При отсутствии у пользователя права</exception>
        public virtual UserContext EnsureHasRight(Guid abonentGuid, RightOption right)
        {
            // Rejects values that have no named RightOption member, such as out-of-range integer
            // casts.
            if (!Enum.IsDefined(typeof(RightOption), right))
                throw new ArgumentException("Недопустимый идентификатор права");

            // Проверка наличия абонента в списке участников
            EnsureHasParticipantByAbonentGuid(abonentGuid);

            // Проверка, одобрен ли пользователь (администратором)
            EnsureApproved(abonentGuid);

            // Проверка, заблокирован ли пользователь
            EnsureNotBlocked(abonentGuid);

            // Membership is checked first, so the Single calls in EnsureApproved and
            // EnsureNotBlocked do not fail on a missing participant.
            var participant = Participants.Single(a => a.DocflowMember.AbonentGuid == abonentGuid);

            string errorMessage;
            // Only the message depends on the right; the check below is the same for all of them.
            switch (right)
            {
                case RightOption.UserManagement:
                    errorMessage = "У пользователя нет прав администратора в выбранной организации";
                    break;
                case RightOption.StartChain:
                    errorMessage = "У пользователя нет права запуска цепочки согласования/подписания/утверждения";
                    break;
                case RightOption.Accept:
                    errorMessage = "У пользователя нет права на согласование документов в выбранной организации";
                    break;
                case RightOption.Sign:
                    errorMessage = "У пользователя нет права на подписание документов в выбранной организации";
                    break;
                case RightOption.ReceiveIncomingDocuments:
                    errorMessage = "У пользователя нет права на получение входящих документов в выбранной организации";
                    break;
                case RightOption.SendOutcomingDocuments:
                    errorMessage = "У пользователя нет права отправки исходящих документов в выбранной организации";
                    break;
                default:
                    errorMessage = "У пользователя нет прав на выполнение действия";
                    break;
            }

            // Only rights from this participant's own role count.
            if (participant.Role.Rights.All(a => a.RightId != right))
            {
                throw new UnauthorizedAccessException(errorMessage);
            }

            return this;
        }

        /// <summary>
        ///     Возвращает информацию о наличии права у текущего пользователя в выбранной организации
        /// </summary>
        /// <param name="right">Право</param>
        public virtual bool HasRight(Guid abonentGuid, RightOption right)
        {
            if (!Enum.IsDefined(typeof(RightOption), right))
                throw new ArgumentException("Недопустимый идентификатор права");

            // No approval or blocking check here, unlike EnsureHasRight, so a blocked
            // participant's rights still count.
            var member = Participants.SingleOrDefault(a => a.DocflowMember.AbonentGuid == abonentGuid);

            if (member == null)
                throw new InvalidOperationException(
                    "Абонент не является участником авторизованного пользователя.");

            return member.Role.Rights.Any(a => a.RightId == right);
        }
    }
}

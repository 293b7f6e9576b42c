/*
 * Describes one participant of an organisation: post, department, lock and activation state, role
 * and rights. Rights are filtered when read, so without HasCertificate set the Sign right never
 * appears.
 */
using PriveRo.Data.Models.Enums;
using PriveRo.Data.Models.Identity;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace PriveRo.Data.Info
{
    public class ParticipantInfoModel
    {
        public Guid ParticipantGuid { get; set; }
        [StringLength(Constants.MAX_POST_LENGTH)]
        public string PostName { get; set; }
        public Guid? DepartmentGuid { get; set; }
        [StringLength(128)]
        public string DepartmentName { get; set; }
        public bool IsLocked { get; set; }
        public bool IsActivated { get; set; }
        public DateTime? DateStart { get; set; }
        public DateTime? DateOff { get; set; }
        public RoleInfoModel RoleInfo { get; set; }
        public bool IsWatcher { get; set; }
        public string Name { get; set; }
        public string Surname { get; set; }
        public string Patronymic { get; set; }
        public bool IsInitiator { get; set; }
        public bool IsCurrentUser { get; set; }
        private IEnumerable<RightOption> _rights;
        public IEnumerable<RightOption> Rights
        {
            // With HasCertificate true the stored sequence is returned as is. Otherwise Sign is
            // removed and a new list is built on every read; for example, a list with Sign and one
            // other right reads back with only the other right. Except also drops duplicates, and
            // null stays null.
            get => HasCertificate ? _rights : _rights?.Except(new List<RightOption> { RightOption.Sign }).ToList();
            set => _rights = value;
        }

        public bool HasCertificate { get; set; }

        public ParticipantInfoModel()
        {
            _rights = new List<RightOption>();
        }

        /// <summary>
        /// Activation and lock state come from the dates: a set DateStart means activated and a set
        /// DateOff means locked. Names, department, flags and rights are not filled here, and
        /// _rights stays null, so Rights reads null until it is set.
        /// </summary>
        public ParticipantInfoModel(Participant participant)
        {
            ParticipantGuid = participant.ParticipantGuid;
            PostName = participant.Post?.Name;
            IsActivated = participant.DateStart.HasValue;
            IsLocked = participant.DateOff.HasValue;
            DateStart = participant.DateStart;
            DateOff = participant.DateOff;
            RoleInfo = new RoleInfoModel(participant.Role);
        }
    }
}

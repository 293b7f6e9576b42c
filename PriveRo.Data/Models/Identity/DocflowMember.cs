using System;
using System.Collections.Generic;
using PriveRo.Data.Helpers;
using PriveRo.Data.Models.Docflow;
using PriveRo.Data.Models.Enums;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriveRo.Data.Models.Identity
{
	/// <summary>
	/// Участник документооборота.
	/// </summary>
	public class DocflowMember
	{
		#region .ctor
		
		/// <summary>
		/// Инициализирует новый экземпляр класса DocflowMember.
		/// </summary>
		public DocflowMember()
		{
        	// Only CreationDate is set here. MemberGuid, GlobalId and DirectionGuid stay at their
        	// defaults until the caller fills them.
        	CreationDate = DateTime.UtcNow;
		}

		/// <summary>
		/// Инициализирует новый экземпляр класса DocflowMember.
		/// </summary>
		/// <param name="memberGuid">The member GUID.</param>
		/// <param name="abonentGuid">The abonent GUID.</param>
		/// <param name="sos">The sos.</param>
		/// <param name="operatorGuid">The operator GUID.</param>
		/// <param name="gateGuid">The gate GUID.</param>
		/// <param name="type">The type.</param>
		/// <param name="registrationOfficeGuid">Идентификатор офиса.</param>
		public DocflowMember(Guid memberGuid, Guid abonentGuid, string sos, Guid operatorGuid, Guid? gateGuid = null, DocflowMemberTypeOption type = DocflowMemberTypeOption.Unknown, Guid? registrationOfficeGuid = null)
		{
			MemberGuid = memberGuid;
			RegistrationOfficeGuid = registrationOfficeGuid;
			OperatorGuid = operatorGuid;
			AbonentGuid = abonentGuid;
			MessengerGuid = null;
			// Every member built through this constructor starts on the fixed EDI direction from
			// Constants, regardless of operator, gate or type.
			DirectionGuid = Constants.Docflow.EDI.DirectionGuid;
			// GlobalId is the prefix followed by the upper-cased hyphenated Guid. For example,
			// prefix "ABC" and Guid 0f8fad5b-d9cb-469f-a165-70867728950e give
			// "ABC0F8FAD5B-D9CB-469F-A165-70867728950E". A null sos yields just the Guid part.
			GlobalId = sos + memberGuid.ToString().ToUpper();
			DateFixed = null;
			IsRepresenter = false;
			// LastUpdateDate is a UTC DateTimeOffset and CreationDate is a UTC DateTime. They come
			// from separate clock reads, so they can differ slightly.
			LastUpdateDate = DateTimeOffset.UtcNow;
			GateGuid = gateGuid;
			CreationDate = DateTime.UtcNow;
			Type = type;
            // AllowNotification and IsBlocked are not assigned and stay false.
            HasDepartments = false;
		}

        /// <summary>
        /// Участник документооборота.
        /// </summary>
        /// <param name="memberId">Идентификатор абонента. Если это существующий абонент - можно передать только GUID, если новый - нужно передать полный идентификатор.</param>
        /// <param name="abonentGuid">Идентификатор абонента.</param>
        /// <param name="operatorGuid">Идентификатор оператора.</param>
        /// <param name="gateGuid">Идентификатор шлюза.</param>
        /// <param name="type">Тип клиента: физлицо или юрлицо.</param>
        public DocflowMember(DocflowMemberId memberId, Guid abonentGuid, Guid operatorGuid, Guid? gateGuid = null, DocflowMemberTypeOption type = DocflowMemberTypeOption.Unknown)
			: this(memberId.IsGuid && memberId.Prefix != "2AE" ? Guid.NewGuid() : (memberId.IsGuid ? memberId.MemberGuid.Value : Guid.NewGuid()),
				  abonentGuid, memberId.Prefix, operatorGuid, gateGuid, type, null)
		{
			// The chained call keeps memberId's Guid only when memberId is a Guid with prefix
			// "2AE"; every other case gets a new Guid. This line then replaces the
			// prefix-plus-Guid GlobalId with the upper-cased full id from memberId, so GlobalId
			// need not contain MemberGuid.
			GlobalId = memberId.GlobalId.ToUpper();
		}

		#endregion

		#region Поля

		/// <summary>
		/// Уникальный идентификатор участника документооборота
		/// </summary>
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		[Key]
		public Guid MemberGuid { get; set; }

        /// <summary>
        /// Идентификатор представителя (office) участника.
        /// </summary>
        [ForeignKey("RegistrationOffice")]
        public Guid? RegistrationOfficeGuid { get; set; }

		/// <summary>
		/// Идентификатор ссылки на сущность Operator
		/// </summary>
		[ForeignKey("Operator")]
		public Guid OperatorGuid { get; set; }

		/// <summary>
		/// Идентификатор ссылки на сущность Messenger
		/// </summary>
		[ForeignKey("Messenger")]
		public Guid? MessengerGuid { get; set; }

		/// <summary>
		/// Идентификатор ссылки на сущность Abonent
		/// </summary>
		[ForeignKey("Abonent")]
		public Guid AbonentGuid { get; set; }

		/// <summary>
		/// Идентификатор ссылки на сущность Direction
		/// </summary>
		[ForeignKey("Direction")]
		public Guid DirectionGuid { get; set; }

		/// <summary>
		/// Both parameterized constructors always fill GlobalId. The parameterless one leaves it
		/// null, which fails this Required check.
		/// </summary>
		[Required]
		public string GlobalId { get; set; }

		public DateTime? DateFixed { get; set; }

		public bool IsRepresenter { get; set; }

        public DateTimeOffset LastUpdateDate { get; set; }

        public Guid? GateGuid { get; set; }

        /// <summary>
        /// Дата создания
        /// </summary>
        public DateTime CreationDate { get; set; }

        /// <summary>
        /// Тип участника.
        /// </summary>
        public DocflowMemberTypeOption Type { get; set; }

        /// <summary>
        /// Признак открыт ли доступ к подразделениям.
        /// </summary>
        public bool HasDepartments { get; set; }

        /// <summary>
        /// Разрешено ли уведомление.
        /// </summary>
        public bool AllowNotification { get; set; }

        /// <summary>
        /// Заблокирован ли данный участник.
        /// </summary>
        public bool IsBlocked { get; set; }

		#endregion

		#region Переходы

		/// <summary>
		/// Ссылка на офис регистрации участника.
		/// </summary>
		[InverseProperty("Products")]
		public virtual Office RegistrationOffice { get; set; }

		/// <summary>
		/// Ссылка на сущность Messenger
		/// </summary>
		public virtual Messenger Messenger { get; set; }
        
		/// <summary>
		/// Ссылка на сущность Abonent
		/// </summary>
		public virtual Abonent Abonent { get; set; }

		/// <summary>
		/// Ссылка на сущность Direction
		/// </summary>
		public virtual Direction Direction { get; set; }

		/// <summary>
		/// Ссылка на сущность Operator
		/// </summary>
		public virtual Operator Operator { get; set; }

		/// <summary>
		/// Ссылка на сущность PartnerOffices
		/// </summary>
		public virtual ICollection<Office> PartnerOffices { get; set; }

		/// <summary>
		/// Ссылка на сущность DorterioApiSession
		/// </summary>
		public virtual ICollection<DorterioApiSession> DorterioApiSessions { get; set; } // Сессии ИОТЧЕТ-API

		/// <summary>
		/// Настройки СЭД для участника
		/// </summary>
		public virtual ICollection<DocflowMemberSetting> Settings { get; set; }

		/// <summary>
		/// Участник как инициатор.
		/// </summary>
		[InverseProperty("Initiator")]
		public virtual ICollection<Models.Docflow.Docflow> AsInitiator { get; set; }

		/// <summary>
		/// Участник как получатель.
		/// </summary>
		[InverseProperty("Recipient")]
		public virtual ICollection<Models.Docflow.Docflow> AsRecipient { get; set; }

		/// <summary>
		/// Участник как контрагент в адресной книге.
		/// </summary>
		[InverseProperty("Contractor")]
		public virtual ICollection<AddressBookRecord> AsContractor { get; set; }

		/// <summary>
		/// Участник как владелец записи в адресной книге.
		/// </summary>
		[InverseProperty("Owner")]
		public virtual ICollection<AddressBookRecord> AsOwner { get; set; }

		/// <summary>
		/// Участник как отправитель пакета.
		/// </summary>
		[InverseProperty("PackageSender")]
		public virtual ICollection<Package> AsPackageSender { get; set; }

		/// <summary>
		/// Участник как получатель пакета.
		/// </summary>
		[InverseProperty("PackageReceiver")]
		public virtual ICollection<Package> AsPackageReceiver { get; set; }

		/// <summary>
		/// Ссылка на сущность Participant
		/// </summary>
		public virtual ICollection<Participant> Participants { get; set; }

		/// <summary>
		/// Ссылка на сущность Editor Contractors
		/// </summary>
		public virtual ICollection<EditorContractor> EditorContractors { get; set; }

		#endregion

		/// <summary>
		/// Returns GlobalId, which is null for an instance from the parameterless constructor until
		/// it is set.
		/// </summary>
		public override string ToString()
		{
			return GlobalId;
		}
	}
}

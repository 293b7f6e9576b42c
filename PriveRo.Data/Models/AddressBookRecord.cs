using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriveRo.Data.Models.Enums;
using PriveRo.Data.Models.Identity;

namespace PriveRo.Data.Models
{
	/// <summary> Запись в адресной книге </summary>
	public class AddressBookRecord
	{
		#region Поля
		
		private Abonent _ownerAbonent;

		private Abonent _contractorAbonent;

		#endregion

		#region Свойства

		/// <summary> Идентификатор записи </summary>
		[Key]
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		public Guid RecordGuid { get; set; }

		/// <summary> Абонент - собственник записи </summary>
		[ForeignKey("Owner")] 
		public Guid OwnerGuid { get; set; }

		/// <summary> Абонент - хозяйствующий субъект </summary>
		[ForeignKey("Contractor")]
		public Guid ContractorGuid { get; set; }

		/// <summary> Идентификатор состояния записи </summary>
		[ForeignKey("State")]
		public RecordStateOption StateId { get; set; }

		/// <summary> Идентификатор приглашения, в соответствии с которым создана запись </summary>
		public int InvitationId { get; set; }

		/// <summary> Дата создания записи </summary>
		public DateTime CreationDate { get; set; }

		/// <summary> Дата отклонения записи </summary>
		public DateTime? RejectedDate { get; set; }

		/// <summary> Приветственное (сопроводительное) сообщение, присланное владельцем записи ХС </summary>
		public string Message { get; set; }

		/// <summary> Признак видимости записи хоз. субъекту </summary>
		public bool ContractorView { get; set; }

		/// <summary> Признак видимости записи владельцу записи </summary>
		public bool OwnerView { get; set; }
		#endregion

		#region Навигационные свойство

		/// <summary> Владелец записи </summary>
		public virtual DocflowMember Owner { get; set; }
		
		[NotMapped]
		public string Email { get; set; }
		
		[NotMapped]
		public Guid? InvitationGuid { get; set; }
		
		/// <summary> Хозяйствующий субъект </summary>
		public virtual DocflowMember Contractor { get; set; }
		/// <summary> Состояние записи </summary>
		public virtual RecordState State { get; set; }

		#endregion

		#region Конструкторы

		/// <summary>
		/// Both sides see a new record by default; the full constructor keeps this through :this().
		/// </summary>
		public AddressBookRecord()
		{
			OwnerView = true;
			ContractorView = true;
		}

		public AddressBookRecord(Guid ownerGuid, Guid contractorGuid, int invitationId)
			:this()
		{
			// The key is generated here because the database does not generate it
			// (DatabaseGeneratedOption.None).
			RecordGuid = Guid.NewGuid();
			OwnerGuid = ownerGuid;
			ContractorGuid = contractorGuid;
			// A new record always starts in the Sent state with no rejection date, and its
			// creation time is in UTC.
			StateId = RecordStateOption.Sent;
			RejectedDate = null;
			CreationDate = DateTime.UtcNow;
			InvitationId = invitationId;
			
		}
		#endregion
		
		/// <summary> Обновление состояния видимости записи </summary>
		public void ResetView()
		{
			// Makes the record visible to both sides again, the same as the constructor defaults.
			ContractorView = true;
			OwnerView = true;
		}

		#region NotMappedFields
		
		/// <summary>
		/// Not stored. The setter also writes to Owner.Abonent, so Owner must be set or loaded
		/// first, or the assignment throws NullReferenceException.
		/// </summary>
		[NotMapped]
		public Abonent OwnerAbonent
		{
			get => _ownerAbonent;
			set
			{
				_ownerAbonent = value;
				Owner.Abonent = value;
			}
		}
		
		/// <summary>
		/// Not stored. Same rule as OwnerAbonent: Contractor must be non-null before this is
		/// assigned.
		/// </summary>
		[NotMapped]
		public Abonent ContractorAbonent
		{
			get => _contractorAbonent;
			set
			{
				_contractorAbonent = value;
				Contractor.Abonent = value;
			}
		}
		
		#endregion
	}
}

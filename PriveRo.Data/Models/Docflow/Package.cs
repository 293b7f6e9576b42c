using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using PriveRo.Data.Models.Api;
using PriveRo.Data.Models.BaseTypes;
using PriveRo.Data.Models.Docflow.Templates;
using PriveRo.Data.Models.Enums;
using PriveRo.Data.Models.Identity;
using File = PriveRo.Data.Models.BaseTypes.File;

namespace PriveRo.Data.Models.Docflow
{
    /// <summary>Пакет документооборота</summary>
    public class Package
    {
        /// <summary>Информация об участнике документооборота, который отправляет пакет/документ</summary>
        [NotMapped]
        private ParticipantInfo _sender;

        /// <summary>Информация об участнике документооборота, который принимает пакет/документ</summary>
        [NotMapped]
        private ParticipantInfo _receiver;

        /// <summary>Дополнительная информация, которая может быть задана при обмене</summary>
        [NotMapped] 
        private ExtendedPackageInfo _extensionInfo;

        /// <summary>Идентификатор пакета</summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        [Description("Идентификатор пакета")]
        public Guid PackageGuid { get; set; }

        /// <summary>Идентификатор документооборота</summary>
        [ForeignKey("Docflow")]
        [Description("Идентификатор документооборота")]
        public Guid DocflowGuid { get; set; }

        /// <summary>Идентификатор статуса транспортного контейнера</summary>
        [ForeignKey("State")]
        [Description("Статус транспортного контейнера")]
        public PackageStateOption StateId { get; set; }

        /// <summary>Идентификатор типа транзакции</summary>
        [ForeignKey("Transaction")]
        [Description("Тип транзакции")]
        public Guid TransactionGuid { get; set; }

        /// <summary>Идентификатор подписанта</summary>
        [ForeignKey("Encryptor")]
        [Description("Идентификатор подписанта")]
        public Guid? EncryptorGuid { get; set; }

        /// <summary>Идентификатор файла</summary>
        [ForeignKey("File")]
        [Description("Идентификатор файла")]
        public Guid? FileGuid { get; set; }

        /// <summary>Идентификатор отправителя</summary>
        [ForeignKey("PackageSender")]
        [Description("Идентификатор отправителя")]
        public Guid? SenderGuid { get; set; }
        
        /// <summary>Идентификатор получателя</summary>
        [ForeignKey("PackageReceiver")]
        [Description("Идентификатор получателя")]
        public Guid? ReceiverGuid { get; set; }

        /// <summary>Наименование транспортного контейнера</summary>
        [Description("Наименование транспортного контейнера")]
        public string Name { get; set; }

        /// <summary>Дата создания транспортного контейнера</summary>
        [Description("Дата создания транспортного контейнера")]
        public DateTime CreationDate { get; set; }

        /// <summary>Дата отправки транспортного контейнера</summary>
        [Description("Дата отправки транспортного контейнера")]
        public DateTime? SentDate { get; set; }

        /// <summary>Признак, выгружался ли транспортный контейнер партнеру/абоненту или нет</summary>
        [Description("Признак, выгружался ли транспортный контейнер партнеру/абоненту или нет")]
        public DateTime? DateUploaded { get; set; }

        /// <summary>Признак необходимости подписания контрагентом</summary>
        [Description("Признак необходимости подписания контрагентом")]
        public bool IsSignRequired { get; set; }

        /// <summary>Комментарий</summary>
        [Description("Комментарий")]
        public string Comment { get; set; }

        /// <summary>Текст отказа утверждения/аннулирования</summary>
        [Description("Текст отказа утверждения/аннулирования")]
        public string RejectMessage { get; set; }

        /// <summary>Идентификатор операции Dss</summary>
        [Description("Идентификатор операции Dss")]
        public Guid? DssTransactionGuid { get; set; }

        /// <summary>
        /// Navigation for FileGuid. It is null when FileGuid is null.
        /// </summary>
        public virtual File File { get; set; }
        /// <summary>Подписант</summary>
        public virtual Participant Encryptor { get; set; }
        /// <summary>Документооборот</summary>
        public virtual Docflow Docflow { get; set; }
        /// <summary>Тип транзакции</summary>
        public virtual Transaction Transaction { get; set; }
        /// <summary>Статус транспортного контейнера</summary>
        public virtual PackageState State { get; set; }
        /// <summary>Файлы пакета</summary>
        public virtual ICollection<PackageFile> PackageFiles { get; set; }

        /// <summary>Информация об участнике документооборота, который отправляет пакет/документ</summary>
        public virtual DocflowMember PackageSender { get; set; }
        /// <summary>Информация об участнике документооборота, который принимает пакет/документ</summary>
        public virtual DocflowMember PackageReceiver { get; set; }

        #region constructor

        /// <summary>Конструктор по умолчанию</summary>
        public Package()
        {
            // The key is not database-generated, so every new package gets its own Guid here. Rows
            // loaded from the database overwrite it.
            PackageGuid = Guid.NewGuid();
            CreationDate = DateTime.UtcNow;
            StateId = PackageStateOption.Created;
            // This goes through the ExtendedInfo setter, so the new info object gets its
            // back-reference to this package.
            ExtendedInfo = new ExtendedPackageInfo();
            // The collection starts empty, never null, so MainPackageFile and IsAllFilesSigned can
            // enumerate it without a null check.
            PackageFiles = new HashSet<PackageFile>();
        }
        #endregion constructor

        /// <summary>
        /// Returns null when Name is not set.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        [NotMapped]
        public PackageFile MainPackageFile
        {
            // Takes the first element of PackageFiles and returns null when the package has no
            // files.
            get { return PackageFiles.FirstOrDefault(); }
        }

        /// <summary>Данные для отправки</summary>
        [NotMapped]
        public byte[] Data { get; set; }
        
        /// <summary>Признак того, что для всех файлов есть подпись</summary>
        [NotMapped]
        public bool IsAllFilesSigned
        {
            // True for a package with no files. Each file's TransactionDocument, Document and
            // SignedFiles must be loaded, or the check dereferences null.
            get { return !PackageFiles.Any(pf => pf.TransactionDocument.Document.IsSignRequired && !pf.SignedFiles.Any()); }
        }
        
        /// <summary> Дополнительная информация, которая может быть задана при обмене </summary>
        [NotMapped]
        public ExtendedPackageInfo ExtendedInfo
        {
            get { return _extensionInfo; }

            // The value must not be null, because the next line reads Package from it.
            set
            {
                _extensionInfo = value;

                // Keeps both sides of the link consistent. After assignment, ExtendedInfo.Package
                // always refers to this package.
                if (ExtendedInfo.Package != this)
                {
                    ExtendedInfo.Package = this;
                }
            }
        }

        /// <summary>Информация об участнике документооборота, который отправляет пакет/документ</summary>
        [NotMapped]
        public ParticipantInfo Sender
        {
            // The result is cached on first read, so later changes to Transaction or Docflow are
            // not reflected. Transaction, Docflow and the member it picks (Initiator or Recipient)
            // must be loaded. Outbound: Initiator if IsSenderSide, otherwise Recipient. Inbound:
            // Recipient if IsSenderSide, otherwise Initiator, unless IsExchangeWithSos is set.
            // With IsExchangeWithSos, an operator is used whose AbonentId is the first three
            // characters of Recipient.GlobalId, e.g. "ABC1234" gives "ABC". GlobalId must be at
            // least three characters, or Substring throws.
            get
            {
                if (_sender != null)
                    return _sender;

                //Если транзакция исходящая
                if (Transaction.IsOutbound)
                {
                    //Если текущий участник является отправителем
                    if (Transaction.IsSenderSide)
                    {
                        _sender = ParticipantInfo.GetParticipantInfo(Docflow.Initiator);
                    }
                    //Если текущий участник является получателем
                    else
                    {
                        _sender = ParticipantInfo.GetParticipantInfo(Docflow.Recipient);
                    }
                }
                //Если транзакция входящая
                else
                {
                    //Если текущий участник является отправителем
                    if (Transaction.IsSenderSide)
                    {
                        // если нужно отправить обмен в SOS, то подставляем "центр" в Sender
                        _sender = Transaction.IsExchangeWithSos
                            ? new ParticipantInfo {AbonentId = Docflow.Recipient.GlobalId.Substring(0, 3), Type = EntityTypeOption.Operator}
                            : ParticipantInfo.GetParticipantInfo(Docflow.Recipient);
                    }
                    //Если текущий участник является получателем
                    else
                    {
                        // если нужно отправить обмен в SOS, то подставляем "центр" в Sender
                        _sender = Transaction.IsExchangeWithSos
                            ? new ParticipantInfo {AbonentId = Docflow.Recipient.GlobalId.Substring(0, 3), Type = EntityTypeOption.Operator}
                            : ParticipantInfo.GetParticipantInfo(Docflow.Initiator);
                    }
                }
                return _sender;
            }
        }

        /// <summary>Информация об участнике документооборота, который принимает пакет/документ</summary>
        [NotMapped]
        public ParticipantInfo Receiver
        {
            // Cached like Sender, and always the opposite party for the same flags. Outbound:
            // Recipient if IsSenderSide, otherwise Initiator. With IsExchangeWithSos, an operator
            // is used instead, built from the first three characters of Initiator.GlobalId when
            // IsSenderSide and of Recipient.GlobalId otherwise. Inbound: Initiator if
            // IsSenderSide, otherwise Recipient.
            get
            {
                if (_receiver != null)
                    return _receiver;

                //Если транзакция исходящая
                if (Transaction.IsOutbound)
                {
                    //Если текущий участник является отправителем
                    if (Transaction.IsSenderSide)
                    {
                        // если нужно отправить обмен в SOS, то подставляем "центр" в Receiver
                        _receiver = Transaction.IsExchangeWithSos
                            ? new ParticipantInfo {AbonentId = Docflow.Initiator.GlobalId.Substring(0, 3), Type = EntityTypeOption.Operator}
                            : ParticipantInfo.GetParticipantInfo(Docflow.Recipient);
                    }
                    //Если текущий участник является получателем
                    else
                    {
                        // если нужно отправить обмен в SOS, то подставляем "центр" в Receiver
                        _receiver = Transaction.IsExchangeWithSos
                            ? new ParticipantInfo {AbonentId = Docflow.Recipient.GlobalId.Substring(0, 3), Type = EntityTypeOption.Operator}
                            : ParticipantInfo.GetParticipantInfo(Docflow.Initiator);
                    }
                }
                //Если транзакция входящая
                else
                {
                    //Если текущий участник является отправителем
                    if (Transaction.IsSenderSide)
                    {
                        _receiver = ParticipantInfo.GetParticipantInfo(Docflow.Initiator);
                    }
                    //Если текущий участник является получателем
                    else
                    {
                        _receiver = ParticipantInfo.GetParticipantInfo(Docflow.Recipient);
                    }
                }
                return _receiver;
            }
        }

        #region static
        /// <summary>Идентификатор отправителя для транзакции и документооборота</summary>
		/// <param name="docflow">Документооборот</param>
		/// <param name="transaction">Транзакция</param>
		public static Guid? GetSenderGuid(Docflow docflow, Transaction transaction)
        {
			// Mirrors Sender as a foreign-key value. It stays null for an inbound exchange with
			// SOS, because there the sender is an operator and not a docflow member.
			Guid? senderGuid = null;
			if (transaction.IsOutbound)
			{
				senderGuid = transaction.IsSenderSide ? docflow.InitiatorGuid : docflow.RecipientGuid;
			}
			else if (!transaction.IsExchangeWithSos)
				senderGuid = transaction.IsSenderSide ? docflow.RecipientGuid : docflow.InitiatorGuid;

			return senderGuid;
        }

        /// <summary>Идентификатор получателя для транзакции и документооборота</summary>
		/// <param name="docflow">Документооборот</param>
		/// <param name="transaction">Транзакция</param>
		public static Guid? GetReceiverGuid(Docflow docflow, Transaction transaction)
        {
			// Mirrors Receiver as a foreign-key value. It stays null for an outbound exchange with
			// SOS, because there the receiver is an operator and not a docflow member.
			Guid? receiverGuid = null;
			if (transaction.IsOutbound)
			{
			    if (!transaction.IsExchangeWithSos)
			        receiverGuid = transaction.IsSenderSide ? docflow.RecipientGuid : docflow.InitiatorGuid;
			}
			else
				receiverGuid = transaction.IsSenderSide ? docflow.InitiatorGuid : docflow.RecipientGuid;

            return receiverGuid;
        }
        #endregion
    }
}

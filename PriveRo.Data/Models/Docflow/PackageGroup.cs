/*
 * Persisted group of packages with a name, a state, creation and sent dates, optional sender,
 * receiver, docflow group and file, and a byte array kept only in memory. Each nullable Guid is
 * the foreign key for the navigation property named in its ForeignKey attribute. The state is
 * referenced by enum value in PackageGroupState, whose key is that value itself.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriveRo.Data.Models.Identity;

using PriveRo.Data.Models.BaseTypes;
using PriveRo.Data.Models.Enums;

namespace PriveRo.Data.Models.Docflow

{
    public class  PackageGroup
    {
        /// <summary>
        /// A new group gets its own key, a UTC creation time and the Created state; SentDate stays
        /// null until it is set.
        /// </summary>
        public PackageGroup()
        {
            PackageGroupGuid = Guid.NewGuid();
            CreationDate = DateTime.UtcNow;
            StateId = PackageGroupStateOption.Created;
        }

        [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
        [Description("Идентификатор пачки первичек")]
        public Guid PackageGroupGuid { get; set; }

        [Description("Статус транспортного контейнера")]
        [ForeignKey(nameof(State))]
        public PackageGroupStateOption StateId { get; set; }

        [Description("Идентификатор отправителя")]
        [ForeignKey(nameof(PackageSender))]
        public Guid? SenderGuid { get; set; }

        [Description("Идентификатор получателя")]
        [ForeignKey(nameof(PackageReceiver))]
        public Guid? ReceiverGuid { get; set; }

        [Description("Идентификатор пакета ДО")]
        [ForeignKey(nameof(Group))]
        public Guid? GroupGuid { get; set; }

        [Description("Идентификатор файла")]
        [ForeignKey(nameof(File))]
        public Guid? FileGuid { get; set; }
        
        public virtual File File
        {
            get;
            set;
        }

        [Required, MaxLength(255)]
        [Description("Наименование пакета")]
        public string Name { get; set; }

        [Description("Дата создания транспортного контейнера")]
        public DateTime CreationDate { get; set; }
        
        [Description("Дата отправки транспортного контейнера")]
        public DateTime? SentDate { get; set; }

        public virtual  PackageGroupState State
        {
            get;
            set;
        }

        public virtual  DocflowMember PackageSender
        {
            get;
            set;
        }

        public virtual  DocflowMember PackageReceiver
        {
            get;
            set;
        }

        public virtual DocflowGroup Group
        {
            get;
            set;
        }

        /// <summary>
        /// NotMapped keeps these bytes out of the table, so they are null after the entity is read
        /// back and must be filled separately.
        /// </summary>
        [NotMapped]
        public byte[] Data { get; set; }
    }

    

    /// <summary>
    /// Lookup table for group states. StateId is the enum value itself and is not generated by the
    /// database, so every state that PackageGroup uses needs a row with that key.
    /// </summary>
    public class PackageGroupState
    {
        //NOTE: Уникальный идентификатор состояния
        [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
        public PackageGroupStateOption StateId { get; set; }
        //NOTE: Наименование состояния
        [Required, MaxLength(40)]
        public string Name { get; set; }

        public PackageGroupState()
        {
        }

        public PackageGroupState(PackageGroupStateOption stateId, string name)
        {
            StateId = stateId;
            Name = name;
        }
    }
}

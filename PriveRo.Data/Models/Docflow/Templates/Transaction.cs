/*
 * A template step of a docflow. Each transaction belongs to the template named by TemplateId, may
 * follow one previous transaction, and lists the transactions that follow it, so steps form chains
 * that can branch. The NotMapped flags classify a step by matching TemplateId and Code against
 * fixed pairs, so the same Code means different things under different templates. The matches are
 * exact string comparisons, so Code must keep its leading zero.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;

using PriveRo.Data.Models.Enums;

namespace PriveRo.Data.Models.Docflow.Templates
{
    public class Transaction
    {
        [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Guid TransactionGuid { get; set; }

        /// <summary>
        /// The enum value itself is the foreign key to DocflowTemplate, and it is the value every
        /// flag below tests.
        /// </summary>
        [ForeignKey(nameof(DocflowTemplate))]
        public DocflowTypeOption TemplateId { get; set; }

        /// <summary>
        /// Null marks a first step with no predecessor.
        /// </summary>
        [ForeignKey(nameof(PreviousTransaction))]
        public Guid? PreviousTransactionGuid { get; set; }

        [Required, MaxLength(3)]
        public string Code { get; set; }

        [Required, MaxLength(100)]
        public string TypeName { get; set; }

        public bool IsExchangeWithSos { get; set; }

        public bool IsSenderSide { get; set; }

        public bool IsOutbound { get; set; }

        public bool IsAuto { get; set; }

        public virtual DocflowTemplate DocflowTemplate { get; set; }

        public virtual Transaction PreviousTransaction { get; set; }

        public virtual ICollection<Transaction> NextTransactions { get; set; }

        public virtual ICollection<TransactionDocument> TransactionDocuments { get; set; }

        [NotMapped]
        public List<Transaction> PreviousTransactions
        {
            // Walks back through PreviousTransaction until it reaches null and returns the
            // predecessors nearest first, without this transaction. Example: C after B after A
            // gives [B, A], and a first step gives an empty list. The walk ends at the first
            // navigation property that reads as null.
            get
            {
                var previous = new List<Transaction>();

                var transaction = PreviousTransaction;

                while (transaction != null)
                {
                    previous.Add(transaction);
                    transaction = transaction.PreviousTransaction;
                }

                return previous;
            }
        }

        /// <summary>
        /// These three flags each pin one template to one code: Unformalized with "04", Draft with
        /// "04", and Draft with "15".
        /// </summary>
        [NotMapped]
        public bool IsUnformalAnswer =>
            TemplateId == DocflowTypeOption.Unformalized && Code == "04";

        [NotMapped]
        public bool IsDraftAnswer =>
            TemplateId == DocflowTypeOption.Draft && Code == "04";

        [NotMapped]
        public bool IsDraftSign =>
            TemplateId == DocflowTypeOption.Draft && Code == "15";

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, this reads as three groups. The first is
        /// Invoices with "09". The second is Unformalized, Act, Torg12, Act25, Torg26 or a draft
        /// answer with "04". The third is any UPD template with "09" or "11". Example: UPD2019 with
        /// "11" is true, and Act with "09" is false.
        /// </summary>
        [NotMapped]
        public bool IsAnswer => TemplateId == DocflowTypeOption.Invoices && Code == "09"
                                || (TemplateId is DocflowTypeOption.Unformalized
                                || TemplateId is DocflowTypeOption.Act
                                || TemplateId is DocflowTypeOption.Torg12
                                || TemplateId is DocflowTypeOption.Act25
                                || TemplateId is DocflowTypeOption.Torg26
                                || IsDraftAnswer) && Code == "04"
                                || (TemplateId is DocflowTypeOption.UPD
                                || TemplateId is DocflowTypeOption.UPD2019
                                || TemplateId is DocflowTypeOption.UPD2021) &&
                                (Code == "09" || Code == "11");

        /// <summary>
        /// Act, Torg12, Act25 and Torg26 match "07", Unformalized matches "08", and the UPD
        /// templates match "15". Unformalized with "07" counts as IsAnnulmentProposal instead.
        /// </summary>
        [NotMapped]
        public bool IsAnnulmentReply => (TemplateId is DocflowTypeOption.Act && Code == "07")
                                      || (TemplateId is DocflowTypeOption.Torg12 && Code == "07")
                                      || (TemplateId is DocflowTypeOption.Act25 && Code == "07")
                                      || (TemplateId is DocflowTypeOption.Torg26 && Code == "07")
                                      || (TemplateId is DocflowTypeOption.Unformalized && Code == "08")
                                      || ((TemplateId is DocflowTypeOption.UPD
                                           || TemplateId is DocflowTypeOption.UPD2019
                                           || TemplateId is DocflowTypeOption.UPD2021) && Code == "15");

        /// <summary>
        /// Code "05" counts for Unformalized, Act, Torg12, Act25 and Torg26, and code "02" counts
        /// for Invoices, UPD and UPD2019. UPD2021 appears in no pair, so it never sets this flag.
        /// </summary>
        [NotMapped]
        public bool IsConfirmationDateReceipt =>
             //по НПА есть, в алгоритмах нет
             (TemplateId is DocflowTypeOption.Unformalized && Code == "05")
             || (TemplateId is DocflowTypeOption.Invoices && Code == "02")
             || (TemplateId is DocflowTypeOption.Act && Code == "05")
             || (TemplateId is DocflowTypeOption.Torg12 && Code == "05")
             //по НПА есть, в алгоритмах нет конец
             || (TemplateId is DocflowTypeOption.UPD && Code == "02")
             || (TemplateId is DocflowTypeOption.UPD2019 && Code == "02")
             || (TemplateId is DocflowTypeOption.Act25 && Code == "05")
             || (TemplateId is DocflowTypeOption.Torg26 && Code == "05");

        /// <summary>
        /// Act25 and Torg26 match "06", Unformalized matches "07", and the UPD templates match
        /// "14". Act and Torg12 have no pair here.
        /// </summary>
        [NotMapped]
        public bool IsAnnulmentProposal => (TemplateId is DocflowTypeOption.Act25 && Code == "06")
                                             || (TemplateId is DocflowTypeOption.Torg26 && Code == "06")
                                             || (TemplateId is DocflowTypeOption.Unformalized && Code == "07")
                                             || ((TemplateId is DocflowTypeOption.UPD
                                                  || TemplateId is DocflowTypeOption.UPD2019
                                                  || TemplateId is DocflowTypeOption.UPD2021)
                                                 // так сделано именно так в алгоритмах + такая формулировка кода исправления 
                                                 // "Устраняет некорректную статическую информацию 
                                                 // в исходном документе посредством передачи корректирующего УПД"
                                                 // Без кода 14 УУ пишут, что "в электронном документе обнаружены ошибки"
                                                 && Code == "14");

        /// <summary>
        /// True only for UPD or UPD2019 with "03"; UPD2021 with "03" gives false.
        /// </summary>
        [NotMapped]
        // подтверждение даты отправки
        public bool IsConfirmationDateSent =>
            (TemplateId is DocflowTypeOption.UPD
            || TemplateId is DocflowTypeOption.UPD2019)
            && Code == "03";

        /// <summary>
        /// Code "03" counts under Unformalized, Act, Act25 and Torg26, and code "06" counts under
        /// UPD, UPD2019 and UPD2021. Torg12 and Invoices match nothing here.
        /// </summary>
        [NotMapped]
        public bool NoticeOfReciept =>
             //по алгоритмам есть, а по НПА нет
             (TemplateId is DocflowTypeOption.Unformalized && Code == "03")
            || (TemplateId is DocflowTypeOption.Act && Code == "03")
            //по алгоритмам есть, а по НПА нет
            // УПД СЧФ
            || (TemplateId is DocflowTypeOption.UPD && Code == "06")
            || (TemplateId is DocflowTypeOption.UPD2019 && Code == "06")
            //уточняющий
            || (TemplateId is DocflowTypeOption.UPD2021 && Code == "06")
            //по алгоритмам есть, а по НПА нет конец
            || (TemplateId is DocflowTypeOption.Act25 && Code == "03")
            || (TemplateId is DocflowTypeOption.Torg26 && Code == "03");

        /// <summary>
        /// Example: Code "04" with TypeName T gives "04 T".
        /// </summary>
        public override string ToString() => $"{Code} {TypeName}";
    }
}

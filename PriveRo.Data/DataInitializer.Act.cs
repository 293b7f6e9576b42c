/*
 * Seeds the reference data for the Act docflow: a template row, three document kinds with their
 * versions, and the sending-side and receiving-side transactions, each tied to the documents it
 * carries through TransactionDocument join rows. Entities are linked by navigation properties
 * instead of keys, so EF Core fills in the foreign keys when the single SaveChanges at the end
 * runs. Several lookups by Knd read documents that must already be in the database, so documents
 * with Knd 1115110, 1115112 and 1115113 have to be saved before AddAktData is called. The sending
 * and receiving sets largely mirror each other, the receiving entry of a step having the opposite
 * IsOutbound, with the date confirmation present only on the sending side.
 */
using System;
using System.Linq;
using PriveRo.Data.Models.Docflow;
using PriveRo.Data.Models.Docflow.Templates;
using PriveRo.Data.Models.Enums;
using Microsoft.EntityFrameworkCore;

namespace PriveRo.Data
{
    public partial class DataInitializer
    {
        #region AK
        /// <summary>
        /// Adds everything to the shared _context and commits once at the end; if any lookup
        /// throws, SaveChanges is never reached and nothing from this method is written, though the
        /// added entities stay tracked by the context. Nothing here checks for existing rows, so a
        /// second call would add a second full set with fresh GUIDs.
        /// </summary>
        private void AddAktData()
        {
            // The template is created for DocflowTypeOption.Act, the same value later given to
            // every transaction's TemplateId in this method.
            _context.DocflowTemplates.Add(new DocflowTemplate(DocflowTypeOption.Act, Constants.Docflow.EDI.DirectionGuid, "21", "АктПриемаСдачи"));

            // The Regex describes the expected file name: the prefix, two segments of 4 to 46
            // characters of any kind (underscores included, since . matches them), exactly 8
            // digits, and a final segment of 1 to 36 characters before .XML. For example
            // DP_IAKTPRM_ABCD_EFGH_12345678_1.XML matches, while the same name with a 7-digit
            // middle part does not, because no _\d{8}_ run can be found.
            var dpIaktprm = new Document
            {
                DocumentGuid = Guid.NewGuid(),
                Knd = "1175006",
                DocumentTypeName = "акт",
                IsCompressed = true,
                IsEncrypted = false,
                IsSignRequired = true,
                Regex = @"^DP_IAKTPRM_.{4,46}_.{4,46}_\d{8}_.{1,36}\.XML$",
            };
            _context.Documents.Add(dpIaktprm);

            // The version points back to its document through the Document navigation, so EF Core
            // sets the foreign key on save; only this version names a print template, the other
            // two versions set just a schema file.
            var dpIaktprm501 = new DocumentVersion
            {
                VersionGuid = Guid.NewGuid(),
                Version = "5.01",
                StartDate = new DateTime(2012, 3, 22),
                SchemaFileName = @"DP_IAKTPRM_1_987_00_05_01_02.xsd",
                PrintTemplateFileName = @"AKTPRM.xslt",
                Document = dpIaktprm
            };
            _context.DocumentVersions.Add(dpIaktprm501);

            var dpZaktprm = new Document
            {
                DocumentGuid = Guid.NewGuid(),
                Knd = "1175007",
                DocumentTypeName = "ТЗ",
                IsCompressed = true,
                IsEncrypted = false,
                IsSignRequired = true,
                Regex = @"^DP_ZAKTPRM_.{4,46}_.{4,46}_\d{8}_.{1,36}\.XML$",
            };
            _context.Documents.Add(dpZaktprm);

            // The DP_ZAKTPRM document is linked to just two transactions, the acceptance result on
            // each side, where it rides under join code 03.
            var dpZaktprm501 = new DocumentVersion
            {
                VersionGuid = Guid.NewGuid(),
                Version = "5.01",
                StartDate = new DateTime(2012, 3, 22),
                SchemaFileName = @"DP_ZAKTPRM_1_990_00_05_01_02.xsd",
                Document = dpZaktprm
            };
            _context.DocumentVersions.Add(dpZaktprm501);

            var dpPrannul = new Document
            {
                DocumentGuid = Guid.NewGuid(),
                Knd = "1115119",
                DocumentTypeName = "аннулирование",
                IsCompressed = true,
                IsEncrypted = false,
                IsSignRequired = true,
                Regex = @"^DP_PRANNUL_.{4,46}_.{4,46}_\d{8}_.{1,36}\.XML$",
            };
            _context.Documents.Add(dpPrannul);

            var dpPrannul101 = new DocumentVersion
            {
                VersionGuid = Guid.NewGuid(),
                Version = "1.01",
                Document = dpPrannul,
                SchemaFileName = @"DP_PRANNUL_1_985_00_01_01_01.xsd"
            };
            _context.DocumentVersions.Add(dpPrannul101);


            // First sending-side step, the sender's outgoing act data carrying dpIaktprm under
            // code 01. Code, TypeName and TemplateId repeat across sides, so the IsSenderSide,
            // IsOutbound and IsAuto flags are what tell otherwise matching Transaction rows apart.
            var sendingActInfo = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "01",
                TemplateId = DocflowTypeOption.Act,
                TypeName = "СведенияИсполнителя",
                IsExchangeWithSos = false,
                IsSenderSide = true,
                IsOutbound = true,
                IsAuto = false,
            };
            _context.Transactions.Add(sendingActInfo);
            // The join row's Code is numbered separately from the transaction's Code; for example
            // the receipt confirmation is transaction 03 but its document entry is 02, and the
            // acceptance result is transaction 04 with entries 03 and 04.
            _context.TransactionDocuments.Add(new TransactionDocument
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = sendingActInfo,
                Document = dpIaktprm,
                Code = "01"
            });

            //Подтверждение даты поступления АК
            var sendingDateConfirmation = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "05",
                TemplateId = DocflowTypeOption.Act,
                TypeName = "ПодтверждениеДатыПоступленияАкт",
                IsExchangeWithSos = true,
                IsSenderSide = true,
                IsOutbound = false,
                IsAuto = false,
            };
            // The date confirmation is the only transaction here with IsExchangeWithSos set, and
            // it has no counterpart among the receiving transactions.
            _context.Transactions.Add(sendingDateConfirmation);
            // Single queries the database, not the entities added above, and throws if there is no
            // document with Knd 1115112 or more than one; the other lookups use First, which
            // throws only when none exists and otherwise takes the first match.
            _context.TransactionDocuments.Add(new TransactionDocument
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = sendingDateConfirmation,
                Document = _context.Documents.Single(d => d.Knd == "1115112"),
                Code = "05"
            });

            //Подтверждение получения АК
            var sendingReceiptConfirmation = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "03",
                TemplateId = DocflowTypeOption.Act,
                TypeName = "ПодтверждениеПолученияАкт",
                IsExchangeWithSos = false,
                IsSenderSide = true,
                IsOutbound = false,
                IsAuto = false,
                PreviousTransaction = sendingActInfo,
            };
            // PreviousTransaction links this step to sendingActInfo, so the confirmation is
            // modelled as following the act data; the date confirmation and the acceptance result
            // on this side set no predecessor.
            _context.Transactions.Add(sendingReceiptConfirmation);
            // Each First call runs its own query; receivingReceiptConfirmation looks up the same
            // Knd 1115110 for its document entry under the same code 02.
            _context.TransactionDocuments.Add(new TransactionDocument
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = sendingReceiptConfirmation,
                Document = _context.Documents.First(d => d.Knd == "1115110"),
                Code = "02"
            });

            //результат приема
            var sendingAcceptanceResult = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "04",
                TemplateId = DocflowTypeOption.Act,
                TypeName = "РезультатПриемаАкт",
                IsExchangeWithSos = false,
                IsSenderSide = true,
                IsOutbound = false,
                IsAuto = false,
            };
            // The acceptance result carries two documents, dpZaktprm under code 03 and the Knd
            // 1115113 document under code 04, added as two separate join rows below.
            _context.Transactions.Add(sendingAcceptanceResult);
            _context.TransactionDocuments.Add(new TransactionDocument
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = sendingAcceptanceResult,
                Document = dpZaktprm,
                Code = "03"
            });
            // The Knd 1115113 document appears under code 04 in every acceptance result and
            // cancellation result transaction on both sides, six join rows in total.
            _context.TransactionDocuments.Add(new TransactionDocument
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = sendingAcceptanceResult,
                Document = _context.Documents.First(d => d.Knd == "1115113"),
                Code = "04"
            });

            //аннулирование
            var sendingCancellationInbound = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "06",
                TemplateId = DocflowTypeOption.Act,
                TypeName = "Аннулирование",
                IsExchangeWithSos = false,
                IsSenderSide = true,
                IsOutbound = false,
                IsAuto = false,
            };
            // Cancellation exists twice per side, inbound and outbound, with identical Code 06 and
            // TypeName; only IsOutbound tells the two rows apart. This sending-side inbound
            // cancellation has no predecessor.
            _context.Transactions.Add(sendingCancellationInbound);
            _context.TransactionDocuments.Add(new TransactionDocument
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = sendingCancellationInbound,
                Document = dpPrannul,
                Code = "06"
            });
            // Same code and type as the inbound cancellation above, differing only in IsOutbound;
            // it is the predecessor of the inbound cancellation result further down.
            var sendingCancellationOutbound = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "06",
                TemplateId = DocflowTypeOption.Act,
                TypeName = "Аннулирование",
                IsExchangeWithSos = false,
                IsSenderSide = true,
                IsOutbound = true,
                IsAuto = false,
            };
            // The one dpPrannul instance is linked to every cancellation and cancellation result
            // transaction, eight join rows pointing at a single Document.
            _context.Transactions.Add(sendingCancellationOutbound);
            _context.TransactionDocuments.Add(new TransactionDocument
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = sendingCancellationOutbound,
                Document = dpPrannul,
                Code = "06"
            });

            //результат приема аннулирования
            var sendingCancellationResultOutbound = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "07",
                TemplateId = DocflowTypeOption.Act,
                TypeName = "РезультатПриемаАннулирование",
                IsExchangeWithSos = false,
                IsSenderSide = true,
                IsOutbound = true,
                IsAuto = false,
                PreviousTransaction = sendingCancellationInbound
            };
            // A result points at the cancellation travelling the opposite way: this outbound
            // result follows the inbound cancellation, and the inbound result added after it
            // follows the outbound one.
            _context.Transactions.Add(sendingCancellationResultOutbound);
            // A cancellation result carries the cancellation document again under 06, plus the Knd
            // 1115113 document under 04 added next.
            _context.TransactionDocuments.Add(new TransactionDocument
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = sendingCancellationResultOutbound,
                Document = dpPrannul,
                Code = "06"
            });
            _context.TransactionDocuments.Add(new TransactionDocument
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = sendingCancellationResultOutbound,
                Document = _context.Documents.First(d => d.Knd == "1115113"),
                Code = "04"
            });
            // Mirror of the outbound result above with IsOutbound cleared; its predecessor is the
            // sender's own outbound cancellation.
            var sendingCancellationResultInbound = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "07",
                TemplateId = DocflowTypeOption.Act,
                TypeName = "РезультатПриемаАннулирование",
                IsExchangeWithSos = false,
                IsSenderSide = true,
                IsOutbound = false,
                IsAuto = false,
                PreviousTransaction = sendingCancellationOutbound
            };
            _context.Transactions.Add(sendingCancellationResultInbound);
            _context.TransactionDocuments.Add(new TransactionDocument
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = sendingCancellationResultInbound,
                Document = dpPrannul,
                Code = "06"
            });
            _context.TransactionDocuments.Add(new TransactionDocument
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = sendingCancellationResultInbound,
                Document = _context.Documents.First(d => d.Knd == "1115113"),
                Code = "04"
            });



            #region Recieving transactions

            //Recieving
            var receivingActInfo = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "01",
                TemplateId = DocflowTypeOption.Act,
                TypeName = "СведенияИсполнителя",
                IsExchangeWithSos = false,
                IsSenderSide = false,
                IsOutbound = false,
                IsAuto = false,
            };
            // Receiving side starts here; its act data is inbound and reuses dpIaktprm with the
            // same join code 01 as the sending side.
            _context.Transactions.Add(receivingActInfo);
            _context.TransactionDocuments.Add(new TransactionDocument
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = receivingActInfo,
                Document = dpIaktprm,
                Code = "01"
            });

            // This is the only transaction with IsAuto set: on the receiving side the receipt
            // confirmation is outgoing and follows receivingActInfo, whereas the sending-side
            // confirmation is inbound and not automatic.
            var receivingReceiptConfirmation = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "03",
                TemplateId = DocflowTypeOption.Act,
                TypeName = "ПодтверждениеПолученияАкт",
                IsExchangeWithSos = false,
                IsSenderSide = false,
                IsOutbound = true,
                IsAuto = true,
                PreviousTransaction = receivingActInfo
            };
            _context.Transactions.Add(receivingReceiptConfirmation);
            _context.TransactionDocuments.Add(new TransactionDocument
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = receivingReceiptConfirmation,
                Document = _context.Documents.First(d => d.Knd == "1115110"),
                Code = "02"
            });

            //результат приема
            var receivingAcceptanceResult = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "04",
                TemplateId = DocflowTypeOption.Act,
                TypeName = "РезультатПриемаАкт",
                IsExchangeWithSos = false,
                IsSenderSide = false,
                IsOutbound = true,
                IsAuto = false,
            };
            // The receiving acceptance result is outbound and, unlike its sending-side
            // counterpart, is itself a predecessor: the receiver's outbound cancellation below
            // follows it.
            _context.Transactions.Add(receivingAcceptanceResult);
            _context.TransactionDocuments.Add(new TransactionDocument
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = receivingAcceptanceResult,
                Document = dpZaktprm,
                Code = "03"
            });
            _context.TransactionDocuments.Add(new TransactionDocument
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = receivingAcceptanceResult,
                Document = _context.Documents.First(d => d.Knd == "1115113"),
                Code = "04"
            });

            //аннулирование
            var receivingCancellationOutbound = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "06",
                TemplateId = DocflowTypeOption.Act,
                TypeName = "Аннулирование",
                IsExchangeWithSos = false,
                IsSenderSide = false,
                IsOutbound = true,
                IsAuto = false,
                PreviousTransaction = receivingAcceptanceResult
            };
            // The outbound cancellation on the receiving side follows receivingAcceptanceResult,
            // while the inbound one added next has no predecessor, as with the sending side's
            // inbound cancellation.
            _context.Transactions.Add(receivingCancellationOutbound);
            _context.TransactionDocuments.Add(new TransactionDocument
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = receivingCancellationOutbound,
                Document = dpPrannul,
                Code = "06"
            });
            var receivingCancellationInbound = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "06",
                TemplateId = DocflowTypeOption.Act,
                TypeName = "Аннулирование",
                IsExchangeWithSos = false,
                IsSenderSide = false,
                IsOutbound = false,
                IsAuto = false
            };
            _context.Transactions.Add(receivingCancellationInbound);
            _context.TransactionDocuments.Add(new TransactionDocument
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = receivingCancellationInbound,
                Document = dpPrannul,
                Code = "06"
            });

            //результат приема аннулирования
            var receivingCancellationResultInbound = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "07",
                TemplateId = DocflowTypeOption.Act,
                TypeName = "РезультатПриемаАннулирование",
                IsExchangeWithSos = false,
                IsSenderSide = false,
                IsOutbound = false,
                IsAuto = false,
                PreviousTransaction = receivingCancellationOutbound
            };
            // As on the sending side, each result points at the cancellation going the other way:
            // this inbound result follows receivingCancellationOutbound and the outbound result
            // below follows receivingCancellationInbound.
            _context.Transactions.Add(receivingCancellationResultInbound);
            _context.TransactionDocuments.Add(new TransactionDocument
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = receivingCancellationResultInbound,
                Document = dpPrannul,
                Code = "06"
            });
            _context.TransactionDocuments.Add(new TransactionDocument
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = receivingCancellationResultInbound,
                Document = _context.Documents.First(d =>d.Knd == "1115113"),
                Code = "04"
            });
            // Last transaction seeded; together with the one above it closes the receiving side's
            // two cancellation flows, one started by each party.
            var receivingCancellationResultOutbound = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "07",
                TemplateId = DocflowTypeOption.Act,
                TypeName = "РезультатПриемаАннулирование",
                IsExchangeWithSos = false,
                IsSenderSide = false,
                IsOutbound = true,
                IsAuto = false,
                PreviousTransaction = receivingCancellationInbound
            };
            _context.Transactions.Add(receivingCancellationResultOutbound);
            _context.TransactionDocuments.Add(new TransactionDocument
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = receivingCancellationResultOutbound,
                Document = dpPrannul,
                Code = "06"
            });
            _context.TransactionDocuments.Add(new TransactionDocument
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = receivingCancellationResultOutbound,
                Document = _context.Documents.First(d => d.Knd == "1115113"),
                Code = "04"
            });
            #endregion
            // The single SaveChanges writes the template, documents, versions, transactions and
            // join rows together; EF Core orders the inserts by their relationships, so the Add
            // calls above need not follow foreign-key order.
            _context.SaveChanges();
        }
    }
    #endregion
}

/*
 * Seeds the docflow template for unformalized exchange and the transaction graph under it, built
 * in two halves that mirror each other. The first half uses IsSenderSide true. It builds an
 * outbound letter transaction with thirteen attachment documents, then follow-up transactions
 * linked back through PreviousTransaction, then a cross-linked pair of annulment and
 * annulment-result branches. After a SaveChanges, the second half builds the same shape with
 * IsSenderSide false, finding the letter documents again by DocumentTypeName and flipping the
 * direction flags. Many steps fetch documents by Knd with Single, so those documents must already
 * be stored in the database when this runs.
 */
using PriveRo.Data.Models.Docflow;
using PriveRo.Data.Models.Docflow.Templates;
using PriveRo.Data.Models.Enums;
using PriveRo.Utils.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Authentication;

namespace PriveRo.Data
{
    public partial class DataInitializer
    {
        /// <summary>
        /// Nothing here checks for existing rows, so each call inserts a new template, new
        /// transactions and a new set of letter documents. After a repeated call, the name lookups
        /// in the second half pick one of several same-named documents.
        /// </summary>
        private void AddUnformal()
        {
            // The first argument is the same DocflowTypeOption.Unformalized value that every
            // transaction below puts in TemplateId. The direction Guid and the docflow code come
            // from Constants.Docflow.EDI.
            _context.DocflowTemplates.Add(new DocflowTemplate(
                DocflowTypeOption.Unformalized, Constants.Docflow.EDI.DirectionGuid, Constants.Docflow.EDI.DOCFLOW_CODE_UNFORMAL, "НеформализованныйДокументооборот"));

            // Kept in a variable rather than looked up later because it is attached to two
            // transactions: the sender-side letterResultReceiveTransaction and the receiver-side
            // openReceiveTransaction, both under code 03. The same Document instance is linked
            // both times, so both links point at one document record.
            var receivedDoc = new Document()
            {
                DocumentGuid = Guid.NewGuid(),
                DocumentTypeName = "уведомлениеОПринятии",
                IsCompressed = true,
                IsEncrypted = false,
                IsSignRequired = true
            };
            // Added explicitly, unlike the thirteen letter documents below, which enter the
            // context only through the TransactionDocument objects that reference them.
            _context.Documents.Add(receivedDoc);

            // Root of the sender-side chain: outbound, manual (IsAuto false) and with no
            // PreviousTransaction. Both sosTransaction and confirmReceiveTransaction point back to
            // it.
            var notYetTransaction = new Transaction()
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "01",
                TemplateId = DocflowTypeOption.Unformalized,
                TypeName = "Письмо",
                IsExchangeWithSos = false,
                IsSenderSide = true,
                IsOutbound = true,
                IsAuto = false
            };
            _context.Transactions.Add(notYetTransaction);
            // Thirteen attachment kinds with codes 01, 11 to 21, and 50. Each TransactionDocument
            // owns a newly created Document with the same compression, encryption and signing
            // flags. These Document objects are never passed to Documents.Add; they are inserted
            // through the Document navigation when SaveChanges runs. Their DocumentTypeName values
            // are the keys the receiver-side half uses to find them again. If one name here is
            // changed without the matching lookup below, FirstOrDefault finds nothing for it and
            // that receiver-side link stays null.
            _context.TransactionDocuments.AddRange(
                new TransactionDocument()
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = notYetTransaction,
                    Code = "01",
                    Document = new Document()
                    {
                        DocumentGuid = Guid.NewGuid(),
                        DocumentTypeName = "неформализованный",
                        IsCompressed = true,
                        IsEncrypted = false,
                        IsSignRequired = true
                    }
                },
                new TransactionDocument()
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = notYetTransaction,
                    Code = "11",
                    Document = new Document()
                    {
                        DocumentGuid = Guid.NewGuid(),
                        DocumentTypeName = "ТН",
                        IsCompressed = true,
                        IsEncrypted = false,
                        IsSignRequired = true
                    }
                },
                new TransactionDocument()
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = notYetTransaction,
                    Code = "12",
                    Document = new Document()
                    {
                        DocumentGuid = Guid.NewGuid(),
                        DocumentTypeName = "ТТН",
                        IsCompressed = true,
                        IsEncrypted = false,
                        IsSignRequired = true
                    }
                },
                new TransactionDocument()
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = notYetTransaction,
                    Code = "13",
                    Document = new Document()
                    {
                        DocumentGuid = Guid.NewGuid(),
                        DocumentTypeName = "Акт",
                        IsCompressed = true,
                        IsEncrypted = false,
                        IsSignRequired = true
                    }
                },
                new TransactionDocument()
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = notYetTransaction,
                    Code = "14",
                    Document = new Document()
                    {
                        DocumentGuid = Guid.NewGuid(),
                        DocumentTypeName = "АктСверки",
                        IsCompressed = true,
                        IsEncrypted = false,
                        IsSignRequired = true
                    }
                },
                new TransactionDocument()
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = notYetTransaction,
                    Code = "15",
                    Document = new Document()
                    {
                        DocumentGuid = Guid.NewGuid(),
                        DocumentTypeName = "ПлатПоруч",
                        IsCompressed = true,
                        IsEncrypted = false,
                        IsSignRequired = true
                    }
                },
                new TransactionDocument()
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = notYetTransaction,
                    Code = "16",
                    Document = new Document()
                    {
                        DocumentGuid = Guid.NewGuid(),
                        DocumentTypeName = "Договор",
                        IsCompressed = true,
                        IsEncrypted = false,
                        IsSignRequired = true
                    }
                },
                new TransactionDocument()
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = notYetTransaction,
                    Code = "17",
                    Document = new Document()
                    {
                        DocumentGuid = Guid.NewGuid(),
                        DocumentTypeName = "Заказ",
                        IsCompressed = true,
                        IsEncrypted = false,
                        IsSignRequired = true
                    }
                },
                new TransactionDocument()
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = notYetTransaction,
                    Code = "18",
                    Document = new Document()
                    {
                        DocumentGuid = Guid.NewGuid(),
                        DocumentTypeName = "КС-11",
                        IsCompressed = true,
                        IsEncrypted = false,
                        IsSignRequired = true
                    }
                },
                new TransactionDocument()
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = notYetTransaction,
                    Code = "19",
                    Document = new Document()
                    {
                        DocumentGuid = Guid.NewGuid(),
                        DocumentTypeName = "КС-2",
                        IsCompressed = true,
                        IsEncrypted = false,
                        IsSignRequired = true
                    }
                },
                new TransactionDocument()
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = notYetTransaction,
                    Code = "20",
                    Document = new Document()
                    {
                        DocumentGuid = Guid.NewGuid(),
                        DocumentTypeName = "КС-3",
                        IsCompressed = true,
                        IsEncrypted = false,
                        IsSignRequired = true
                    }
                },
                new TransactionDocument()
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = notYetTransaction,
                    Code = "21",
                    Document = new Document()
                    {
                        DocumentGuid = Guid.NewGuid(),
                        DocumentTypeName = "Ведомость",
                        IsCompressed = true,
                        IsEncrypted = false,
                        IsSignRequired = true
                    }
                },
                new TransactionDocument()
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = notYetTransaction,
                    Code = "50",
                    Document = new Document()
                    {
                        DocumentGuid = Guid.NewGuid(),
                        DocumentTypeName = "СтруктурированныеДанные",
                        IsCompressed = true,
                        IsEncrypted = false,
                        IsSignRequired = true
                    }
                }
            );

            // Automatic inbound transaction flagged as exchanged with Sos. It branches from the
            // letter transaction alongside confirmReceiveTransaction, which has the same
            // PreviousTransaction, so the letter has two direct successors.
            var sosTransaction = new Transaction()
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "05",
                TemplateId = DocflowTypeOption.Unformalized,
                TypeName = "ПодтверждениеДатыПоступленияПисьмо",
                IsExchangeWithSos = true,
                IsSenderSide = true,
                IsOutbound = false,
                IsAuto = true,
                PreviousTransaction = notYetTransaction
            };
            _context.Transactions.Add(sosTransaction);
            // Single queries the database, not the entities added above, so exactly one stored
            // document must carry Knd 1115112. Zero or several matches throw, and because this
            // comes before the first SaveChanges, nothing from this method is saved in that case.
            _context.TransactionDocuments.Add(new TransactionDocument()
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = sosTransaction,
                Code = "05",
                Document = _context.Documents
                    .Single(d => d.Knd == "1115112")
            });

            // Manual inbound receipt confirmation on the sender side. The transaction code is 03,
            // but its single document is registered under code 02.
            var confirmReceiveTransaction = new Transaction()
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "03",
                TemplateId = DocflowTypeOption.Unformalized,
                TypeName = "ПодтверждениеПолученияПисьмо",
                IsExchangeWithSos = false,
                IsSenderSide = true,
                IsOutbound = false,
                IsAuto = false,
                PreviousTransaction = notYetTransaction
            };
            _context.Transactions.Add(confirmReceiveTransaction);
            // Same Single rule as above, for Knd 1115110. The receiver-side sosReceiveTransaction
            // links this document again under the same code 02.
            _context.TransactionDocuments.Add(new TransactionDocument()
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = confirmReceiveTransaction,
                Document = _context.Documents
                    .Single(d => d.Knd == "1115110"),
                Code = "02"
            });

            // Chained after the receipt confirmation rather than after the letter, giving letter,
            // then confirmation, then result. Both sender-side annulment transactions branch from
            // this one.
            var letterResultReceiveTransaction = new Transaction()
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "04",
                TemplateId = DocflowTypeOption.Unformalized,
                TypeName = "РезультатПриемаПисьмо",
                IsExchangeWithSos = false,
                IsSenderSide = true,
                IsOutbound = false,
                IsAuto = false,
                PreviousTransaction = confirmReceiveTransaction
            };
            _context.Transactions.Add(letterResultReceiveTransaction);
            // Links the receivedDoc instance created at the top; no query is needed because that
            // object is already tracked.
            _context.TransactionDocuments.Add(new TransactionDocument()
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = letterResultReceiveTransaction,
                Document = receivedDoc,
                Code = "03"
            });
            // The Knd 1115113 document also appears under code 04 in both annulment-result
            // transactions on this side.
            _context.TransactionDocuments.Add(new TransactionDocument()
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = letterResultReceiveTransaction,
                Document = _context.Documents
                    .Single(d => d.Knd == "1115113"),
                Code = "04"
            });

            //ANNUL START
            var annulTransactionRecipient = new Transaction()
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "07",
                TemplateId = DocflowTypeOption.Unformalized,
                TypeName = "Аннулирование",
                IsExchangeWithSos = false,
                IsSenderSide = true,
                IsOutbound = true,
                IsAuto = false,
                PreviousTransaction = letterResultReceiveTransaction
            };
            // annulTransactionRecipient is never passed to Transactions.Add. Adding this
            // TransactionDocument also starts tracking the untracked transaction it references, so
            // the transaction is still inserted on SaveChanges.
            _context.TransactionDocuments.Add(new TransactionDocument()
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = annulTransactionRecipient,
                Document = _context.Documents
                    .Single(d => d.Knd == "1115119"),
                Code = "07"
            });

            // Same type name and code 07 as the outbound annulment above, differing only in
            // IsOutbound. Both start from letterResultReceiveTransaction, so an annulment can be
            // recorded in either direction after the result.
            var annulTransactionSender = new Transaction()
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "07",
                TemplateId = DocflowTypeOption.Unformalized,
                TypeName = "Аннулирование",
                IsExchangeWithSos = false,
                IsSenderSide = true,
                IsOutbound = false,
                IsAuto = false,
                PreviousTransaction = letterResultReceiveTransaction
            };
            // Like its outbound twin, this transaction reaches the context only through this
            // TransactionDocument. The Knd 1115119 document is fetched by a separate Single query
            // each time it is linked.
            _context.TransactionDocuments.Add(new TransactionDocument()
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = annulTransactionSender,
                Document = _context.Documents
                    .Single(d => d.Knd == "1115119"),
                Code = "07"
            });

            // Outbound result that follows the inbound annulment. Its PreviousTransaction is
            // annulTransactionSender, not the outbound annulment, so each result transaction links
            // to the annulment of the opposite direction.
            var resultAnnulTransactionRecipient = new Transaction()
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "08",
                TemplateId = DocflowTypeOption.Unformalized,
                TypeName = "РезультатПриемаАннулирование",
                IsExchangeWithSos = false,
                IsSenderSide = true,
                IsOutbound = true,
                IsAuto = false,
                PreviousTransaction = annulTransactionSender
            };
            _context.Transactions.Add(resultAnnulTransactionRecipient);
            // Every annulment result carries two documents: the Knd 1115119 document under code 07
            // and the Knd 1115113 document under code 04.
            _context.TransactionDocuments.Add(new TransactionDocument()
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = resultAnnulTransactionRecipient,
                Document = _context.Documents
                    .Single(d => d.Knd == "1115119"),
                Code = "07"
            });
            _context.TransactionDocuments.Add(new TransactionDocument()
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = resultAnnulTransactionRecipient,
                Document = _context.Documents
                    .Single(d => d.Knd == "1115113"),
                Code = "04"
            });

            // Mirror of resultAnnulTransactionRecipient: inbound, and following the outbound
            // annulTransactionRecipient.
            var resultAnnulTransactionSender = new Transaction()
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "08",
                TemplateId = DocflowTypeOption.Unformalized,
                TypeName = "РезультатПриемаАннулирование",
                IsExchangeWithSos = false,
                IsSenderSide = true,
                IsOutbound = false,
                IsAuto = false,
                PreviousTransaction = annulTransactionRecipient
            };
            _context.Transactions.Add(resultAnnulTransactionSender);
            _context.TransactionDocuments.Add(new TransactionDocument()
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = resultAnnulTransactionSender,
                Document = _context.Documents
                    .Single(d => d.Knd == "1115119"),
                Code = "07"
            });
            _context.TransactionDocuments.Add(new TransactionDocument()
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = resultAnnulTransactionSender,
                Document = _context.Documents
                    .Single(d => d.Knd == "1115113"),
                Code = "04"
            });

            // Must run before the second half. The FirstOrDefault lookups by DocumentTypeName
            // below query the database, and until this point the thirteen letter documents exist
            // only in memory. Without this call those lookups would find none of them, and the
            // receiver-side attachments would get null documents unless matching rows were already
            // stored. This call also stores the whole sender-side chain, so a failure later in the
            // method leaves that half saved.
            _context.SaveChanges();

            /////////////other
            var sendLetterTransaction = new Transaction()
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "01",
                TemplateId = DocflowTypeOption.Unformalized,
                TypeName = "Письмо",
                IsExchangeWithSos = false,
                IsSenderSide = false,
                IsOutbound = false,
                IsAuto = false
            };
            // Root of the receiver-side chain: the same code 01 and type name as
            // notYetTransaction, but with IsSenderSide and IsOutbound both false and no
            // PreviousTransaction.
            _context.Transactions.Add(sendLetterTransaction);
            // Reuses the letter documents created for the sender side instead of making new ones,
            // matched by DocumentTypeName and keeping the same Code for each kind. FirstOrDefault
            // returns null when no document has the name. When several do, it returns whichever
            // the query yields first, since no ordering is given.
            _context.TransactionDocuments.AddRange(
                new TransactionDocument()
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = sendLetterTransaction,
                    Code = "01",
                    Document = _context.Documents.FirstOrDefault(d => d.DocumentTypeName == "неформализованный")
                },
                new TransactionDocument()
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = sendLetterTransaction,
                    Code = "11",
                    Document = _context.Documents.FirstOrDefault(d => d.DocumentTypeName == "ТН")
                },
                new TransactionDocument()
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = sendLetterTransaction,
                    Code = "12",
                    Document = _context.Documents.FirstOrDefault(d => d.DocumentTypeName == "ТТН")
                },
                new TransactionDocument()
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = sendLetterTransaction,
                    Code = "13",
                    Document = _context.Documents.FirstOrDefault(d => d.DocumentTypeName == "Акт")
                },
                new TransactionDocument()
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = sendLetterTransaction,
                    Code = "14",
                    Document = _context.Documents.FirstOrDefault(d => d.DocumentTypeName == "АктСверки")
                },
                new TransactionDocument()
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = sendLetterTransaction,
                    Code = "15",
                    Document = _context.Documents.FirstOrDefault(d => d.DocumentTypeName == "ПлатПоруч")
                },
                new TransactionDocument()
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = sendLetterTransaction,
                    Code = "16",
                    Document = _context.Documents.FirstOrDefault(d => d.DocumentTypeName == "Договор")
                },
                new TransactionDocument()
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = sendLetterTransaction,
                    Code = "17",
                    Document = _context.Documents.FirstOrDefault(d => d.DocumentTypeName == "Заказ")
                },
                new TransactionDocument()
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = sendLetterTransaction,
                    Code = "18",
                    Document = _context.Documents.FirstOrDefault(d => d.DocumentTypeName == "КС-11")
                },
                new TransactionDocument()
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = sendLetterTransaction,
                    Code = "19",
                    Document = _context.Documents.FirstOrDefault(d => d.DocumentTypeName == "КС-2")
                },
                new TransactionDocument()
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = sendLetterTransaction,
                    Code = "20",
                    Document = _context.Documents.FirstOrDefault(d => d.DocumentTypeName == "КС-3")
                },
                new TransactionDocument()
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = sendLetterTransaction,
                    Code = "21",
                    Document = _context.Documents.FirstOrDefault(d => d.DocumentTypeName == "Ведомость")
                },
                new TransactionDocument()
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = sendLetterTransaction,
                    Code = "50",
                    Document = _context.Documents.FirstOrDefault(d => d.DocumentTypeName == "СтруктурированныеДанные")
                }
            );

            // Receipt confirmation sent from the receiver side. It has the same code 03 and
            // document code 02 as confirmReceiveTransaction, but is outbound and automatic, with
            // IsExchangeWithSos false.
            var sosReceiveTransaction = new Transaction()
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "03",
                TemplateId = DocflowTypeOption.Unformalized,
                TypeName = "ПодтверждениеПолученияПисьмо",
                IsExchangeWithSos = false,
                IsSenderSide = false,
                IsOutbound = true,
                IsAuto = true,
                PreviousTransaction = sendLetterTransaction
            };
            _context.Transactions.Add(sosReceiveTransaction);
            // Same Knd 1115110 document as on the sender side, fetched again from the database by
            // Single, with the same rule that exactly one must exist.
            _context.TransactionDocuments.Add(new TransactionDocument()
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = sosReceiveTransaction,
                Document = _context.Documents
                    .Single(d => d.Knd == "1115110"),
                Code = "02"
            });

            // Outbound result, chained after the automatic confirmation. Both receiver-side
            // annulment transactions branch from it.
            var openReceiveTransaction = new Transaction()
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "04",
                TemplateId = DocflowTypeOption.Unformalized,
                TypeName = "РезультатПриемаПисьмо",
                IsExchangeWithSos = false,
                IsSenderSide = false,
                IsOutbound = true,
                IsAuto = false,
                PreviousTransaction = sosReceiveTransaction
            };
            _context.Transactions.Add(openReceiveTransaction);
            // The shared receivedDoc from the top of the method, so the sender-side and
            // receiver-side results reference one record under code 03.
            _context.TransactionDocuments.Add(new TransactionDocument()
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = openReceiveTransaction,
                Document = receivedDoc,
                Code = "03"
            });
            // Same Knd 1115113 document, under code 04, as the sender-side result.
            _context.TransactionDocuments.Add(new TransactionDocument()
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = openReceiveTransaction,
                Document = _context.Documents
                    .Single(d => d.Knd == "1115113"),
                Code = "04"
            });

            //ANNUL START
            var annulTransactionRecipientSender = new Transaction()
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "07",
                TemplateId = DocflowTypeOption.Unformalized,
                TypeName = "Аннулирование",
                IsExchangeWithSos = false,
                IsSenderSide = false,
                IsOutbound = true,
                IsAuto = false,
                PreviousTransaction = openReceiveTransaction
            };
            // As on the sender side, this annulment transaction enters the context only through
            // this TransactionDocument, which starts tracking it along with the link.
            _context.TransactionDocuments.Add(new TransactionDocument()
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = annulTransactionRecipientSender,
                Document = _context.Documents
                    .Single(d => d.Knd == "1115119"),
                Code = "07"
            });

            // Inbound twin of annulTransactionRecipientSender, differing only in IsOutbound; both
            // follow openReceiveTransaction.
            var annulTransactionSenderSender = new Transaction()
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "07",
                TemplateId = DocflowTypeOption.Unformalized,
                TypeName = "Аннулирование",
                IsExchangeWithSos = false,
                IsSenderSide = false,
                IsOutbound = false,
                IsAuto = false,
                PreviousTransaction = openReceiveTransaction
            };
            _context.TransactionDocuments.Add(new TransactionDocument()
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = annulTransactionSenderSender,
                Document = _context.Documents
                    .Single(d => d.Knd == "1115119"),
                Code = "07"
            });

            // Outbound result that follows the inbound annulTransactionSenderSender, keeping the
            // same cross-direction link as the sender-side results.
            var resultAnnulTransactionRecipientSender = new Transaction()
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "08",
                TemplateId = DocflowTypeOption.Unformalized,
                TypeName = "РезультатПриемаАннулирование",
                IsExchangeWithSos = false,
                IsSenderSide = false,
                IsOutbound = true,
                IsAuto = false,
                PreviousTransaction = annulTransactionSenderSender
            };
            _context.Transactions.Add(resultAnnulTransactionRecipientSender);
            // Same two-document pattern as every annulment result: the Knd 1115119 document under
            // 07 and the Knd 1115113 document under 04.
            _context.TransactionDocuments.Add(new TransactionDocument()
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = resultAnnulTransactionRecipientSender,
                Document = _context.Documents
                    .Single(d => d.Knd == "1115119"),
                Code = "07"
            });
            _context.TransactionDocuments.Add(new TransactionDocument()
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = resultAnnulTransactionRecipientSender,
                Document = _context.Documents
                    .Single(d => d.Knd == "1115113"),
                Code = "04"
            });

            // Inbound result that follows the outbound annulTransactionRecipientSender.
            var resultAnnulTransactionSenderSender = new Transaction()
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "08",
                TemplateId = DocflowTypeOption.Unformalized,
                TypeName = "РезультатПриемаАннулирование",
                IsExchangeWithSos = false,
                IsSenderSide = false,
                IsOutbound = false,
                IsAuto = false,
                PreviousTransaction = annulTransactionRecipientSender
            };
            _context.Transactions.Add(resultAnnulTransactionSenderSender);
            // Each Single here queries the database again rather than reusing an earlier result,
            // so the stored Knd documents must stay unique for every lookup.
            _context.TransactionDocuments.Add(new TransactionDocument()
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = resultAnnulTransactionSenderSender,
                Document = _context.Documents
                    .Single(d => d.Knd == "1115119"),
                Code = "07"
            });
            _context.TransactionDocuments.Add(new TransactionDocument()
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = resultAnnulTransactionSenderSender,
                Document = _context.Documents
                    .Single(d => d.Knd == "1115113"),
                Code = "04"
            });

            // Stores the receiver-side half. The Knd lookups above run before it, so a missing or
            // duplicated Knd document throws here after the sender side has already been saved.
            _context.SaveChanges();
        }
    }
}

/*
 * Seeds the reference data for the ТОРГ-12 docflow format. It adds a template record, two document
 * types with their schema versions, and the transactions that make up the exchange on the sender
 * side and on the receiving side. Each transaction is linked to the documents it carries through
 * TransactionDocument rows. Ten of the fourteen transactions point to the step they follow through
 * PreviousTransaction, forming chains that start at the invoice or at the acceptance result on
 * each side. Documents defined elsewhere are looked up by Knd, so they must already exist, and
 * nothing is written until the single SaveChanges at the end.
 */
using PriveRo.Data.Models;
using PriveRo.Data.Models.Docflow;
using PriveRo.Data.Models.Docflow.Templates;
using PriveRo.Data.Models.Enums;
using System;
using System.Linq;

namespace PriveRo.Data
{
    public partial class DataInitializer
    {
        /// <summary>
        /// Добавление в БД данных о формате ТОРГ 12.
        /// </summary>
        private void AddTorg12Data()
        {
            // Создание данных формата ТОРГ 12.
            _context.DocflowTemplates.Add(new DocflowTemplate(DocflowTypeOption.Torg12,
                PriveRo.Data.Constants.Docflow.EDI.DirectionGuid, "22", "Торг12"));

            // Создание данных ТН.
            var torg12Document = new Document
            {
                DocumentGuid = Guid.NewGuid(),
                DocumentTypeName = "ТН",
                IsCompressed = true,
                IsEncrypted = false,
                IsSignRequired = true,
                Knd = "1175004",
                Regex = @"^DP_OTORG12_.{4,46}_.{4,46}_\d{8}_.{1,36}\.XML$"
            };
            // The filename pattern above is case-sensitive and anchored at both ends. For example,
            // "DP_OTORG12_AAAA_BBBB_12345678_1.XML" matches: two segments of 4 to 46 characters,
            // exactly eight digits, then 1 to 36 characters before ".XML". The same name ending in
            // ".xml" would not match. Because "." also matches underscores, the segment boundaries
            // are not strict.
            _context.Documents.Add(torg12Document);

            // The version is tied to the document by object reference rather than by key, so the
            // link does not depend on an id being assigned before the save. This version carries
            // both a schema file and a print template.
            _context.DocumentVersions.Add(new DocumentVersion()
            {
                VersionGuid = Guid.NewGuid(),
                Version = "5.01",
                StartDate = new DateTime(2012, 3, 22),
                SchemaFileName = "DP_OTORG12_1_986_00_05_01_02.xsd",
                PrintTemplateFileName = "TORG12.xslt",
                Document = torg12Document
            });

            // Создание данных ТОРГ 12 ПДП.
            var torg12PdpDocument = new Document
            {
                DocumentGuid = Guid.NewGuid(),
                DocumentTypeName = "ТП",
                IsCompressed = true,
                IsEncrypted = false,
                IsSignRequired = true,
                Knd = "1175005",
                Regex = @"^DP_PTORG12_.{4,46}_.{4,46}_\d{8}_.{1,36}\.XML$"
            };
            // Built the same way as the ТН document, but with its own Knd and a "DP_PTORG12_"
            // filename prefix, so the two document types cannot match each other's files.
            _context.Documents.Add(torg12PdpDocument);

            // Unlike the ТН version, this version sets no PrintTemplateFileName; only the schema
            // file is recorded.
            _context.DocumentVersions.Add(new DocumentVersion()
            {
                VersionGuid = Guid.NewGuid(),
                Version = "5.01",
                StartDate = new DateTime(2012, 3, 22),
                SchemaFileName = "DP_PTORG12_1_989_00_05_01_02.xsd",
                Document = torg12PdpDocument
            });

            // Создание транзакций.
            var torg12 = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "01",
                TemplateId = DocflowTypeOption.Torg12,
                TypeName = "ТорговаяНакладная",
                IsExchangeWithSos = false,
                IsSenderSide = true,
                IsOutbound = true,
                IsAuto = false
            };
            // Sender-side invoice transaction: outbound and without a PreviousTransaction. It is
            // the root of the chain that the confirmation transactions below refer to.
            _context.Transactions.Add(torg12);
            // Links the invoice transaction to the ТН document created above, using the local
            // variable instead of a lookup.
            _context.TransactionDocuments.Add(new TransactionDocument
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = torg12,
                Document = torg12Document,
                Code = "01"
            });

            // Inbound step that follows the invoice. It is the only transaction here with
            // IsExchangeWithSos set to true.
            var torg12Confirm = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "05",
                TemplateId = DocflowTypeOption.Torg12,
                TypeName = "ПодтверждениеДатыПоступленияТорг12",
                IsExchangeWithSos = true,
                IsSenderSide = true,
                IsOutbound = false,
                IsAuto = false,
                PreviousTransaction = torg12
            };
            _context.Transactions.Add(torg12Confirm);
            // Single throws if no document, or more than one, has this Knd. The document must
            // therefore be seeded exactly once before this method runs; the two documents created
            // in this method are referenced directly instead.
            _context.TransactionDocuments.Add(new TransactionDocument
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = torg12Confirm,
                Document = _context.Documents.Single(d => d.Knd == "1115112"),
                Code = "05"
            });


            // A second inbound step that follows the invoice, parallel to the date confirmation
            // above.
            var confirmTorg12 = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "03",
                TemplateId = DocflowTypeOption.Torg12,
                TypeName = "ПодтверждениеПолученияТН",
                IsExchangeWithSos = false,
                IsSenderSide = true,
                IsOutbound = false,
                IsAuto = false,
                PreviousTransaction = torg12
            };
            _context.Transactions.Add(confirmTorg12);
            // The link's Code ("02") differs from its transaction's Code ("03"), so the two code
            // fields are not assumed to be equal anywhere in this data.
            _context.TransactionDocuments.Add(new TransactionDocument
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = confirmTorg12,
                Document = _context.Documents.Single(d => d.Knd == "1115110"),
                Code = "02"
            });


            // Inbound acceptance-result step with no PreviousTransaction, so it starts its own
            // chain. Both revocation transactions below hang off it.
            var torg12Pdp = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "04",
                TemplateId = DocflowTypeOption.Torg12,
                TypeName = "РезультатПриемаТН",
                IsExchangeWithSos = false,
                IsSenderSide = true,
                IsOutbound = false,
                IsAuto = false
            };
            _context.Transactions.Add(torg12Pdp);
            // This transaction carries two documents: the ТП document created above with code
            // "03", and the looked-up 1115113 document with code "04" added next.
            _context.TransactionDocuments.Add(new TransactionDocument
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = torg12Pdp,
                Document = torg12PdpDocument,
                Code = "03"
            });
            // Second document of the acceptance-result transaction. The same Knd lookup is
            // repeated for later links, and each call runs its own query.
            _context.TransactionDocuments.Add(new TransactionDocument
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = torg12Pdp,
                Document = _context.Documents.Single(d => d.Knd == "1115113"),
                Code = "04"
            });


            // Outbound revocation, with Code "06" and TypeName "Аннулирование", following the
            // acceptance result.
            var torg12Revoke = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "06",
                TemplateId = DocflowTypeOption.Torg12,
                TypeName = "Аннулирование",
                IsExchangeWithSos = false,
                IsSenderSide = true,
                IsOutbound = true,
                IsAuto = false,
                PreviousTransaction = torg12Pdp
            };
            // This transaction and the next share Code, TypeName, side and predecessor. They
            // differ only in IsOutbound, which is what tells them apart.
            _context.Transactions.Add(torg12Revoke);
            _context.TransactionDocuments.Add(new TransactionDocument
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = torg12Revoke,
                Document = _context.Documents.Single(d => d.Knd == "1115119"),
                Code = "06"
            });


            // Inbound counterpart of the revocation above, with the same predecessor.
            var confirmTorg12Revoke = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "06",
                TemplateId = DocflowTypeOption.Torg12,
                TypeName = "Аннулирование",
                IsExchangeWithSos = false,
                IsSenderSide = true,
                IsOutbound = false,
                IsAuto = false,
                PreviousTransaction = torg12Pdp
            };
            _context.Transactions.Add(confirmTorg12Revoke);
            // Both revocation directions carry the same 1115119 document with link code "06".
            _context.TransactionDocuments.Add(new TransactionDocument
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = confirmTorg12Revoke,
                Document = _context.Documents.Single(d => d.Knd == "1115119"),
                Code = "06"
            });


            // Outbound result of a revocation. It follows the inbound revocation, because the
            // answer goes back to whoever sent it.
            var torg12RevokeConfirm = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "07",
                TemplateId = DocflowTypeOption.Torg12,
                TypeName = "РезультатПриемаАннулирование",
                IsExchangeWithSos = false,
                IsSenderSide = true,
                IsOutbound = true,
                IsAuto = false,
                PreviousTransaction = confirmTorg12Revoke
            };
            _context.Transactions.Add(torg12RevokeConfirm);
            // The revocation result carries two documents: 1115119 with code "06" here, and
            // 1115113 with code "04" next.
            _context.TransactionDocuments.Add(new TransactionDocument
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = torg12RevokeConfirm,
                Document = _context.Documents.Single(d => d.Knd == "1115119"),
                Code = "06"
            });
            _context.TransactionDocuments.Add(new TransactionDocument
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = torg12RevokeConfirm,
                Document = _context.Documents.Single(d => d.Knd == "1115113"),
                Code = "04"
            });


            // Inbound revocation result, which follows the outbound revocation. Its chain crosses
            // direction in the same way as the outbound result above.
            var confirmTorg12RevokeConfirm = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "07",
                TemplateId = DocflowTypeOption.Torg12,
                TypeName = "РезультатПриемаАннулирование",
                IsExchangeWithSos = false,
                IsSenderSide = true,
                IsOutbound = false,
                IsAuto = false,
                PreviousTransaction = torg12Revoke
            };
            _context.Transactions.Add(confirmTorg12RevokeConfirm);
            _context.TransactionDocuments.Add(new TransactionDocument
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = confirmTorg12RevokeConfirm,
                Document = _context.Documents.Single(d => d.Knd == "1115119"),
                Code = "06"
            });
            // Same document pair as the outbound revocation result: 1115119 with code "06" and
            // 1115113 with code "04".
            _context.TransactionDocuments.Add(new TransactionDocument
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = confirmTorg12RevokeConfirm,
                Document = _context.Documents.Single(d => d.Knd == "1115113"),
                Code = "04"
            });

            #region Sos incoming

            // From here on, the receiving side repeats the sender-side chain with IsSenderSide set
            // to false and each direction flipped. For example, the invoice is inbound here, where
            // it was outbound on the sender side.
            var torg12Sos = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "01",
                TemplateId = DocflowTypeOption.Torg12,
                TypeName = "ТорговаяНакладная",
                IsExchangeWithSos = false,
                IsSenderSide = false,
                IsOutbound = false,
                IsAuto = false
            };
            _context.Transactions.Add(torg12Sos);
            // Reuses the same ТН document object as the sender-side invoice, so both sides share
            // one document definition.
            _context.TransactionDocuments.Add(new TransactionDocument
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = torg12Sos,
                Document = torg12Document,
                Code = "01"
            });

            // The only transaction marked IsAuto. It is the receipt confirmation that the
            // receiving side sends out, and it follows the inbound invoice.
            var confirmTorg12Sos = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "03",
                TemplateId = DocflowTypeOption.Torg12,
                TypeName = "ПодтверждениеПолученияТН",
                IsExchangeWithSos = false,
                IsSenderSide = false,
                IsOutbound = true,
                IsAuto = true,
                PreviousTransaction = torg12Sos
            };
            _context.Transactions.Add(confirmTorg12Sos);
            // Same link code mismatch as on the sender side: the transaction's Code is "03", the
            // link's Code is "02".
            _context.TransactionDocuments.Add(new TransactionDocument
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = confirmTorg12Sos,
                Document = _context.Documents.Single(d => d.Knd == "1115110"),
                Code = "02"
            });

            // Outbound acceptance result on the receiving side. Like its sender-side twin, it has
            // no predecessor and is the root of the revocation chain below.
            var torg12PdpSos = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "04",
                TemplateId = DocflowTypeOption.Torg12,
                TypeName = "РезультатПриемаТН",
                IsExchangeWithSos = false,
                IsSenderSide = false,
                IsOutbound = true,
                IsAuto = false
            };
            _context.Transactions.Add(torg12PdpSos);
            // Carries the ТП document with code "03" and, in the next link, document 1115113 with
            // code "04", matching the sender-side pairing.
            _context.TransactionDocuments.Add(new TransactionDocument
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = torg12PdpSos,
                Document = torg12PdpDocument,
                Code = "03"
            });
            _context.TransactionDocuments.Add(new TransactionDocument
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = torg12PdpSos,
                Document = _context.Documents.Single(d => d.Knd == "1115113"),
                Code = "04"
            });

            // Outbound revocation on the receiving side. Its properties are listed in a different
            // order from the other transactions, which has no effect on the values.
            var torg12RevokeSos = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "06",
                TemplateId = DocflowTypeOption.Torg12,
                TypeName = "Аннулирование",
                IsExchangeWithSos = false,
                IsSenderSide = false,
                IsAuto = false,
                IsOutbound = true,
                PreviousTransaction = torg12PdpSos
            };
            _context.Transactions.Add(torg12RevokeSos);
            _context.TransactionDocuments.Add(new TransactionDocument
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = torg12RevokeSos,
                Document = _context.Documents.Single(d => d.Knd == "1115119"),
                Code = "06"
            });

            // Inbound revocation on the receiving side. As with the sender-side pair, only
            // IsOutbound separates it from the previous transaction.
            var confirmTorg12RevokeSos = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "06",
                TemplateId = DocflowTypeOption.Torg12,
                TypeName = "Аннулирование",
                IsExchangeWithSos = false,
                IsSenderSide = false,
                IsOutbound = false,
                IsAuto = false,
                PreviousTransaction = torg12PdpSos
            };
            _context.Transactions.Add(confirmTorg12RevokeSos);
            _context.TransactionDocuments.Add(new TransactionDocument
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = confirmTorg12RevokeSos,
                Document = _context.Documents.Single(d => d.Knd == "1115119"),
                Code = "06"
            });

            // Outbound revocation result; it follows the inbound revocation, the same crossed link
            // as on the sender side.
            var torg12RevokeConfirmSos = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "07",
                TemplateId = DocflowTypeOption.Torg12,
                TypeName = "РезультатПриемаАннулирование",
                IsExchangeWithSos = false,
                IsSenderSide = false,
                IsOutbound = true,
                IsAuto = false,
                PreviousTransaction = confirmTorg12RevokeSos
            };
            _context.Transactions.Add(torg12RevokeConfirmSos);
            _context.TransactionDocuments.Add(new TransactionDocument
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = torg12RevokeConfirmSos,
                Document = _context.Documents.Single(d => d.Knd == "1115119"),
                Code = "06"
            });
            // Second document of the outbound revocation result, same code "04" as the sender-side
            // equivalent.
            _context.TransactionDocuments.Add(new TransactionDocument
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = torg12RevokeConfirmSos,
                Document = _context.Documents.Single(d => d.Knd == "1115113"),
                Code = "04"
            });


            // Inbound revocation result; it follows the outbound revocation on the receiving side.
            var confirmTorg12RevokeConfirmSos = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "07",
                TemplateId = DocflowTypeOption.Torg12,
                TypeName = "РезультатПриемаАннулирование",
                IsExchangeWithSos = false,
                IsSenderSide = false,
                IsOutbound = false,
                IsAuto = false,
                PreviousTransaction = torg12RevokeSos
            };
            _context.Transactions.Add(confirmTorg12RevokeConfirmSos);
            _context.TransactionDocuments.Add(new TransactionDocument
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = confirmTorg12RevokeConfirmSos,
                Document = _context.Documents.Single(d => d.Knd == "1115119"),
                Code = "06"
            });
            // Final link; after it, every transaction added in this method has at least one
            // TransactionDocument.
            _context.TransactionDocuments.Add(new TransactionDocument
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = confirmTorg12RevokeConfirmSos,
                Document = _context.Documents.Single(d => d.Knd == "1115113"),
                Code = "04"
            });
            #endregion

            // Writes the template, documents, versions, transactions and links in a single call.
            // If any Single lookup above throws first, this is never reached and none of these
            // additions are saved.
            _context.SaveChanges();
        }
    }
}

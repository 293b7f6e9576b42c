/*
 * Seeds the docflow reference data. AddDirections registers the ФНС and ЭДО directions and the
 * package-file name patterns each one accepts. AddUpdData registers the UPD template on the ЭДО
 * direction, together with its documents, one version per document, and the transactions of the
 * exchange on both the sender and the receiver side. Entities are linked through navigation
 * properties rather than keys, so the context fills in the foreign keys when the changes are
 * saved. AddUpdData also looks up four documents it does not create, by their Knd values, so those
 * rows must already be in the database when it runs.
 */
using PriveRo.Data.Models;
using PriveRo.Data.Models.Enums;
using PriveRo.Utils;
using PriveRo.Data.Models.Docflow;
using PriveRo.Data.Models.Docflow.Templates;
using System;
using System.Linq;


namespace PriveRo.Data
{
    public partial class DataInitializer
    {
        /// <summary>
        /// Builds the UPD flow in three stages. First come ten Document rows, each with a single
        /// DocumentVersion of 5.01. Next are the sender-side transactions (IsSenderSide true) with
        /// codes 01, 02, 04, 06, 09, 11 and 10. Last are the receiver-side transactions
        /// (IsSenderSide false) with codes 01, 03, 05, 06, 07, 08, 09, 11, 12, 13 and 10. Every
        /// GUID comes from Guid.NewGuid at run time, so two databases seeded here get different
        /// GUIDs for the same rows; only fields such as Knd, DocumentTypeName and Code stay equal.
        /// Nothing checks for existing rows, so a second run adds a second full set.
        /// </summary>
        private void AddUpdData()
        {
            // The template is keyed by DocflowTypeOption.UPD, the same value every Transaction
            // below uses as TemplateId. It is bound to the GUID that AddDirections gives the ЭДО
            // direction.
            _context.DocflowTemplates.Add(new DocflowTemplate(DocflowTypeOption.UPD, Constants.Docflow.EDI.DirectionGuid, "24", "УниверсальныйПередаточныйДокумент"));

            // Three seller documents share Knd 1115125, this file-name pattern and the same schema
            // file; only DocumentTypeName tells them apart. The pattern needs the ON_SCHFDOPPR_
            // prefix, two segments of 4 to 46 characters, an 8-digit segment, a segment of 1 to 36
            // characters and the .XML suffix. So ON_SCHFDOPPR_AAAA_BBBB_12345678_X.XML matches,
            // while a name with no run of 8 digits between underscores does not. Because '.' also
            // matches '_', a segment may itself contain underscores.
            var updDocument = new Document
            {
                DocumentGuid = Guid.NewGuid(),
                Knd = "1115125",
                DocumentTypeName = "СЧФ",
                IsCompressed = true,
                IsEncrypted = false,
                IsSignRequired = true,
                Regex = "^ON_SCHFDOPPR_.{4,46}_.{4,46}_\\d{8}_.{1,36}\\.XML$"
            };
            // Add only marks the document for insertion; the row is written by the SaveChanges at
            // the end of this method, together with everything else added here.
            _context.Documents.Add(updDocument);
            
            // The version points at its document through the Document navigation property, so the
            // foreign key is set on save without the document needing a key yet.
            _context.DocumentVersions.Add(new DocumentVersion
            {
                VersionGuid = Guid.NewGuid(),
                SchemaFileName = "ON_SCHFDOPPR_1_995_01_05_01_01.xsd",
                Version = "5.01",
                Document = updDocument
            });

            // Second seller document, identical to the first except for DocumentTypeName.
            var updDopDocument = new Document
            {
                DocumentGuid = Guid.NewGuid(),
                Knd = "1115125",
                DocumentTypeName = "СЧФДОППродавец",
                IsCompressed = true,
                IsEncrypted = false,
                IsSignRequired = true,
                Regex = "^ON_SCHFDOPPR_.{4,46}_.{4,46}_\\d{8}_.{1,36}\\.XML$"
            };
            _context.Documents.Add(updDopDocument);

            _context.DocumentVersions.Add(new DocumentVersion
            {
                VersionGuid = Guid.NewGuid(),
                SchemaFileName = "ON_SCHFDOPPR_1_995_01_05_01_01.xsd",
                Version = "5.01",
                Document = updDopDocument
            });

            // Third seller document, with the same Knd, pattern and schema as the two above.
            var dopDocument = new Document
            {
                DocumentGuid = Guid.NewGuid(),
                Knd = "1115125",
                DocumentTypeName = "ДОППродавец",
                IsCompressed = true,
                IsEncrypted = false,
                IsSignRequired = true,
                Regex = "^ON_SCHFDOPPR_.{4,46}_.{4,46}_\\d{8}_.{1,36}\\.XML$"
            };
            _context.Documents.Add(dopDocument);

            _context.DocumentVersions.Add(new DocumentVersion
            {
                VersionGuid = Guid.NewGuid(),
                SchemaFileName = "ON_SCHFDOPPR_1_995_01_05_01_01.xsd",
                Version = "5.01",
                Document = dopDocument
            });

            // Seller-side correction documents use Knd 1115127 and, unlike the three documents
            // above, set no Regex.
            var updCorrDocument = new Document
            {
                DocumentGuid = Guid.NewGuid(),
                Knd = "1115127",
                DocumentTypeName = "КорСЧФ",
                IsCompressed = true,
                IsEncrypted = false,
                IsSignRequired = true
            };
            _context.Documents.Add(updCorrDocument);

            // Correction versions still carry Version 5.01, like every other version added in this
            // method.
            _context.DocumentVersions.Add(new DocumentVersion
            {
                VersionGuid = Guid.NewGuid(),
                SchemaFileName = "",
                Version = "5.01",
                Document = updCorrDocument
            });

            // Second seller correction document, differing from the first only in
            // DocumentTypeName.
            var updCorrDopDocument = new Document
            {
                DocumentGuid = Guid.NewGuid(),
                Knd = "1115127",
                DocumentTypeName = "КорСЧФДИСПродавец",
                IsCompressed = true,
                IsEncrypted = false,
                IsSignRequired = true
            };
            _context.Documents.Add(updCorrDopDocument);

            _context.DocumentVersions.Add(new DocumentVersion
            {
                VersionGuid = Guid.NewGuid(),
                SchemaFileName = "",
                Version = "5.01",
                Document = updCorrDopDocument
            });

            // Third seller correction document with Knd 1115127; like the other two, it has no
            // Regex.
            var dopCorrDocument = new Document
            {
                DocumentGuid = Guid.NewGuid(),
                Knd = "1115127",
                DocumentTypeName = "КорДИСПродавец",
                IsCompressed = true,
                IsEncrypted = false,
                IsSignRequired = true
            };
            _context.Documents.Add(dopCorrDocument);

            _context.DocumentVersions.Add(new DocumentVersion
            {
                VersionGuid = Guid.NewGuid(),
                SchemaFileName = "",
                Version = "5.01",
                Document = dopCorrDocument
            });

            // Buyer documents use Knd 1115126 and a pattern with the ON_SCHFDOPPOK_ prefix and the
            // same segment lengths. So ON_SCHFDOPPOK_AAAA_BBBB_12345678_X.XML matches here but not
            // the seller pattern, which requires the literal ON_SCHFDOPPR_ prefix.
            var updBuyerDocument = new Document
            {
                DocumentGuid = Guid.NewGuid(),
                Knd = "1115126",
                DocumentTypeName = "СЧФДОППокупатель",
                IsCompressed = true,
                IsEncrypted = false,
                IsSignRequired = true,
                Regex = "^ON_SCHFDOPPOK_.{4,46}_.{4,46}_\\d{8}_.{1,36}\\.XML$"
            };
            _context.Documents.Add(updBuyerDocument);

            _context.DocumentVersions.Add(new DocumentVersion
            {
                VersionGuid = Guid.NewGuid(),
                SchemaFileName = "ON_SCHFDOPPOK_1_995_02_05_01_01.xsd",
                Version = "5.01",
                Document = updBuyerDocument
            });

            // Second buyer document, the same as the one above except for DocumentTypeName.
            var dopBuyerDocument = new Document
            {
                DocumentGuid = Guid.NewGuid(),
                Knd = "1115126",
                DocumentTypeName = "ДОППокупатель",
                IsCompressed = true,
                IsEncrypted = false,
                IsSignRequired = true,
                Regex = "^ON_SCHFDOPPOK_.{4,46}_.{4,46}_\\d{8}_.{1,36}\\.XML$"
            };
            _context.Documents.Add(dopBuyerDocument);

            _context.DocumentVersions.Add(new DocumentVersion
            {
                VersionGuid = Guid.NewGuid(),
                SchemaFileName = "ON_SCHFDOPPOK_1_995_02_05_01_01.xsd",
                Version = "5.01",
                Document = dopBuyerDocument
            });

            // Buyer correction documents use Knd 1115128 and, like the seller corrections, have no
            // Regex.
            var updCorrBuyerDocument = new Document
            {
                DocumentGuid = Guid.NewGuid(),
                Knd = "1115128",
                DocumentTypeName = "КорСЧФДИСПокупатель",
                IsCompressed = true,
                IsEncrypted = false,
                IsSignRequired = true
            };
            _context.Documents.Add(updCorrBuyerDocument);

            _context.DocumentVersions.Add(new DocumentVersion
            {
                VersionGuid = Guid.NewGuid(),
                SchemaFileName = "",
                Document = updCorrBuyerDocument,
                Version = "5.01"
            });

            var dopCorrBuyerDocument = new Document
            {
                DocumentGuid = Guid.NewGuid(),
                Knd = "1115128",
                DocumentTypeName = "КорДИСПокупатель",
                IsCompressed = true,
                IsEncrypted = false,
                IsSignRequired = true
            };
            _context.Documents.Add(dopCorrBuyerDocument);

            _context.DocumentVersions.Add(new DocumentVersion
            {
                VersionGuid = Guid.NewGuid(),
                SchemaFileName = "",
                Document = dopCorrBuyerDocument,
                Version = "5.01"
            });

            // Sender-side UPD transaction, outbound and manual, with no PreviousTransaction. Its
            // six links use codes 01 and 08 to 12. The receiver-side transaction updBuyer, also
            // coded 01, links the same six documents under the same codes.
            var updTransaction = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "01",
                TemplateId = DocflowTypeOption.UPD,
                TypeName = "УПД",
                IsExchangeWithSos = false,
                IsSenderSide = true,
                IsOutbound = true,
                IsAuto = false
            };
            _context.Transactions.Add(updTransaction);
            // A TransactionDocument Code belongs to the link, not to the document. Each seller
            // document keeps the same link code wherever it is linked, for example updDocument is
            // always 01 and dopCorrDocument is always 12.
            _context.TransactionDocuments.AddRange(
                new TransactionDocument
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = updTransaction,
                    Code = "01",
                    Document = updDocument
                },
                new TransactionDocument
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = updTransaction,
                    Code = "08",
                    Document = updDopDocument
                },
                new TransactionDocument
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = updTransaction,
                    Code = "09",
                    Document = dopDocument
                },
                new TransactionDocument
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = updTransaction,
                    Code = "10",
                    Document = updCorrDocument
                },
                new TransactionDocument
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = updTransaction,
                    Code = "11",
                    Document = updCorrDopDocument
                },
                new TransactionDocument
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = updTransaction,
                    Code = "12",
                    Document = dopCorrDocument
                }
                );

            // Inbound sender-side step chained after updTransaction through PreviousTransaction.
            // datumRecUpdSellerTransaction is chained after this one in turn, giving the
            // sender-side chain 01, 02, 04.
            var confDatumRecTransaction = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "02",
                TemplateId = DocflowTypeOption.UPD,
                TypeName = "ПодтверждениеДатыПоступленияУПД",
                IsExchangeWithSos = true,
                IsSenderSide = true,
                IsOutbound = false,
                IsAuto = false,
                PreviousTransaction = updTransaction
            };
            _context.Transactions.Add(confDatumRecTransaction);
            // First runs a query against the database, so the document with Knd 1115112 must
            // already be saved before this method is called. Rows added above with Add are not yet
            // saved and are not returned by such a query. If no row matches, First throws
            // InvalidOperationException and the SaveChanges at the end is never reached.
            _context.TransactionDocuments.Add(
                new TransactionDocument
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = confDatumRecTransaction,
                    Document = _context.Documents.First(d => d.Knd == "1115112"),
                    Code = "04"
                }
            );

            // Automatic outbound step (IsAuto true) that closes the 01, 02, 04 chain. It carries
            // the document with Knd 1115110, which every link in this method attaches under code
            // 06.
            var datumRecUpdSellerTransaction = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "04",
                TemplateId = DocflowTypeOption.UPD,
                TypeName = "ДатаПоступленияУПДПродавец",
                IsExchangeWithSos = true,
                IsSenderSide = true,
                IsOutbound = true,
                IsAuto = true,
                PreviousTransaction = confDatumRecTransaction
            };
            _context.Transactions.Add(datumRecUpdSellerTransaction);
            _context.TransactionDocuments.Add(
                new TransactionDocument
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = datumRecUpdSellerTransaction,
                    Document = _context.Documents.First(d => d.Knd == "1115110"),
                    Code = "06"
                }
            );

            // Sender-side step with code 06, inbound and manual, with no PreviousTransaction. Its
            // receiver-side twin with the same code is outbound, automatic and chained after
            // updBuyer.
            var notUpdRec = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "06",
                TemplateId = DocflowTypeOption.UPD,
                TypeName = "ИзвещениеПолученияУПДПокупатель",
                IsExchangeWithSos = false,
                IsSenderSide = true,
                IsOutbound = false,
                IsAuto = false
            };
            _context.Transactions.Add(notUpdRec);
            _context.TransactionDocuments.Add(
                new TransactionDocument
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = notUpdRec,
                    Document = _context.Documents.First(d => d.Knd == "1115110"),
                    Code = "06"
                }
            );

            // Inbound on the sender side; its receiver-side twin is outbound. For each code that
            // exists on both sides (01, 06, 09, 10 and 11), the sender-side and receiver-side
            // transactions always have opposite IsOutbound values.
            var detailingRequest = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "09",
                TemplateId = DocflowTypeOption.UPD,
                TypeName = "УведомлениеОбУточненииПокупатель",
                IsExchangeWithSos = false,
                IsSenderSide = true,
                IsOutbound = false,
                IsAuto = false
            };
            _context.Transactions.Add(detailingRequest);
            // The document with Knd 1115113 is linked under code 07 here and on the receiver side
            // as well.
            _context.TransactionDocuments.Add(
                new TransactionDocument
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = detailingRequest,
                    Document = _context.Documents.First(d => d.Knd == "1115113"),
                    Code = "07"
                }
            );

            // Inbound buyer information on the sender side. It links the four buyer documents
            // under codes 13 to 16, the same codes buyerInfoBuyerTransaction uses.
            var buyerInfo = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "11",
                TemplateId = DocflowTypeOption.UPD,
                TypeName = "ИнформацияПокупателя",
                IsExchangeWithSos = false,
                IsSenderSide = true,
                IsOutbound = false,
                IsAuto = false
            };
            _context.Transactions.Add(buyerInfo);
            // Each buyer document keeps one link code: updBuyerDocument 13, dopBuyerDocument 14,
            // updCorrBuyerDocument 15 and dopCorrBuyerDocument 16.
            _context.TransactionDocuments.AddRange(
                new TransactionDocument
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = buyerInfo,
                    Code = "13",
                    Document = updBuyerDocument
                },
                new TransactionDocument
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = buyerInfo,
                    Code = "14",
                    Document = dopBuyerDocument
                },
                new TransactionDocument
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = buyerInfo,
                    Code = "15",
                    Document = updCorrBuyerDocument
                },
                new TransactionDocument
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = buyerInfo,
                    Code = "16",
                    Document = dopCorrBuyerDocument
                }
            );

            // Automatic outbound sender-side step with code 10 and no PreviousTransaction. Of the
            // sender-side transactions, only this one and code 04 are automatic, and both are
            // outbound.
            var notReqRec = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "10",
                TemplateId = DocflowTypeOption.UPD,
                TypeName = "ИзвещениеПолученияУведомленияПродавец",
                IsExchangeWithSos = false,
                IsSenderSide = true,
                IsOutbound = true,
                IsAuto = true
            };
            _context.Transactions.Add(notReqRec);
            // Another lookup of the Knd 1115110 document; each First call runs its own query, and
            // all of them fail the same way if that row is absent.
            _context.TransactionDocuments.Add(
                new TransactionDocument
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = notReqRec,
                    Document = _context.Documents.First(d => d.Knd == "1115110"),
                    Code = "06"
                }
            );

            // Start of the receiver side. It has the same Code, TypeName and six document links as
            // updTransaction but is inbound, with IsSenderSide false.
            var updBuyer = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "01",
                TemplateId = DocflowTypeOption.UPD,
                TypeName = "УПД",
                IsExchangeWithSos = false,
                IsSenderSide = false,
                IsOutbound = false,
                IsAuto = false
            };
            _context.Transactions.Add(updBuyer);
            _context.TransactionDocuments.AddRange(
                new TransactionDocument
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = updBuyer,
                    Code = "01",
                    Document = updDocument
                },
                new TransactionDocument
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = updBuyer,
                    Code = "08",
                    Document = updDopDocument
                },
                new TransactionDocument
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = updBuyer,
                    Code = "09",
                    Document = dopDocument
                },
                new TransactionDocument
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = updBuyer,
                    Code = "10",
                    Document = updCorrDocument
                },
                new TransactionDocument
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = updBuyer,
                    Code = "11",
                    Document = updCorrDopDocument
                },
                new TransactionDocument
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = updBuyer,
                    Code = "12",
                    Document = dopCorrDocument
                }
                );

            // Receiver-side inbound confirmation with code 03. It has no PreviousTransaction, so
            // it begins its own chain 03, 05. It links the document with Knd 1115111 under code
            // 05, as every link to that document in this method does.
            var confDatumSendTransaction = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "03",
                TemplateId = DocflowTypeOption.UPD,
                TypeName = "ПодтверждениеДатыОтправкиУПД",
                IsExchangeWithSos = true,
                IsSenderSide = false,
                IsOutbound = false,
                IsAuto = false
            };
            _context.Transactions.Add(confDatumSendTransaction);
            _context.TransactionDocuments.Add(
                new TransactionDocument
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = confDatumSendTransaction,
                    Document = _context.Documents.First(d => d.Knd == "1115111"),
                    Code = "05"
                }
            );

            // Automatic outbound step chained after code 03, carrying the Knd 1115110 document.
            var datumSendUpdBuyerTransaction = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "05",
                TemplateId = DocflowTypeOption.UPD,
                TypeName = "ДатаОтправкиУПДПокупатель",
                IsExchangeWithSos = true,
                IsSenderSide = false,
                IsOutbound = true,
                IsAuto = true,
                PreviousTransaction = confDatumSendTransaction
            };
            _context.Transactions.Add(datumSendUpdBuyerTransaction);
            _context.TransactionDocuments.Add(
                new TransactionDocument
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = datumSendUpdBuyerTransaction,
                    Document = _context.Documents.First(d => d.Knd == "1115110"),
                    Code = "06"
                }
            );

            // Automatic outbound step chained after updBuyer. It heads the chain 06, 07, 08 built
            // by the next two transactions.
            var notUpdRecBuyerTransaction = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "06",
                TemplateId = DocflowTypeOption.UPD,
                TypeName = "ИзвещениеПолученияУПДПокупатель",
                IsExchangeWithSos = false,
                IsSenderSide = false,
                IsOutbound = true,
                IsAuto = true,
                PreviousTransaction = updBuyer
            };
            _context.Transactions.Add(notUpdRecBuyerTransaction);
            _context.TransactionDocuments.Add(
                new TransactionDocument
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = notUpdRecBuyerTransaction,
                    Document = _context.Documents.First(d => d.Knd == "1115110"),
                    Code = "06"
                }
            );

            // Inbound but automatic. On the receiver side, 07 and 12 are the only inbound
            // transactions with IsAuto true, and no inbound sender-side transaction is automatic.
            var confDatetimeSendNotUpdTransaction = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "07",
                TemplateId = DocflowTypeOption.UPD,
                TypeName = "ПодтверждениеДатыОтправкиИзвещения",
                IsExchangeWithSos = true,
                IsSenderSide = false,
                IsOutbound = false,
                IsAuto = true,
                PreviousTransaction = notUpdRecBuyerTransaction
            };
            _context.Transactions.Add(confDatetimeSendNotUpdTransaction);
            _context.TransactionDocuments.Add(
                new TransactionDocument
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = confDatetimeSendNotUpdTransaction,
                    Document = _context.Documents.First(d => d.Knd == "1115111"),
                    Code = "05"
                }
            );

            // Closes the 06, 07, 08 chain by sending the Knd 1115110 document automatically.
            var datetimeSendNotTransaction = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "08",
                TemplateId = DocflowTypeOption.UPD,
                TypeName = "ДатаОтправкиИзвещенияПокупатель",
                IsExchangeWithSos = true,
                IsSenderSide = false,
                IsOutbound = true,
                IsAuto = true,
                PreviousTransaction = confDatetimeSendNotUpdTransaction
            };
            _context.Transactions.Add(datetimeSendNotTransaction);
            _context.TransactionDocuments.Add(
                new TransactionDocument
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = datetimeSendNotTransaction,
                    Document = _context.Documents.First(d => d.Knd == "1115110"),
                    Code = "06"
                }
            );

            // Receiver-side detailing request, outbound and manual, with no PreviousTransaction.
            // It links the same Knd 1115113 document under code 07 as its sender-side twin.
            var detailingRequestBuyerTransaction = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "09",
                TemplateId = DocflowTypeOption.UPD,
                TypeName = "УведомлениеОбУточненииПокупатель",
                IsExchangeWithSos = false,
                IsSenderSide = false,
                IsOutbound = true,
                IsAuto = false
            };
            _context.Transactions.Add(detailingRequestBuyerTransaction);
            _context.TransactionDocuments.Add(
                new TransactionDocument
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = detailingRequestBuyerTransaction,
                    Document = _context.Documents.First(d => d.Knd == "1115113"),
                    Code = "07"
                }
            );

            // Outbound buyer information on the receiver side. The next two transactions are
            // chained after it, giving the chain 11, 12, 13. Its four links repeat the codes 13 to
            // 16 of the sender-side buyerInfo.
            var buyerInfoBuyerTransaction = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "11",
                TemplateId = DocflowTypeOption.UPD,
                TypeName = "ИнформацияПокупателя",
                IsExchangeWithSos = false,
                IsSenderSide = false,
                IsOutbound = true,
                IsAuto = false
            };
            _context.Transactions.Add(buyerInfoBuyerTransaction);
            _context.TransactionDocuments.AddRange(
                new TransactionDocument
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = buyerInfoBuyerTransaction,
                    Code = "13",
                    Document = updBuyerDocument
                },
                new TransactionDocument
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = buyerInfoBuyerTransaction,
                    Code = "14",
                    Document = dopBuyerDocument
                },
                new TransactionDocument
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = buyerInfoBuyerTransaction,
                    Code = "15",
                    Document = updCorrBuyerDocument
                },
                new TransactionDocument
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = buyerInfoBuyerTransaction,
                    Document = dopCorrBuyerDocument,
                    Code = "16"
                }
            );

            // Automatic inbound confirmation chained after code 11. It links the Knd 1115111
            // document under code 05.
            var confDatetimeSendBuyerInfoTransaction = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "12",
                TemplateId = DocflowTypeOption.UPD,
                TypeName = "ПодтверждениеДатыОтправкиИнформацияПокупателя",
                IsExchangeWithSos = true,
                IsSenderSide = false,
                IsOutbound = false,
                IsAuto = true,
                PreviousTransaction = buyerInfoBuyerTransaction
            };
            _context.Transactions.Add(confDatetimeSendBuyerInfoTransaction);
            _context.TransactionDocuments.Add(
                new TransactionDocument
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = confDatetimeSendBuyerInfoTransaction,
                    Document = _context.Documents.First(d => d.Knd == "1115111"),
                    Code = "05"
                }
            );

            // Automatic outbound step that closes the 11, 12, 13 chain with the Knd 1115110
            // document.
            var datetimeSendBuyerInfoTransaction = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "13",
                TemplateId = DocflowTypeOption.UPD,
                TypeName = "ДатаОтправкиИнформацияПокупателя",
                IsExchangeWithSos = true,
                IsSenderSide = false,
                IsOutbound = true,
                IsAuto = true,
                PreviousTransaction = confDatetimeSendBuyerInfoTransaction
            };
            _context.Transactions.Add(datetimeSendBuyerInfoTransaction);
            _context.TransactionDocuments.Add(
                new TransactionDocument
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = datetimeSendBuyerInfoTransaction,
                    Document = _context.Documents.First(d => d.Knd == "1115110"),
                    Code = "06"
                }
            );

            // Receiver-side twin of notReqRec: inbound, manual and unchained, and it links the
            // same Knd 1115110 document under code 06.
            var notReqRecBuyerTransaction = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "10",
                TemplateId = DocflowTypeOption.UPD,
                TypeName = "ИзвещениеПолученияУведомленияПродавец",
                IsExchangeWithSos = false,
                IsSenderSide = false,
                IsOutbound = false,
                IsAuto = false
            };
            _context.Transactions.Add(notReqRecBuyerTransaction);
            _context.TransactionDocuments.Add(
                new TransactionDocument
                {
                    TransactionDocumentGuid = Guid.NewGuid(),
                    Transaction = notReqRecBuyerTransaction,
                    Document = _context.Documents.First(d => d.Knd == "1115110"),
                    Code = "06"
                }
            );

            // A single call writes the template, documents, versions, transactions and links
            // together, once all the Knd lookups above have succeeded.
            _context.SaveChanges();
        }


        /// <summary>
        /// Registers the ФНС and ЭДО directions under their fixed GUIDs from Constants.Docflow, and
        /// the package-name patterns for each. This method only adds to the context; the rows are
        /// stored when SaveChanges is next called on the same context.
        /// </summary>
        private void AddDirections()
        {
            _context.Directions.Add(new Direction
            {
                DirectionGuid = Constants.Docflow.FNS.DirectionGuid,
                Name = "ФНС"
            });

            // ФНС packages must start with FNS_ and end in .zip, for example FNS_1.zip. The
            // escaped dot means FNS_1xzip does not match.
            _context.PackageNameConstraints.Add(
                new PackageNameConstraint(Constants.Docflow.FNS.DirectionGuid, "^FNS_.*\\.zip$"));

            // The ЭДО direction uses the same GUID that AddUpdData binds the UPD template to.
            _context.Directions.Add(new Direction
            {
                DirectionGuid = Constants.Docflow.EDI.DirectionGuid,
                Name = "ЭДО"
            });

            // ЭДО accepts two name forms, each added as its own constraint on the same direction
            // GUID. This one matches EDI_ followed by anything and .zip, for example EDI_a.zip.
            _context.PackageNameConstraints.Add(
                new PackageNameConstraint(Constants.Docflow.EDI.DirectionGuid, "^EDI_.*\\.zip$"));

            // Second ЭДО pattern: a package named ar_exch_1.zip matches this pattern and not the
            // EDI_ one, so both constraints are needed to accept both forms.
            _context.PackageNameConstraints.Add(
                new PackageNameConstraint(Constants.Docflow.EDI.DirectionGuid, "^ar_exch_.*\\.zip$"));
        }
    }
}

/*
 * Seeds lookup and workflow data into a PriveRoContext. Initialize looks at each table with Any()
 * and calls the matching Add method only when that table is still empty, so running it again skips
 * every table that already has rows. The Add methods shown here only stage new entities on the
 * context's sets, and Initialize writes them with one SaveChanges at the end. AddSchfData is the
 * exception: it saves on its own after building the invoice workflow. That workflow is one
 * template, six document kinds with one version each, and two chains of transactions, one per
 * side, tied to documents through TransactionDocument rows and to each other through
 * PreviousTransaction.
 */
using System;
using System.Linq;
using PriveRo.Data.Models;
using PriveRo.Data.Models.BaseTypes;
using PriveRo.Data.Models.Docflow;
using PriveRo.Data.Models.Docflow.Templates;
using PriveRo.Data.Models.Enums;
using PriveRo.Data.Models.Identity;
using Newtonsoft.Json;
using Transaction = PriveRo.Data.Models.Docflow.Templates.Transaction;

namespace PriveRo.Data
{ 
	public partial class DataInitializer
	{
        /// <summary>
        /// Context that all seeding steps write into. It is set once in the constructor and shared
        /// by every method, so everything staged during one Initialize call lands in the same
        /// change set.
        /// </summary>
        private readonly PriveRoContext _context;
        
		/// <summary>
		/// Keeps the caller's context. The caller chooses which database gets seeded and controls
		/// the context's lifetime.
		/// </summary>
		public DataInitializer(PriveRoContext context)
		{
            _context = context;
        }

        /// <summary>
        /// Each guard tests one table. A table holding any row, even an incomplete set, is left
        /// alone, so each step runs in full or not at all on a given call.
        /// </summary>
        public void Initialize(string handbooksFolderPath)
        {
            // Steps run in this fixed order. Calling Initialize again on a seeded database adds
            // nothing from the guarded steps.
            if (!_context.Directions.Any())
                AddDirections();
            // The guard tests PackageStates but calls AddTypes. Once PackageStates has a row,
            // whatever AddTypes seeds counts as present.
            if (!_context.PackageStates.Any())
                AddTypes();
            // The guard tests Rights but calls AddRoles. A non-empty Rights table therefore skips
            // all of AddRoles.
            if (!_context.Rights.Any())
                AddRoles();
            if (!_context.Operators.Any())
                AddOperators();
            // One check on DocflowTemplates covers all five template methods. If any template row
            // exists none of them run, and if the table is empty all five run in this order.
            if (!_context.DocflowTemplates.Any())
            {
                // AddSchfData calls SaveChanges itself, so the invoice data reaches the database
                // before the next template methods stage theirs. If a later step throws, these
                // rows stay saved.
                AddSchfData();
                AddAktData();
                AddTorg12Data();
                AddUnformal();
                AddUpdData();
            }
            if (!_context.Regions.Any())
                AddRegions();
            // Banks and the countries catalog are the only steps given handbooksFolderPath. Every
            // other step here takes no input.
            if (!_context.Banks.Any())
                AddBanks(handbooksFolderPath);
            if (!_context.TaxAuthorities.Any())
                AddTaxAuthorities();
            if (!_context.RegistrationRequestStates.Any())
                AddRegistrationRequestStates();
            if (!_context.Countries.Any())
                AddCountriesCatalog(handbooksFolderPath);
            if (!_context.PassportTypes.Any())
                AddPassportTypes();
            if (!_context.InvitationTypes.Any())
                AddInvitationTypes();

            // Runs on every call, with no emptiness check here, unlike all the steps above.
            AddInternalDocflowTypes();

            // One write for everything staged since AddSchfData saved, or for everything staged if
            // the template step was skipped. Until this call those rows exist only as tracked
            // entities, so an exception in a step discards them.
            _context.SaveChanges(); 
        }

        /// <summary>
        /// Adds three invitation kinds, each pairing an InvitationTypeOption value with a Russian
        /// description.
        /// </summary>
        private void AddInvitationTypes()
        {
            _context.InvitationTypes.Add(new InvitationType(InvitationTypeOption.EdiAbonent, "Приглашение через сервер ЭДО"));
            _context.InvitationTypes.Add(new InvitationType(InvitationTypeOption.EmailAbonent, "Приглашение организации по email"));
            _context.InvitationTypes.Add(new InvitationType(InvitationTypeOption.EmailInternal, "Приглашение по email сотрудника организации"));
        }

        /// <summary>
        /// Registers ten operators. The first and last take their values from Constants and use the
        /// five-argument constructor that also receives a GUID. The eight in between are literals
        /// passed without a GUID.
        /// </summary>
        private void AddOperators()
        {
            _context.Operators.Add(new Operator(Constants.Docflow.Operator.КА.AbonentId, Constants.Docflow.Operator.КА.Name, Constants.Docflow.Operator.КА.Inn, Constants.Docflow.Operator.КА.Kpp, Constants.Docflow.Operator.КА_Guid));
            // Arguments are in the same order as the constant-based rows: abonent id, name, Inn,
            // Kpp.
            _context.Operators.Add(new Operator("2BM", "Контур", "6663003127", "667301001"));
            _context.Operators.Add(new Operator("2AL", "Такском", "7704211201", "770401001"));
            _context.Operators.Add(new Operator("2BE", "Тензор", "7605016030", "760401001"));
            _context.Operators.Add(new Operator("2IG", "Synerdocs", "1835056809", "184001001"));
            _context.Operators.Add(new Operator("2BK", "Корус", "7801392271", "780201001"));
            _context.Operators.Add(new Operator("2IH", "Э-КОМ РУС", "7723749362", "772301001"));
            _context.Operators.Add(new Operator("2AK", "Такснет", "1655045406", "165501001"));
            _context.Operators.Add(new Operator("2ВН", "Аргос", "7810225534", "781001001"));
            _context.Operators.Add(new Operator(Constants.Docflow.Operator.ГПБ.AbonentId, Constants.Docflow.Operator.ГПБ.Name, Constants.Docflow.Operator.ГПБ.Inn, Constants.Docflow.Operator.ГПБ.Kpp, Constants.Docflow.Operator.ГПБ_Guid));
        }

        /// <summary>
        /// Builds the invoice workflow in memory. Entities are linked by object reference, not by
        /// key values, so the context sets the foreign keys when this method saves at its end.
        /// </summary>
        private void AddSchfData()
        {
            //Счет фактура
            DocflowTemplate template = new DocflowTemplate(DocflowTypeOption.Invoices, Constants.Docflow.EDI.DirectionGuid, "20", "СчетФактура");
            // The template is created with DocflowTypeOption.Invoices, and every transaction below
            // sets TemplateId to that same option value.
            _context.DocflowTemplates.Add(template);

            // Regex accepts names like ON_SFAKT_AAAA_BBBB_12345678_X.XML: the prefix, two segments
            // of 4 to 46 characters, an 8-digit segment, a 1 to 36 character segment and the
            // uppercase .XML extension. The '.' also matches underscores inside a segment.
            Document sfDocument = new Document
            {
                DocumentGuid = Guid.NewGuid(),
                DocumentTypeName = "счетфактура",
                IsCompressed = true,
                IsEncrypted = false,
                IsSignRequired = true,
                Knd = "1115101",
                Regex = @"^ON_SFAKT_.{4,46}_.{4,46}_\d{8}_.{1,36}\.XML$"
            };
            // DocumentGuid is generated anew on every seeding, so the same document kind gets a
            // different GUID in each database. Other rows here hold the object, not the GUID.
            _context.Documents.Add(sfDocument);

            // Each document gets exactly one version that points back to it through Document. Only
            // the two invoice documents set PrintTemplateFileName; the four notice versions below
            // leave it unset.
            DocumentVersion sfDocumentVersion = new DocumentVersion
            {
                VersionGuid = Guid.NewGuid(),
                Version = "5.02",
                SchemaFileName = "ON_SFAKT_1_897_01_05_02_01.xsd",
                StartDate = new DateTime(2015, 4, 14),
                PrintTemplateFileName = "SCHET_FAKTURA.xslt",
                Document = sfDocument
            };
            _context.DocumentVersions.Add(sfDocumentVersion);

            // Shares DocumentTypeName with the document above. The two are told apart by Knd and
            // by the ON_KORSFAKT_ pattern, which has the same segment layout.
            Document sfkDocument = new Document
            {
                DocumentGuid = Guid.NewGuid(),
                DocumentTypeName = "счетфактура",
                IsCompressed = true,
                IsEncrypted = false,
                IsSignRequired = true,
                Knd = "1115108",
                Regex = @"^ON_KORSFAKT_.{4,46}_.{4,46}_\d{8}_.{1,36}\.XML$"
            };
            _context.Documents.Add(sfkDocument);

            DocumentVersion sfkDocumentVersion = new DocumentVersion
            {
                VersionGuid = Guid.NewGuid(),
                Version = "5.02",
                SchemaFileName = "ON_KORSFAKT_1_911_01_05_02_01.xsd",
                StartDate = new DateTime(2015, 4, 14),
                PrintTemplateFileName = "KOR_SCHET_FAKTURA.xslt",
                Document = sfkDocument
            };
            _context.DocumentVersions.Add(sfkDocumentVersion);

            // The four notice documents from here on set no Regex, so they carry no file-name
            // pattern. They differ only in DocumentTypeName, Knd and schema file.
            Document n06Document = new Document
            {
                DocumentGuid = Guid.NewGuid(),
                DocumentTypeName = "извещениеОПолучении",
                IsCompressed = true,
                IsEncrypted = false,
                IsSignRequired = true,
                Knd = "1115110"
            };
            _context.Documents.Add(n06Document);

            DocumentVersion n06DocumentVersion = new DocumentVersion
            {
                VersionGuid = Guid.NewGuid(),
                Document = n06Document,
                Version = "1.02",
                StartDate = new DateTime(2012, 6, 14),
                SchemaFileName = "DP_IZVPOL_1_982_00_01_02_01.xsd"
            };
            _context.DocumentVersions.Add(n06DocumentVersion);

            Document n07Document = new Document
            {
                DocumentGuid = Guid.NewGuid(),
                DocumentTypeName = "подтверждениеДатыОтправки",
                IsCompressed = true,
                IsEncrypted = false,
                IsSignRequired = true,
                Knd = "1115111"
            };
            _context.Documents.Add(n07Document);

            DocumentVersion n07DocumentVersion = new DocumentVersion
            {
                VersionGuid = Guid.NewGuid(),
                Document = n07Document,
                Version = "1.02",
                StartDate = new DateTime(2012, 6, 14),
                SchemaFileName = "DP_PDOTPR_1_983_00_01_02_01.xsd"
            };
            _context.DocumentVersions.Add(n07DocumentVersion);

            Document n08Document = new Document
            {
                DocumentGuid = Guid.NewGuid(),
                DocumentTypeName = "подтверждениеДатыПоступления",
                IsCompressed = true,
                IsEncrypted = false,
                IsSignRequired = true,
                Knd = "1115112"
            };
            _context.Documents.Add(n08Document);

            DocumentVersion n08DocumentVersion = new DocumentVersion
            {
                VersionGuid = Guid.NewGuid(),
                Document = n08Document,
                Version = "1.02",
                StartDate = new DateTime(2012, 6, 14),
                SchemaFileName = "DP_PDPOL_1_984_00_01_02_01.xsd"
            };
            _context.DocumentVersions.Add(n08DocumentVersion);

            // n09Document is the only document linked with TransactionDocument code 07. The other
            // notices map to 04, 05 and 06.
            Document n09Document = new Document
            {
                DocumentGuid = Guid.NewGuid(),
                DocumentTypeName = "уведомлениеОбУточнении",
                IsCompressed = true,
                IsEncrypted = false,
                IsSignRequired = true,
                Knd = "1115113"
            };
            _context.Documents.Add(n09Document);

            DocumentVersion n09DocumentVersion = new DocumentVersion
            {
                VersionGuid = Guid.NewGuid(),
                Document = n09Document,
                Version = "1.02",
                StartDate = new DateTime(2012, 6, 14),
                SchemaFileName = "DP_UVUTOCH_1_985_00_01_02_02.xsd"
            };
            _context.DocumentVersions.Add(n09DocumentVersion);

            //01 - Выставление счета-фактуры
            Transaction trTr01 = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "01",
                TemplateId = DocflowTypeOption.Invoices,
                TypeName = "СчетФактураПродавец",
                IsExchangeWithSos = false,
                IsSenderSide = true,
                IsOutbound = true,
                IsAuto = false,
            };
            // The sender-side chain (IsSenderSide true) starts here. 01 is the only manual
            // outbound transaction on this side and is linked to both invoice documents.
            _context.Transactions.Add(trTr01);

            TransactionDocument tr01Tr010 = new TransactionDocument
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = trTr01,
                Document = sfDocument,
                Code = "01",
            };
            // TransactionDocument.Code follows the document, not the transaction. The invoice
            // documents always get 01, n08 gets 04, n07 gets 05, n06 gets 06 and n09 gets 07,
            // wherever they appear below.
            _context.TransactionDocuments.Add(tr01Tr010);
            TransactionDocument tr01Tr011 = new TransactionDocument
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = trTr01,
                Document = sfkDocument,
                Code = "01",
            };
            _context.TransactionDocuments.Add(tr01Tr011);

            //02 - Подтверждение даты поступления счета-фактуры
            Transaction trTr02 = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "02",
                TemplateId = DocflowTypeOption.Invoices,
                TypeName = "ПодтверждениеДатыПоступленияСФ",
                IsExchangeWithSos = true,
                IsSenderSide = true,
                IsOutbound = false,
                IsAuto = true,
            };
            // 02 has no predecessor and is inbound. It is one of six transactions with
            // IsExchangeWithSos true, along with 04, 03, 05, 07 and 08; every other transaction
            // sets it false.
            _context.Transactions.Add(trTr02);

            TransactionDocument tr02Tr020 = new TransactionDocument
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = trTr02,
                Document = n08Document,
                Code = "04"
            };
            _context.TransactionDocuments.Add(tr02Tr020);

            //04 - Дата поступления счета-факутры продавцу
            Transaction trTr04 = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "04",
                TemplateId = DocflowTypeOption.Invoices,
                TypeName = "ДатаПоступленияСФПродавец",
                IsExchangeWithSos = true,
                IsSenderSide = true,
                IsOutbound = true,
                IsAuto = true,
                PreviousTransaction = trTr02
            };
            // 04 names 02 as its PreviousTransaction, forming the two-step chain 02 → 04 that ends
            // with an outbound n06 notice.
            _context.Transactions.Add(trTr04);

            TransactionDocument trTr042 = new TransactionDocument
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = trTr04,
                Document = n06Document,
                Code = "06",
            };
            _context.TransactionDocuments.Add(trTr042);

            //06 - Извещение о продучении счета фактуры
            Transaction trTr06 = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "06",
                TemplateId = DocflowTypeOption.Invoices,
                TypeName = "ИзвещениеПолученияСФПокупатель",
                IsExchangeWithSos = false,
                IsSenderSide = true,
                IsOutbound = false,
                IsAuto = false,
            };
            // Sender-side 06 is inbound and manual with no predecessor. The receiver-side 06 below
            // is outbound, automatic and follows 01.
            _context.Transactions.Add(trTr06);

            TransactionDocument trTr061 = new TransactionDocument
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = trTr06,
                Document = n06Document,
                Code = "06",
            };
            _context.TransactionDocuments.Add(trTr061);

            //09 - Уведомление об уточнении покупателю
            Transaction trTr09 = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "09",
                TemplateId = DocflowTypeOption.Invoices,
                TypeName = "УведомлениеОбУточненииПокупатель",
                IsExchangeWithSos = false,
                IsSenderSide = true,
                IsOutbound = false,
                IsAuto = false,
            };
            // Sender-side 09 is inbound, manual and has no predecessor; 10 below continues from
            // it.
            _context.Transactions.Add(trTr09);

            TransactionDocument trTr090 = new TransactionDocument
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = trTr09,
                Document = n09Document,
                Code = "07",
            };
            _context.TransactionDocuments.Add(trTr090);

            //10 - Извещение о получении уведомления об уточнении продавцу 
            Transaction trTr10 = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "10",
                TemplateId = DocflowTypeOption.Invoices,
                TypeName = "ИзвещениеПолученияУведомленияПродавец",
                IsExchangeWithSos = false,
                IsSenderSide = true,
                IsOutbound = true,
                IsAuto = true,
                PreviousTransaction = trTr09
            };
            // Sender-side 10 follows 09, is outbound and automatic, and reuses n06 as its
            // document.
            _context.Transactions.Add(trTr10);

            TransactionDocument trTr100 = new TransactionDocument
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = trTr10,
                Document = n06Document,
                Code = "06"
            };
            _context.TransactionDocuments.Add(trTr100);

            //01 - Выставление счета-фактуры
            Transaction trPr01 = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "01",
                TemplateId = DocflowTypeOption.Invoices,
                TypeName = "СчетФактураПродавец",
                IsExchangeWithSos = false,
                IsSenderSide = false,
                IsOutbound = false,
                IsAuto = true,
            };
            // The receiver-side chain (IsSenderSide false) reuses the sender codes and TypeNames
            // with different flags. Here 01 is inbound and automatic and is linked to the same two
            // invoice documents.
            _context.Transactions.Add(trPr01);

            TransactionDocument trPr010 = new TransactionDocument
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = trPr01,
                Document = sfDocument,
                Code = "01",
            };
            _context.TransactionDocuments.Add(trPr010);
            TransactionDocument trPr011 = new TransactionDocument
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = trPr01,
                Document = sfkDocument,
                Code = "01",
            };
            _context.TransactionDocuments.Add(trPr011);

            //03 - Подтверждение даты отправки счёта-фактуры
            Transaction trPr03 = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "03",
                TemplateId = DocflowTypeOption.Invoices,
                TypeName = "ПодтверждениеДатыОтправкиСФ",
                IsExchangeWithSos = true,
                IsSenderSide = false,
                IsOutbound = false,
                IsAuto = true,
            };
            // 03 → 05 matches the sender's 02 → 04 pair, using n07 where that pair uses n08.
            _context.Transactions.Add(trPr03);

            TransactionDocument trPr030 = new TransactionDocument
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = trPr03,
                Document = n07Document,
                Code = "05"
            };
            _context.TransactionDocuments.Add(trPr030);

            //05 - Дата отправки счёта-фактуры покупателем
            Transaction trPr05 = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "05",
                TemplateId = DocflowTypeOption.Invoices,
                TypeName = "ДатаОтправкиСФПокупатель",
                IsExchangeWithSos = true,
                IsSenderSide = false,
                IsOutbound = true,
                IsAuto = true,
                PreviousTransaction = trPr03
            };
            _context.Transactions.Add(trPr05);

            TransactionDocument trPr052 = new TransactionDocument
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = trPr05,
                Document = n06Document,
                Code = "06",
            };
            _context.TransactionDocuments.Add(trPr052);

            //06 - Извещение о получении счета фактуры
            Transaction trPr06 = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "06",
                TemplateId = DocflowTypeOption.Invoices,
                TypeName = "ИзвещениеПолученияСФПокупатель",
                IsExchangeWithSos = false,
                IsSenderSide = false,
                IsOutbound = true,
                IsAuto = true,
                PreviousTransaction = trPr01
            };
            // Receiver-side 06 follows 01 and opens the longest chain, 01 → 06 → 07 → 08.
            _context.Transactions.Add(trPr06);

            TransactionDocument trPr060 = new TransactionDocument
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = trPr06,
                Document = n06Document,
                Code = "06"
            };
            _context.TransactionDocuments.Add(trPr060);

            //07 - Подтверждение отправки извещения о получении счета-фактуры
            Transaction trPr07 = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "07",
                TemplateId = DocflowTypeOption.Invoices,
                TypeName = "ПодтверждениеДатыОтправкиИзвещения",
                IsExchangeWithSos = true,
                IsSenderSide = false,
                IsOutbound = false,
                IsAuto = true,
                PreviousTransaction = trPr06
            };
            // 07 continues from 06 and is inbound and automatic, carrying the n07 document.
            _context.Transactions.Add(trPr07);

            TransactionDocument trPr070 = new TransactionDocument
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = trPr07,
                Document = n07Document,
                Code = "05"
            };
            _context.TransactionDocuments.Add(trPr070);

            //08 - Дата отправки извещения о получении счета-фактуры покупателем
            Transaction trPr08 = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "08",
                TemplateId = DocflowTypeOption.Invoices,
                TypeName = "ДатаОтправкиИзвещенияПокупатель",
                IsExchangeWithSos = true,
                IsSenderSide = false,
                IsOutbound = true,
                IsAuto = true,
                PreviousTransaction = trPr07
            };
            // 08 closes that chain with an outbound n06 notice, as 05 does for the 03 → 05 pair.
            _context.Transactions.Add(trPr08);

            TransactionDocument trPr080 = new TransactionDocument
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = trPr08,
                Document = n06Document,
                Code = "06"
            };
            _context.TransactionDocuments.Add(trPr080);

            //09 - Уведомление об уточнении покупателю
            Transaction trPr09 = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "09",
                TemplateId = DocflowTypeOption.Invoices,
                TypeName = "УведомлениеОбУточненииПокупатель",
                IsExchangeWithSos = false,
                IsSenderSide = false,
                IsOutbound = true,
                IsAuto = false,
                PreviousTransaction = trPr06
            };
            // 09 also names 06 as its predecessor, so 06 branches to both 07 and 09. 09 is
            // outbound and manual.
            _context.Transactions.Add(trPr09);

            TransactionDocument trPr090 = new TransactionDocument
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = trPr09,
                Document = n09Document,
                Code = "07",
            };
            _context.TransactionDocuments.Add(trPr090);

            //10 - Извещение о получении уведомления об уточнении продавцу
            Transaction trPr10 = new Transaction
            {
                TransactionGuid = Guid.NewGuid(),
                Code = "10",
                TemplateId = DocflowTypeOption.Invoices,
                TypeName = "ИзвещениеПолученияУведомленияПродавец",
                IsExchangeWithSos = false,
                IsSenderSide = false,
                IsOutbound = false,
                IsAuto = false,
            };
            // Receiver-side 10 has no predecessor and is inbound and manual, the reverse of
            // sender-side 10.
            _context.Transactions.Add(trPr10);

            TransactionDocument trPr100 = new TransactionDocument
            {
                TransactionDocumentGuid = Guid.NewGuid(),
                Transaction = trPr10,
                Document = n06Document,
                Code = "06"
            };
            // n06Document is linked from seven transactions in total across both sides, always
            // with code 06.
            _context.TransactionDocuments.Add(trPr100);

            // Writes every row staged so far in this context, not only the invoice ones.
            // Directions, types, roles or operators that earlier steps of this Initialize call
            // added are saved here too.
            _context.SaveChanges();
        }
	}
}
